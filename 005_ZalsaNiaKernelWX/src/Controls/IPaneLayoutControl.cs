namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a container control that manages a layout of pane controls.</summary>
	public interface IPaneLayoutControl : ILayoutControl, IControl
	{
		/// <summary>Gets the top margin, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the top margin of the layout.</value>
		int TopMargin { get; }
 
		/// <summary>Gets the bottom margin, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the bottom margin of the layout.</value>
		int BottomMargin { get; }
 
		/// <summary>Gets the left margin, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the left margin of the layout.</value>
		int LeftMargin { get; }
 
		/// <summary>Gets the right margin, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the right margin of the layout.</value>
		int RightMargin { get; }
 
		/// <summary>Gets the left margin of the pane titles, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the left margin of the pane titles.</value>
		int PaneTitleLeftMargin { get; }
 
		/// <summary>Gets the right margin of the pane titles, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the right margin of the pane title.</value>
		int PaneTitleRightMargin { get; }
 
		/// <summary>Gets the size of the identation width, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the width of one identation level.</value>
		int IndentWidth { get; }
 
		/// <summary>Gets the normal vertical spacing, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the normal vertical spacing.</value>
		int VerticalSpacing { get; }
 
		/// <summary>Gets the short vertical spacing, in device-independent units.</summary>
		/// <value>A <c>int</c> value indicating the short vertical spacing.</value>
		int ShortVerticalSpacing { get; }

		/// <summary>Changes the Z-order of a control. It is supposed that the pane itself already performed the change with respect to its siblings.</summary>
		/// <param name="inControl">The control which z-order is changing.</param>
		/// <param name="inNewZOrder">The new z-order of the control.</param>
		void ChangeControlZOrder(System.Windows.Forms.Control inControl, int inNewZOrder);
 
		/// <summary>Updates the Z-order of the controls of the pane, taking in account changes done to the child panes which do not affect their parent pane.</summary>
		void UpdateControlsOrder();
 
		/// <summary>Determines of the passed control is internal to the user interface of the pane.</summary>
		/// <param name="inControl">The control.</param>
		/// <returns><c>true</c> if the passed control is internal to the user interface of the pane, <c>false</c> otherwise.</returns>
		bool IsInternalControl(System.Windows.Forms.Control inControl);
	}
}
