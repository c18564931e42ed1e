// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager (Windows API Code Pack). There is no Windows 7
// taskbar off Windows: IsPlatformSupported is false, and callers check it before any call.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>
	/// The taskbar button of the application: its progress bar and overlay icon.
	/// </summary>
	public class TaskbarManager
	{
		private static readonly TaskbarManager instance = new TaskbarManager();

		private TaskbarManager()
		{
		}

		public static TaskbarManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Gets whether the operating system has the taskbar of Windows 7 and later.
		/// </summary>
		public static bool IsPlatformSupported
		{
			get { return false; }
		}

		public void SetProgressState(TaskbarProgressBarState inState, IntPtr inWindowHandle)
		{
			throw new PlatformNotSupportedException();
		}

		public void SetProgressValue(int inCurrentValue, int inMaximumValue, IntPtr inWindowHandle)
		{
			throw new PlatformNotSupportedException();
		}

		public void SetOverlayIcon(IntPtr inWindowHandle, Icon inIcon, string inAccessibilityText)
		{
			throw new PlatformNotSupportedException();
		}
	}
}
