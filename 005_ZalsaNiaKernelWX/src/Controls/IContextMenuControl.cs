namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can be displayed in a context menu.</summary>
	internal interface IContextMenuControl : ITemplatableControl, IControl
	{
		/// <summary>Gets or sets a <c>bool</c> value indicating if the control is currently displayed in a context menu.</summary>
		/// <value>A <c>bool</c> value indicating if the control is currently displayed in a context menu.</value>
		bool IsInContextMenu { get; set; }

		/// <summary>Gets or sets a <c>bool</c> value indicating if the control is shown in a context menu.</summary>
		/// <value>A <c>bool</c> value indicating if the control is shown in a context menu.</value>
		bool IsShownInContextMenu { get; set; }
	}
}
