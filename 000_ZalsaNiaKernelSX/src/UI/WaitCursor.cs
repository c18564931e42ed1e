using System;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows the wait cursor while it lives: <c>using (new WaitCursor()) { ... }</c>.
	/// </summary>
	public sealed class WaitCursor : IDisposable
	{
		private bool isDisposed;
		private readonly System.Windows.Forms.Cursor previousCursor;

		/// <summary>
		/// Shows the wait cursor through the application's handler, else as the current Windows
		/// Forms cursor.
		/// </summary>
		public WaitCursor()
		{
			if (Session.IncrementWaitCursor != null)
			{
				Session.IncrementWaitCursor();
			}
			else
			{
				previousCursor = System.Windows.Forms.Cursor.Current;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			}
		}

		/// <summary>
		/// Gives back the cursor shown before; a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;
			if (Session.DecrementWaitCursor != null)
			{
				Session.DecrementWaitCursor();
			}
			else
			{
				System.Windows.Forms.Cursor.Current = previousCursor;
			}
		}
	}
}
