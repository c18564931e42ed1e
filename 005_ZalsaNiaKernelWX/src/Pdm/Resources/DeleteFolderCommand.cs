namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// Deletes the folder selected in the explorer, with its content.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public sealed class DeleteFolderCommand : ResourceExplorerCommand
	{
		protected override void Invoke()
		{
			ResourceExplorer.DeleteFolder();
		}
	}
}
