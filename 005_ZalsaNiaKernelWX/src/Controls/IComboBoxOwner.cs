using System.Windows.Forms;
 
namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control hosting a combo box.</summary>
	internal interface IComboBoxOwner
	{
		/// <summary>Gets the combo box hosted by the control.</summary>
		/// <value>A <c>ComboBox</c> contained in the host control of this interface.</value>
		ComboBox ComboBox { get; }

		/// <summary>Gets a <c>bool</c> value indicating if the control draws the combo box passively.</summary>
		/// <value>A <c>bool</c> value indicating if the control draws the combo box passively.</value>
		bool DrawsPassiveComboBox { get; }

		/// <summary>Formats the value of the object passed it the combo box passive text.</summary>
		/// <param name="inValue">The value to format.</param>
		/// <returns>A <c>string</c> containing the formated value.</returns>
		string FormatPassiveText(object inValue);
	}
}
