using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Describes the type of a simple property, known by its type identifier alone.
	/// </summary>
	[Serializable]
	internal sealed class BasicPropertyType : PropertyType
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inTypeId"> type identifier</param>
		/// <param name="inMakeDefault"> maker of a property with the default value</param>
		internal BasicPropertyType(PropertyTypeId inTypeId, Func<Property> inMakeDefault)
			: base(inTypeId)
		{
			makeDefault = inMakeDefault;
		}

		/// <inheritdoc />
		public override Property MakeDefault()
		{
			return makeDefault();
		}

		#region Private

		private Func<Property> makeDefault;

		#endregion
	}
}
