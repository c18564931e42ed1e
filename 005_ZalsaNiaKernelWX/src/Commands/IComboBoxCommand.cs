using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Represents a command type that supports combo box items.</summary>
	/// <remarks>This interface is intended to be used by a ZalsaNia command, that is by a class inheriting from the <c>Command</c> class.</remarks>
	public interface IComboBoxCommand
	{
		/// <summary>Occurs when the selected item of the combo box has changed.</summary>
		event System.EventHandler ComboBoxSelectedItemChanged;

		/// <summary>Gets a <c>bool</c> value indicating if the current values of the direction list box are up-to-date with regard to the user actions.</summary>
		/// <value>A <c>bool</c> value indicating if the current values of the direction list box are up-to-date with regard to the user actions.</value>
		bool IsUpToDate { get; }

		/// <summary>Gets the selected item in the combo box.</summary>
		/// <value>An <c>object</c> value containing the selected item in the combo box, or <c>null</c>, if no item is selected.</value>
		object ComboBoxSelectedItem { get; }

		/// <summary>Gets or sets a <c>bool</c> value indicating if the combo box item collection and the selected item are updated.</summary>
		/// <remarks>This property should be handled by the implementing type carefully, by processing the <see cref="ISystemUpdatable.SystemUpdatesItems"/> operation.</remarks>
		/// <value>A <c>bool</c> value indicating if the combo box to handle is updated.</value>
		bool SystemUpdatesComboBox { get; set; }

		/// <summary>Gets the collection of combo box items.</summary>
		/// <value>The collection of combo box items, or <c>null</c> is not items are available.</value>
		ComboBox.ObjectCollection ComboBoxItems { get; }

		/// <summary>Gets the list of the combo box item collection.</summary>
		/// <returns>The list of combo box items, or <c>null</c> if the control does not handle items.</returns>
		List<object> GetComboBoxItems();

		/// <summary>Gets the selected item in the combo box.</summary>
		/// <returns>The object containing the selected item in the combo box, or <c>null</c>, if no item is selected.</returns>
		object GetComboBoxSelectedItem();
	}
}
