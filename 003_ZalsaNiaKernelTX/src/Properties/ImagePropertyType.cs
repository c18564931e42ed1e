using System;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Class defining the type of an image property
	/// </summary>
	[Serializable]
	public sealed class ImagePropertyType : PropertyType
	{
		/// <summary>
		/// Unique instance of a property type for image properties
		/// </summary>
		public static ImagePropertyType Default = new ImagePropertyType() ;

		/// <summary>
		/// Creates an image property type
		/// </summary>
		public ImagePropertyType () : base(PropertyTypeId.Image)

		{}

		/// <summary>
		/// Makes an image property with no pixels
		/// </summary>
		public override Property MakeDefault ()
		{
			// A new instance is made on each call, so callers never share the result.
			return new ImageProperty() ;
		}

		/// <summary>
		/// Tells if an image property satisfies this type
		/// </summary>
		public override bool AcceptsProperty (Property inProperty)
		{
			// Any image property is accepted, including one without pixels.
			return ( inProperty is ImageProperty ) ;
		}

		public override int GetHashCode ()
		{
			return TypeId.GetHashCode() ;
		}

		/// <summary>
		/// All image property types compare equal, which matches the hash. Every instance has the
		/// same TypeId.
		/// </summary>
		public override bool Equals (object o)
		{
			if ( o is ImagePropertyType )
			{	return true ; }
			return false ;
		}

		public override string ToString ()
		{	return GetType().ToString() ; }
	}
}
