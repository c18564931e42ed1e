using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A context menu item hosting a copy of a control of a dialog, so that the value can be changed from the menu.
	/// </summary>
	internal class ControlHostMenuItem : MenuItem
	{
		private readonly Control control;
		private readonly bool canSelect;
		private readonly Image image;

		/// <param name="inControl">The control shown in the menu.</param>
		/// <param name="inCanSelect">Whether the control takes the focus, for the controls typed in.</param>
		public ControlHostMenuItem(Control inControl, bool inCanSelect)
			: this(inControl, inCanSelect, null)
		{
		}

		/// <param name="inImage">The image shown before the control, or null.</param>
		public ControlHostMenuItem(Control inControl, bool inCanSelect, Image inImage)
		{
			control = inControl;
			canSelect = inCanSelect;
			image = inImage;
		}

		protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			return new ToolStrips.ToolStripControlHost(control, canSelect, image);
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			return new ToolStrips.ToolStripControlHost(control, canSelect, image);
		}
	}
}
