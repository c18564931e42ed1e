using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can preset its value when desired, for a given value type.</summary>
	public interface IPresettableControl : IControl
	{
		/// <summary>Gets or sets a <c>bool</c> indicating if the control must preset its value when shown.</summary>
		/// <value>A <c>bool</c> indicating if the control must preset its value when shown.</value>
		bool PresetsValue { get; set; }

		/// <summary>Gets the <c>Type</c> of the value type that this control presets, if the control is currently presetting a value.</summary>
		/// <value>A <c>Type</c> indicating the type of value managed by the control, or <c>null</c> if the control is currently not presetting a value.</value>
		Type PresetValueType { get; }

		/// <summary>Gets the preset value of the type specified by the <see cref="PresetValueType"/> property.</summary>
		/// <returns>An <c>object</c> containing the preset value, or <c>null</c> if no value has been set by a command programmer.</returns>
		object GetPresetValue();

		/// <summary>Gets the preset value of the type specified by the <see cref="PresetValueType"/> property.</summary>
		/// <param name="inValue">An <c>object</c> containing the preset value.</param>
		/// <returns><c>true</c> if the assigned value is valid, <c>false</c> otherwise.</returns>
		/// <exception cref="InvalidOperationException">The type of <c>inValue</c> is not assignable or convertible to the value type indicated by the <see cref="PresetValueType"/> property.</exception>
		bool SetPresetValue(object inValue);
	}
}
