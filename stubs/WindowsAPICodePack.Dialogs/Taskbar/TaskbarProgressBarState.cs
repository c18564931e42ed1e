// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState (Windows API Code Pack).
namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>
	/// State of the progress bar drawn on a taskbar button.
	/// </summary>
	public enum TaskbarProgressBarState
	{
		NoProgress = 0,
		Indeterminate = 1,
		Normal = 2,
		Error = 4,
		Paused = 8
	}
}
