using System;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows a message box for <see cref="MessageBox"/>: the application plugs its own in with
	/// <see cref="Session.Initialize"/>. A type and key given together name a "don't show again"
	/// choice; <paramref name="inDefaultResult"/> is the answer when the box is not shown.
	/// </summary>
	public delegate DialogResult ShowMessageBoxHandler(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, bool inSessionOnly, MessageBoxType inType);
}
