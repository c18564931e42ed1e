using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a templatable control providing a generic value through a generically typed interface.</summary>
	public interface IValueProviderEditingControl : IControl
	{
		/// <summary>Gets the runtime type of the edited value.</summary>
		/// <value>A <c>Type</c> indicating the type of the edited value.</value>
		Type EditingValueType { get; }

		/// <summary>Gets or sets the edited value, by means of an <c>object</c> instance.</summary>
		/// <value>An <c>object</c> instance with the value of the control.</value>
		object EditingValue { get; set; }
	}
}
