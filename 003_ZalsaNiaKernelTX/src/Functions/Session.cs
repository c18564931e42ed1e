using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Functions
{
	/// <summary>
	/// Starts the functions.
	/// </summary>
	internal static class Session
	{
		/// <summary>
		/// Declares the enumeration of the uses of a function, the values of the function use properties.
		/// </summary>
		public static void Start()
		{
			if (EnumerationPropertyType.SearchEnumerationType(typeof(FunctionUseType).GUID) == null)
			{
				EnumerationPropertyType.DeclareEnumerationType(typeof(FunctionUseType), false);
			}
		}
	}
}
