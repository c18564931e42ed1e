using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Are the states of translation localized.</summary>
	[Serializable]
	public enum TranslationState : byte
	{
		/// <summary>No translation available.</summary>
		None,

		/// <summary>The translation is not fully localized.</summary>
		NotFullyLocalized,

		/// <summary>The translation is fully localized.</summary>
		FullyLocalized,

		/// <summary>The translation is fully localized after propagation of change.</summary>
		FullyLocalizedAfterPropagation,

		/// <summary>
		/// States of translation the application shows.
		/// </summary>
		Complete,
		MissingFormula,
		MissingGui
	}
}
