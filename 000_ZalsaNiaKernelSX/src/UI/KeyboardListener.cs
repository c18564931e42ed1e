using System.Windows.Forms;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Lets a long task running on the user interface thread see whether the user pressed Escape.
	/// </summary>
	public static class KeyboardListener
	{
		private const int WM_KEYDOWN = 0x0100;

		/// <summary>
		/// Notes the Escape key downs of the thread's message loop.
		/// </summary>
		private sealed class EscapeFilter : IMessageFilter
		{
			public bool IsEscapePressed;

			public bool PreFilterMessage(ref Message inMessage)
			{
				if (inMessage.Msg == WM_KEYDOWN && (Keys)(int)inMessage.WParam == Keys.Escape)
				{
					IsEscapePressed = true;
				}
				return false;
			}
		}

		[System.ThreadStatic]
		private static EscapeFilter filter;

		/// <summary>
		/// Processes the waiting messages and tells whether Escape was pressed since the last call
		/// (the first call starts listening).
		/// </summary>
		public static bool IsInterrupted()
		{
			if (filter == null)
			{
				filter = new EscapeFilter();
				System.Windows.Forms.Application.AddMessageFilter(filter);
			}
			(Session.DoEvents ?? System.Windows.Forms.Application.DoEvents)();
			bool lIsPressed = filter.IsEscapePressed;
			filter.IsEscapePressed = false;
			return lIsPressed;
		}
	}
}
