namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can manage a layout of other controls.</summary>
	public interface ILayoutControl : IControl
	{
		/// <summary>Gets a <c>bool</c> value indicating if the control manages a layout of other controls.</summary>
		/// <value>A <c>bool</c> value indicating if the control manages a layout of other controls.</value>
		bool ManagesLayout { get; }

		/// <summary>Gets or sets a <c>bool</c> value indicating if the control is updating the layout.</summary>
		/// <remarks>Setting the value to <c>true</c> should cause all previous pending updates to be ignored, and should prevent any new layout update until the end of the current sequence. This value is automatically reset to <c>false</c> when the end of the current layout update has been reached, and the control is <c>Enabled</c> and <c>IsShown</c>.</remarks>
		/// <value>A <c>bool</c> value indicating if the control is updating the layout.</value>
		bool IsUpdatingLayout { get; set; }

		/// <summary>Notifies the control that its layout is not up-to-date.</summary>
		/// <remarks>The control is supposed to keep track of previous layout update calls if the property <c>IsUpdatingLayout</c> is set to <c>true</c>.</remarks>
		void InvalidateLayout();
	}
}
