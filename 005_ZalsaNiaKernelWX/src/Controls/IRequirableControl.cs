namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that supports a requiring property.</summary>
	/// <remarks>Each implementing control may have specific ways to manage the requiring property.</remarks>
	/// <example>A possible way to manage the required property is to display a different icon next to the mandatory controls, or to display a warning on empty required controls.</example>
	public interface IRequirableControl : ICurrentErrorControl, IControl
	{
		/// <summary>Occurs when the value of the <c>RequiresValue</c> property has changed.</summary>
		event System.EventHandler RequiresValueChanged;

		/// <summary>Gets or sets a <c>bool</c> indicating if the control values must be edited by the user, while the control itself may not be editable at all.</summary>
		/// <value>A <c>bool</c> indicating if the control values must be edited by the user.</value>
		bool RequiresValue { get; set; }
	}
}
