namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// Keeps the resource selected in the explorer, for the paste.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public sealed class CopyResourceCommand : ResourceExplorerCommand
	{
		public override string Name
		{
			get { return ResourceExplorer == null ? base.Name : ResourceExplorer.CopyCommandName; }
		}

		protected override void Invoke()
		{
			ResourceExplorer.CopyResource();
		}
	}
}
