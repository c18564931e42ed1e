// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TabbedThumbnail (Windows API Code Pack): the
// preview of one tab, holding its title, icon and image.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>Taskbar preview of a tab (a control) of a window.</summary>
	public sealed class TabbedThumbnail : IDisposable
	{
		private IntPtr parentWindowHandle;
		private Control control;
		private Icon icon;
		private Bitmap image;

		public event EventHandler<TabbedThumbnailBitmapRequestedEventArgs> TabbedThumbnailBitmapRequested;
		public event EventHandler<TabbedThumbnailEventArgs> TabbedThumbnailActivated;
		public event EventHandler<TabbedThumbnailEventArgs> TabbedThumbnailClosed;

		public TabbedThumbnail(IntPtr parentWindowHandle, Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			this.parentWindowHandle = parentWindowHandle;
			this.control = control;
		}

		public Control Control
		{
			get { return control; }
		}

		public string Title { get; set; }

		public void SetWindowIcon(Icon icon)
		{
			this.icon = icon;
		}

		public void SetImage(Bitmap bitmap)
		{
			image = bitmap;
		}

		/// <summary>Asks the owner of the tab for a new image.</summary>
		public void InvalidatePreview()
		{
			if (TabbedThumbnailBitmapRequested != null)
				TabbedThumbnailBitmapRequested(this, new TabbedThumbnailBitmapRequestedEventArgs(control));
		}

		public void Dispose()
		{
			image = null;
			icon = null;
		}
	}
}
