using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control providing the means to specify the edition of a value, with some support for value changed notification.</summary>
	/// <example>
	/// Implementing types include <c>MenuButtonEdit</c>, <c>StandardButtonEdit</c>, and <c>NumericTextBox</c>.
	/// </example>
	public interface IEditingControl : IClearable, IControl
	{
		/// <summary>Occurs when the underlying value has changed.</summary>
		event EventHandler ValueChanged;
	}

	/// <summary>Represents a control providing an editing value of the given type.</summary>
	public interface IEditingControl<EditingValueTypeT> : IEditingControl, IClearable, IControl
	{
		/// <summary>Gets the editing value, that is the value as the user is going to see it.</summary>
		/// <value>An <c>EditingValueTypeT</c> to be used while the user is editing the value of this control.</value>
		EditingValueTypeT Value { get; set; }
	}
}
