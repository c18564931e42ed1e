/*
 * Tree node that adds a three-valued CheckState kept in step with the base Checked flag, where
 * only CheckState.Checked gives a ticked box.
 */
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	public class ThreeStateTreeNode : TreeNode
	{
		public ThreeStateTreeNode()
		{
		}

		public ThreeStateTreeNode(string inText) : base(inText)
		{
		}

		/// <summary>
		/// Hides TreeNode.Checked, so checkState is kept in step only when set through this type.
		/// </summary>
		public bool Checked
		{
			get
			{
				return (base.Checked);
			}
			set
			{
				base.Checked = value;
				checkState = value ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		public CheckState CheckState
		{
			get
			{
				return (checkState);
			}
			set
			{
				if (checkState == value)
					return;

				checkState = value;

				if (checkState == CheckState.Checked)
				{
					if (!base.Checked)
						base.Checked = true;
				}
				else if (base.Checked)
					base.Checked = false;
			}
		}

		private CheckState checkState;
	}
}
