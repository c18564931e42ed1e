using System;
using System.Globalization;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// Makes and loads the editing controls of some property types.
	/// </summary>
	public interface IPropertyEditingControlManager
	{
		/// <summary>
		/// Gets the type of the editing control.
		/// </summary>
		Type ControlType { get; }

		/// <summary>
		/// Gets whether the manager edits properties of inPropertyType.
		/// </summary>
		bool ManagesPropertyType(PropertyType inPropertyType);

		/// <summary>
		/// Loads inValue into ioEditingControl.
		/// </summary>
		void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl);

		/// <summary>
		/// Makes an editing control for properties of inPropertyType.
		/// </summary>
		IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly);
	}
}
