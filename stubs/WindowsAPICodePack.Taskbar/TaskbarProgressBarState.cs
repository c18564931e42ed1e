// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState (Windows API Code Pack).
namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>State of the progress shown on a taskbar button.</summary>
	public enum TaskbarProgressBarState
	{
		NoProgress = 0,
		Indeterminate = 0x1,
		Normal = 0x2,
		Error = 0x4,
		Paused = 0x8
	}
}
