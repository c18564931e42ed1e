namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The section holding the submenu of the commands of the other context group.
	/// </summary>
	internal sealed class ContextGroupMenuSectionMaker : ContextMenuSectionMaker
	{
		public override string Name
		{
			get { return "ContextGroup"; }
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
			get { return 999; }
		}
	}
}
