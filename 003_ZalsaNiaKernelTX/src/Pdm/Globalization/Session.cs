using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Starts the dictionaries of the PDM.
	/// </summary>
	internal static class Session
	{
		/// <summary>
		/// Registers the factory of the dictionary documents.
		/// </summary>
		public static void Start()
		{
			DocumentFactoryStore.AddFactory(new PdmDictionaryDocumentFactory());
		}
	}
}
