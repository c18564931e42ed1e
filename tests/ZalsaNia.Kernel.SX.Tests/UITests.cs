/*
 * Checks two things. Messages pass through the message box given to UI.Session.Initialize, which
 * here records each call, answers OK to OK-only boxes and answers No to the others.
 * Don't-show-again choices and their default results are kept separately for each type and key.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZalsaNia.Kernel.SX.UI;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class UITests
	{
		[Fact]
		public void MessagesAreAnsweredThroughThePluggedInMessageBox()
		{
			List<(string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxType)> lShown = new List<(string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxType)>();
			UI.Session.Initialize(() => { }, (inMessage, inTitle, inButtons, inIcon, inDefaultButton, inType, inKey, inDefaultResult, inSessionOnly, inBoxType) =>
			{
				lShown.Add((inMessage, inTitle, inButtons, inIcon, inBoxType));
				// The Yes/No question therefore gets No, and Ask returns it unchanged.
				return inButtons == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.No;
			}, null, null, "test.exe");
			// When no title is given, the application name is used, as the expected error and
			// question titles show.
			Application.Name = "UITests";

			Reporting.ReportError("Disk full");
			Reporting.ReportWarning("Low memory", "Memory");
			DialogResult lAnswer = Asking.Ask("Clear the list?");

			Assert.Equal(DialogResult.No, lAnswer);
			Assert.Equal(new[]
			{
				("Disk full", "UITests", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxType.Modal),
				("Low memory", "Memory", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxType.Modal),
				("Clear the list?", "UITests", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxType.Modal)
			}, lShown);
		}

		[Fact]
		public void DontShowAgainChoicesAreKeptPerTypeAndKey()
		{
			Assert.True(MessageBox.ShowsAgain(typeof(UITests), "tip"));

			MessageBox.SetShowsAgain(typeof(UITests), "tip", false, true);
			MessageBox.SetShowsAgainDefaultResult(typeof(UITests), "tip", true, (byte)DialogResult.Yes);

			// Only the exact type and key pair is affected: another key under the same type, or
			// the same key under another type, still shows.
			Assert.False(MessageBox.ShowsAgain(typeof(UITests), "tip"));
			Assert.True(MessageBox.ShowsAgain(typeof(UITests), "other"));
			Assert.True(MessageBox.ShowsAgain(typeof(DrawingTests), "tip"));
			// The stored default is returned for the key; for a key with no stored default, the
			// fallback OK that was passed comes back.
			Assert.Equal((byte)DialogResult.Yes, MessageBox.ShowsAgainDefaultResult(typeof(UITests), "tip", (byte)DialogResult.OK));
			Assert.Equal((byte)DialogResult.OK, MessageBox.ShowsAgainDefaultResult(typeof(UITests), "other", (byte)DialogResult.OK));
		}
	}
}
