using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// The log of the application: lines written to a log file while the log is active, the last ones also kept in memory
	/// for error reports.
	/// </summary>
	public static class Trace
	{
		#region Fields

		/// <summary>
		/// Number of last lines kept for error reports.
		/// </summary>
		private const int LastEntriesCount = 2000;

		private static readonly object syncRoot = new object();

		private static readonly Queue<string> lastEntries = new Queue<string>();

		private static bool keepsLastEntries;

		private static StreamWriter logWriter;

		#endregion

		#region Properties

		/// <summary>
		/// Whether printing details are logged (command line switch "logPrint").
		/// </summary>
		public static bool IsPrintingLogging { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Path of the log file: "[process name].log" in the temporary folder.
		/// </summary>
		public static string MakeLogPath()
		{
			string lName = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			return Path.Combine(Path.GetTempPath(), lName + ".log");
		}

		/// <summary>
		/// Starts writing the lines to the log file, after the lines it already has.
		/// </summary>
		public static void ActivateLog()
		{
			lock (syncRoot)
			{
				if (logWriter != null)
					return;
				logWriter = new StreamWriter(new FileStream(MakeLogPath(), FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8);
				logWriter.AutoFlush = true;
			}
		}

		/// <summary>
		/// Activates the log with the printing details.
		/// </summary>
		public static void ActivatePrintingLog()
		{
			IsPrintingLogging = true;
			ActivateLog();
		}

		/// <summary>
		/// Stops writing to the log file and closes it.
		/// </summary>
		public static void DeactivateLog()
		{
			lock (syncRoot)
			{
				logWriter?.Dispose();
				logWriter = null;
				IsPrintingLogging = false;
			}
		}

		/// <summary>
		/// Starts keeping the last lines.
		/// </summary>
		internal static void StartLastEntriesTraceListener()
		{
			lock (syncRoot)
				keepsLastEntries = true;
		}

		/// <summary>
		/// Stops keeping the last lines, so that an error report gets the lines before the error only.
		/// </summary>
		public static void StopLastEntriesTraceListener()
		{
			lock (syncRoot)
				keepsLastEntries = false;
		}

		/// <summary>
		/// The last lines written, oldest first.
		/// </summary>
		public static string[] GetLastEntries()
		{
			lock (syncRoot)
				return lastEntries.ToArray();
		}

		public static void WriteLine()
		{
			WriteLine(string.Empty);
		}

		public static void WriteLine(string inText)
		{
			lock (syncRoot)
			{
				if (keepsLastEntries)
				{
					if (lastEntries.Count == LastEntriesCount)
						lastEntries.Dequeue();
					lastEntries.Enqueue(inText);
				}
				logWriter?.WriteLine(inText);
			}
		}

		/// <summary>
		/// Writes the line after the current time.
		/// </summary>
		public static void WriteTimeAndLine(string inText)
		{
			WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + inText);
		}

		public static void WriteTimeAndLine(string inFormat, object inArgument)
		{
			WriteTimeAndLine(string.Format(inFormat, inArgument));
		}

		/// <summary>
		/// The frames of the stack trace, one a line.
		/// </summary>
		public static string MakeStackTraceText(StackTrace inStackTrace)
		{
			StringBuilder lText = new StringBuilder();
			foreach (StackFrame lFrame in inStackTrace.GetFrames() ?? new StackFrame[0])
			{
				System.Reflection.MethodBase lMethod = lFrame.GetMethod();
				lText.AppendLine("   at " + (lMethod == null ? "?" : lMethod.DeclaringType?.FullName + "." + lMethod.Name));
			}
			return lText.ToString();
		}

		#endregion
	}
}
