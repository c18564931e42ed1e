using System;
using System.Globalization;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// Makes the editing controls of the property types it manages (see <see cref="PropertyEditingControlManagerStore"/>).
	/// </summary>
	public interface IPropertyEditingControlManager
	{
		/// <summary>
		/// The type of the editing controls made.
		/// </summary>
		Type ControlType { get; }

		/// <summary>
		/// The type of the property values edited.
		/// </summary>
		Type ValueType { get; }

		bool ManagesPropertyType(PropertyType inPropertyType);

		/// <summary>
		/// Prepares an editing control made by the manager to edit a value.
		/// </summary>
		void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl);

		/// <summary>
		/// Makes an editing control of a field of the property type.
		/// </summary>
		IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly);
	}
}
