using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents the value of a universal property definition.
	/// </summary>
	public sealed class UniversalProperty : IWritable
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inId"> identifier of the definition</param>
		/// <param name="inValue"> value, or null</param>
		public UniversalProperty(Gun inId, Property inValue)
		{
			id = inId;
			value = inValue;
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public UniversalProperty(IReader inReader)
		{
			id = new Gun(inReader);
			value = Property.ReadNew(inReader);
		}

		/// <summary>
		/// Gets the identifier of the definition.
		/// </summary>
		public Gun Id => id;
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public Property Value
		{
			get { return value; }
			set { this.value = value; }
		}
		/// <summary>
		/// Gets the name of the definition in the user's language.
		/// </summary>
		public string LocalizedName => UniversalPropertyDefinitionStore.SearchDefinition(id)?.LocalizedName ?? id.Name;

		/// <inheritdoc />
		public void Write(IWriter inWriter)
		{
			id.Write(inWriter);
			Property.WriteNew(inWriter, value);
		}

		#region Private

		private Gun id;
		private Property value;

		#endregion
	}
}
