/*
 * Checks the diagnostics trace in two ways. Lines written while the log is active reach the log
 * file with a millisecond timestamp, and lines written after it is deactivated do not. The
 * last-entries buffer started by a session keeps lines only until its listener is stopped.
 */
using System.IO;
using System.Linq;
using Xunit;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreTraceTests
	{
		[Fact]
		public void ActiveLogWritesTimedLinesToTheLogFile()
		{
			// A fresh Guid makes the line unique, so Single finds this run's entry even if the log
			// file holds lines from earlier runs.
			string lLine = "CoreTraceTests " + System.Guid.NewGuid();
			Trace.ActivateLog();
			Trace.WriteTimeAndLine(lLine);
			Trace.DeactivateLog();
			Trace.WriteTimeAndLine(lLine + " after");

			string[] lLines;
			// FileShare.ReadWrite lets the file be opened for reading even if another handle still
			// has it open for writing.
			using (StreamReader lReader = new StreamReader(new FileStream(Trace.MakeLogPath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				lLines = lReader.ReadToEnd().Split('\n').Select(inLine => inLine.TrimEnd('\r')).ToArray();

			string lWritten = lLines.Single(inLine => inLine.Contains(lLine));
			Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} CoreTraceTests ", lWritten);
			Assert.DoesNotContain(lLines, inLine => inLine.Contains(lLine + " after"));
		}

		[Fact]
		public void LastEntriesAreKeptFromTheStartOfTheSessionUntilStopped()
		{
			Diagnostics.Session.Start();
			Trace.WriteLine("kept");
			Trace.StopLastEntriesTraceListener();
			Trace.WriteLine("not kept");

			// The line written after the listener is stopped never reaches the buffer, so the last
			// entry is still "kept".
			Assert.Equal("kept", Trace.GetLastEntries().Last());
		}
	}
}
