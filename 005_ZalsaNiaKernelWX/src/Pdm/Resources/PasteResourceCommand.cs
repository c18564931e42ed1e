namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// Copies the resource kept by the copy into the folder selected in the explorer.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public sealed class PasteResourceCommand : ResourceExplorerCommand
	{
		public override string Name
		{
			get { return ResourceExplorer == null ? base.Name : ResourceExplorer.PasteCommandName; }
		}

		protected internal override bool CanInvoke
		{
			get { return base.CanInvoke && ResourceExplorer != null && ResourceExplorer.ItemToCopy != null; }
		}

		protected override void Invoke()
		{
			ResourceExplorer.PasteResource();
		}
	}
}
