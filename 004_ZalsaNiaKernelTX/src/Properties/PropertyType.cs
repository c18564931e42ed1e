using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Describes the type of the values a property definition holds.
	/// </summary>
	[Serializable]
	public abstract class PropertyType
	{
		/// <summary>
		/// The types of the simple properties.
		/// </summary>
		public static readonly PropertyType Boolean = new BasicPropertyType(PropertyTypeId.Boolean, () => new BooleanProperty());
		public static readonly PropertyType Color = new BasicPropertyType(PropertyTypeId.Color, () => new ColorProperty());
		public static readonly PropertyType DateTime = new BasicPropertyType(PropertyTypeId.DateTime, () => new DateTimeProperty());
		public static readonly PropertyType Gun = new BasicPropertyType(PropertyTypeId.Gun, () => new GunProperty());
		public static readonly PropertyType Integer = new BasicPropertyType(PropertyTypeId.Integer, () => new IntegerProperty());
		public static readonly PropertyType LocalizableText = new BasicPropertyType(PropertyTypeId.LocalizableText, () => new LocalizableTextProperty());
		public static readonly PropertyType LongInteger = new BasicPropertyType(PropertyTypeId.LongInteger, () => new LongIntegerProperty());
		public static readonly PropertyType ScaleFactor = new BasicPropertyType(PropertyTypeId.ScaleFactor, () => new ScaleFactorProperty());
		public static readonly PropertyType Text = new BasicPropertyType(PropertyTypeId.Text, () => new TextProperty());
		public static readonly PropertyType Element = ElementPropertyType.Default;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inTypeId"> type identifier</param>
		protected PropertyType(PropertyTypeId inTypeId)
		{
			typeId = inTypeId;
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public PropertyTypeId TypeId
		{
			get { return typeId; }
		}

		/// <summary>
		/// Makes a new property of this type with the default value.
		/// </summary>
		/// <returns>property</returns>
		public abstract Property MakeDefault();
		/// <summary>
		/// Indicates whether a property, or null, may be a value of this type.
		/// </summary>
		/// <param name="inProperty"> property, or null</param>
		/// <returns>whether accepted</returns>
		public virtual bool AcceptsProperty(Property inProperty)
		{
			return inProperty == null || inProperty.TypeId == typeId;
		}
		/// <summary>
		/// Indicates whether the conditions on properties of this type evaluate the operator (see <see cref="Property.Satisfies"/>):
		/// texts also compare by Like, StartWith and EndWith; booleans, colours, images, enumerations, classifications, intervals
		/// and tolerances are only equal or different; the other types are also ordered. Every type is blank or not blank.
		/// </summary>
		/// <param name="inOperator"> operator</param>
		/// <returns>whether evaluated</returns>
		public bool AcceptsOperator(PropertyOperator inOperator)
		{
			if (inOperator == PropertyOperator.Blank || inOperator == PropertyOperator.NotBlank)
			{
				return true;
			}
			switch (typeId)
			{
				case PropertyTypeId.Text:
				case PropertyTypeId.LocalizableText:
					return inOperator != PropertyOperator.NotLike;
				case PropertyTypeId.Boolean:
				case PropertyTypeId.Color:
				case PropertyTypeId.ColorWithDescription:
				case PropertyTypeId.Image:
				case PropertyTypeId.Enumeration:
				case PropertyTypeId.Classification:
				case PropertyTypeId.RealInterval:
				case PropertyTypeId.Tolerance:
					return inOperator == PropertyOperator.Equals || inOperator == PropertyOperator.Different;
				default:
					return inOperator <= PropertyOperator.GreaterThanOrEquals;
			}
		}
		/// <inheritdoc />
		public override bool Equals(object inObject)
		{
			PropertyType lOther = inObject as PropertyType;
			return lOther != null && lOther.typeId == typeId;
		}
		/// <inheritdoc />
		public override int GetHashCode()
		{
			return typeId.GetHashCode();
		}

		#region Private

		private PropertyTypeId typeId;

		#endregion
	}
}
