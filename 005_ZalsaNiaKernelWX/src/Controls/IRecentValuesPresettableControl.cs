using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that provides recent values for a value type and provides a way for a command programmer to specify its default value.</summary>
	public interface IRecentValuesPresettableControl : IPresettableControl, IControl, IPromptControl
	{
		/// <summary>Gets or sets a <c>bool</c> indicating if the control must preset its value with recent value when shown.</summary>
		/// <remarks>This value is reset when a preset value is specified via the <see cref="IPresettableControl.SetPresetValue"/> method during initialization.</remarks>
		/// <value>A <c>bool</c> indicating if the control must preset its value when shown.</value>
		bool PresetsRecentValues { get; set; }

		/// <summary>Gets the list of recent values managed by the control.</summary>
		/// <returns>A <c>List</c> managed by the control.</returns>
		List<object> GetRecentPresetValues();

		/// <summary>Sets the list of recent values managed by the control.</summary>
		/// <param name="inValues">The value to set.</param>
		void SetRecentPresetValues(List<object> inValues);
	}
}
