/*
 * Menu item that hosts a radio button and makes it act as one of a group. Grouping is by group
 * name among the items of the owning section maker, not by the control's parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	internal sealed class RadioButtonMenuItem : ControlHostMenuItem
	{
		ZalsaNia.Kernel.WX.Controls.RadioButton radioButton;
		string groupName;
		ContextMenuSectionMaker owner;
		public RadioButtonMenuItem(ZalsaNia.Kernel.WX.Controls.RadioButton inRadioButton, string inGroupName, ContextMenuSectionMaker inOwner)
			: base(inRadioButton, false, (Image)null)
		{
			radioButton = inRadioButton;
			// Automatic checking is off, so only the click handler below changes the checked
			// state.
			radioButton.AutoCheck = false;
			radioButton.Click += this.RadioButton_Click;
			groupName = inGroupName;
			owner = inOwner;
		}

		private void RadioButton_Click(object sender, EventArgs e)
		{
			// A click on an already checked button does nothing, so a group can't be left with
			// nothing checked by clicking.
			if (owner == null || radioButton.Checked)
				return;
			
			radioButton.Checked = true;
			// Stops after unchecking the first other checked item in the same group, which is
			// enough as long as at most one item in a group is checked.
			foreach(MenuItem item in owner.Items)
			{
				RadioButtonMenuItem radioItem = item as RadioButtonMenuItem;
				if (radioItem != null && radioItem != this && radioItem.groupName == groupName && radioItem.radioButton.Checked)
				{
					radioItem.radioButton.Checked = false;
					return;
				}
			}
		}
		/// <summary>
		/// This item can be built only for a menu strip, never for a tool strip.
		/// </summary>
		protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			throw new NotSupportedException();
		}
	}
}
