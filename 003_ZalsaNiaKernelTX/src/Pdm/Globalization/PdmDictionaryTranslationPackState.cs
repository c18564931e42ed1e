namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>Is the state of a TranslationPack.</summary>
	public enum PdmDictionaryTranslationPackState
	{
		/// <summary>Value of the Enumeration that means that it must be localized.</summary>
		Translated = 0,

		/// <summary>Value of the Enumeration that means that it is a new string that needs to be localized.</summary>
		New = 1,

		/// <summary>Value of the Enumeration that means that it has been modified slightly and needs to be updated.</summary>
		MinorChange = 2,

		/// <summary>Value of the Enumeration that means that it seems obsolete but not directly to be removed.</summary>
		/// <remarks>One need to control appearance of this state on the localizable strings of the PdmDictionnary.</remarks>
		Obsolete = 3
	}
}
