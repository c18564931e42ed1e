using System.ComponentModel;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// Colour property editor: the colour edit loaded with a colour property and making one from the colour chosen.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class ColorPropertyEdit : ColorEdit, IPropertyEditingControl
	{
		private ColorProperty property;

		/// <summary>
		/// Gets or sets the colour property edited; setting it shows its colour, null shows none.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColorProperty Property
		{
			get { return property; }
			set
			{
				property = value;
				if (value != null)
					Value = value.Value;
			}
		}

		Property IPropertyEditingControl.Property
		{
			get { return Property; }
			set { Property = value as ColorProperty; }
		}

		PropertyType IPropertyEditingControl.PropertyType
		{
			get { return PropertyType.Color; }
		}

		/// <summary>
		/// Makes a new property of the colour shown.
		/// </summary>
		void IPropertyEditingControl.ValidateProperty()
		{
			Property = new ColorProperty(Value);
		}
	}
}
