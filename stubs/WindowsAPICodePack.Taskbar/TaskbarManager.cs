// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager (Windows API Code Pack, Windows 7
// taskbar). This platform has no such taskbar: IsPlatformSupported is false, and Instance throws
// PlatformNotSupportedException as the library does there, so callers stay behind their guards.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>
	/// The taskbar of the application: progress, overlay icons and tabbed thumbnails.
	/// </summary>
	public sealed class TaskbarManager
	{
		private static TaskbarManager instance;
		private TabbedThumbnailManager tabbedThumbnail;

		private TaskbarManager()
		{
			tabbedThumbnail = new TabbedThumbnailManager();
		}

		/// <summary>False: there is no Windows 7 taskbar here.</summary>
		public static bool IsPlatformSupported
		{
			get { return false; }
		}

		/// <summary>The taskbar; throws where the platform has none.</summary>
		public static TaskbarManager Instance
		{
			get
			{
				if (!IsPlatformSupported)
					throw new PlatformNotSupportedException("The taskbar is only available on Windows 7 and later.");
				if (instance == null)
					instance = new TaskbarManager();
				return instance;
			}
		}

		/// <summary>The thumbnail previews of the tabs of the application.</summary>
		public TabbedThumbnailManager TabbedThumbnail
		{
			get { return tabbedThumbnail; }
		}

		public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
		{
		}

		public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
		{
		}

		public void SetOverlayIcon(IntPtr windowHandle, Icon icon, string accessibilityText)
		{
		}
	}
}
