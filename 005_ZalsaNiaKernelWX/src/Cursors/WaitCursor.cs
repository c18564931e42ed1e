using System;

namespace ZalsaNia.Kernel.WX.Cursors
{
	/// <summary>
	/// Shows the wait cursor on the application while at least one wait cursor lives:
	/// <c>using (new WaitCursor()) { ... }</c>. The counter also serves the wait cursors of SX.UI.
	/// </summary>
	public sealed class WaitCursor : IDisposable
	{
		private static int count;
		private bool isDisposed;

		public WaitCursor()
		{
			IncrementWaitCursor();
		}

		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;
			DecrementWaitCursor();
		}

		/// <summary>
		/// Shows the wait cursor on the first call.
		/// </summary>
		public static void IncrementWaitCursor()
		{
			if (count++ == 0)
			{
				System.Windows.Forms.Application.UseWaitCursor = true;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			}
		}

		/// <summary>
		/// Gives back the normal cursor when the last wait cursor ends.
		/// </summary>
		public static void DecrementWaitCursor()
		{
			if (count > 0 && --count == 0)
			{
				System.Windows.Forms.Application.UseWaitCursor = false;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
	}
}
