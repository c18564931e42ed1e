/*
 * Tree node with a three-way check state next to the base Checked flag. Only the Checked state
 * ticks the base box, so Indeterminate looks unchecked to the plain TreeView, and
 * ThreeStateTreeView draws the mixed glyph.
 */
using System.Windows.Forms;

namespace ZalsaNia.Deployment.Update.Forms
{
	// ***** <ThreeStateTreeNode> *****
	// =============================
	internal class ThreeStateTreeNode : TreeNode
	{
		// ***** .Ctor *****
		public ThreeStateTreeNode(string inText) : base(inText)
		{
		}
		
		// ***** <Checked> *****
		public new bool Checked
		{
			get
			{
				return base.Checked;
			}
			set
			{
				base.Checked = value;
				
				if(value)
					checkState = CheckState.Checked;
				else
					checkState = CheckState.Unchecked;
			}
		}
		
		// ***** <CheckState> *****
		public CheckState CheckState
		{
			get
			{
				return checkState;
			}
			
			set
			{
				// An unchanged value returns early and skips the refresh.
				if(checkState == value)
					return;
				
				checkState = value;
				
				if(checkState == CheckState.Checked)
					base.Checked = true;
				else
					base.Checked = false;
				
				TreeView.Refresh();
			}
		}
		
		CheckState checkState;
	}
}
