namespace ZalsaNia.Kernel.TX.Functions
{
	/// <summary>
	/// Describes a parameter of a function document.
	/// </summary>
	public sealed class FunctionParameterDescriptor
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inId"> identifier of the parameter in the function document</param>
		/// <param name="inName"> name</param>
		public FunctionParameterDescriptor(int inId, string inName)
		{
			Id = inId;
			Name = inName;
		}

		/// <summary>
		/// Gets the identifier of the parameter in the function document.
		/// </summary>
		public int Id { get; }
		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; }
	}
}
