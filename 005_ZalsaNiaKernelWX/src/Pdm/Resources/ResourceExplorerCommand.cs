using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// A command of a resource explorer, run on the explorer holding the focus or the one given.
	/// </summary>
	public abstract class ResourceExplorerCommand : PdmCommandBase
	{
		/// <summary>
		/// Gets or sets the explorer the command runs on; by default the one holding the control given to the context
		/// menu.
		/// </summary>
		public ResourceExplorer ResourceExplorer { get; set; }

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}

		protected override bool CanFillPDMContextMenu
		{
			get { return true; }
		}

		protected internal override bool CanFillContextMenu(Control inControl)
		{
			if (ResourceExplorer == null)
				ResourceExplorer = ResourceExplorer.SearchParentResourceExplorer(inControl);

			return ResourceExplorer != null && base.CanFillContextMenu(inControl);
		}

		public override object Clone()
		{
			ResourceExplorerCommand lClone = (ResourceExplorerCommand)base.Clone();
			lClone.ResourceExplorer = ResourceExplorer;
			return lClone;
		}
	}
}
