// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TabbedThumbnailBitmapRequestedEventArgs
// (Windows API Code Pack).
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>Asks for the image of a tab preview; Handled tells the image was set.</summary>
	public class TabbedThumbnailBitmapRequestedEventArgs : TabbedThumbnailEventArgs
	{
		public TabbedThumbnailBitmapRequestedEventArgs(Control windowsFormsControl) : base(windowsFormsControl)
		{
		}

		public bool Handled { get; set; }
	}
}
