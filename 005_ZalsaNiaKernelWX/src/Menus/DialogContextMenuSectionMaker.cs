namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The section of the buttons and fields of the active dialog, titled with the dialog's name.
	/// </summary>
	internal sealed class DialogContextMenuSectionMaker : ContextMenuSectionMaker
	{
		public override string Name
		{
			get { return "Dialog"; }
		}

		public override bool IsTextVisible
		{
			get { return true; }
		}

		public override bool RequiresExtensionText
		{
			get { return true; }
		}

		public override int Priority
		{
			get { return 0; }
		}
	}
}
