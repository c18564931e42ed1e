namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Factory to create row resource document.
	/// </summary>
	public sealed class PdmDictionaryDocumentFactory : ResourceDocumentFactory, Documents.IDocumentFactory
	{
		#region Constructors

		/// <summary>
		/// Initializes an new dictionary document Factory.
		/// </summary>
		public PdmDictionaryDocumentFactory() : base(typeof(PdmDictionaryDocument), PdmDictionaryDocument.FileExtension, true)
		{
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Creates a the new dictionary document.
		/// </summary>
		/// <returns></returns>
		public override Documents.IDocument NewDocument()
		{
			return new PdmDictionaryDocument();
		}

		#endregion Public Methods
	}
}
