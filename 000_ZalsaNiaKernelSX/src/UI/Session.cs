using System;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Session of the user interface services: the application hands in how it pumps messages,
	/// shows message boxes and shows the wait cursor.
	/// </summary>
	public static class Session
	{
		internal static Action DoEvents { get; private set; }

		internal static ShowMessageBoxHandler ShowMessageBox { get; private set; }

		internal static Action IncrementWaitCursor { get; private set; }

		internal static Action DecrementWaitCursor { get; private set; }

		/// <summary>
		/// Plugs the application's user interface in; returns the handler the application calls
		/// on each idle event, which raises <see cref="Application.Idle"/>.
		/// </summary>
		public static EventHandler Initialize(Action inDoEvents, ShowMessageBoxHandler inShowMessageBox, Action inIncrementWaitCursor, Action inDecrementWaitCursor, string inExecutablePath)
		{
			DoEvents = inDoEvents;
			ShowMessageBox = inShowMessageBox;
			IncrementWaitCursor = inIncrementWaitCursor;
			DecrementWaitCursor = inDecrementWaitCursor;
			Application.ExecutablePath = inExecutablePath;
			return Application.OnIdle;
		}
	}
}
