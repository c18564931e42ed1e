/*
 * Hosts a RealEdit in a tool strip at a fixed width. Pressing Return validates the parent
 * container and selects the combo box text, and the key goes no further.
 */
using System.ComponentModel;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
    using ZalsaNia.Kernel.WX.Units;

	[ToolboxItem( false )]
	public sealed class ToolStripRealEdit : ToolStripControlHost
	{
		public ToolStripRealEdit( int inWidth ) : base( new CustomRealEdit() )
		{
			RealEdit.BackColor = Color.White;
			// Setting equal minimum and maximum widths keeps layout from resizing the editor.
			RealEdit.MinimumSize = new Size( inWidth, RealEdit.Height );
			RealEdit.MaximumSize = new Size( inWidth, RealEdit.Height );
			RealEdit.Width = inWidth;
		}

		public RealEdit RealEdit
		{
			get
			{
				return Control as RealEdit;
			}
		}

		private class CustomRealEdit : RealEdit
		{
			protected override bool ProcessDialogKey( System.Windows.Forms.Keys keyData )
			{
				if( keyData == System.Windows.Forms.Keys.Return )
				{
					this.ValidateParentContainer();
					this.ComboBox.SelectAll();
					return true;
				}
				return base.ProcessDialogKey( keyData );
			}
		}

	}
}
