namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// Licence modules of the product: what a command, a dialog or a document type needs a licence for. The value is
	/// the module identifier written in licences.
	/// </summary>
	public enum LicenseModule : uint
	{
		/// <summary>
		/// No licence needed.
		/// </summary>
		None = 0,

		Basic = 1000,

		DataExchange = 1100,

		DocumentImporters = 1110,

		PDF_DXF_STEP_IGES_ScenaProEx_CGR_AP242 = 1120,

		HD3D_Build = 1200,

		ProjectTemplateEditing = 1250,

		ZalsaNiaLibraryManager = 1300,

		/// <summary>
		/// Any licence of the product: valid as soon as one licence is.
		/// </summary>
		Undiscriminated = uint.MaxValue
	}
}
