// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TabbedThumbnailEventArgs and
// TabbedThumbnailBitmapRequestedEventArgs (Windows API Code Pack).
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>Data of an event of a tab preview.</summary>
	public class TabbedThumbnailEventArgs : EventArgs
	{
		public TabbedThumbnailEventArgs(Control windowsFormsControl)
		{
			WindowsFormsControl = windowsFormsControl;
		}

		public Control WindowsFormsControl { get; private set; }
	}
}
