namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The section of the commands of the application, without title.
	/// </summary>
	internal sealed class GlobalContextMenuSectionMaker : ContextMenuSectionMaker
	{
		public override string Name
		{
			get { return "Global"; }
		}

		public override bool IsTextVisible
		{
			get { return false; }
		}

		public override bool RequiresExtensionText
		{
			get { return false; }
		}

		public override int Priority
		{
			get { return 500; }
		}
	}
}
