/*
 * Context menu section maker named "Final" whose section text is not shown and whose priority is
 * fixed at 1000.
 */
namespace ZalsaNia.Kernel.WX.Menus
{
	internal sealed class FinalContextMenuSectionMaker : ContextMenuSectionMaker
	{
		public FinalContextMenuSectionMaker() : base()
		{
		}
		public override string Name
		{
			get
			{
				return "Final";
			}
		}
		public override bool IsTextVisible
		{
			get
			{
				return false;
			}
		}
		public override int Priority
		{
			get
			{
				return 1000;
			}
		}
	}
}
