using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Describes all the visibility possibilities of a property.</summary>
	[Serializable]
	public enum PdmPropertyDefinitionVisibility : byte
	{
		/// <summary>Property definition that holds and returns Unknown values.</summary>
		Unknown,

		/// <summary>Property that is visible in all the UI example : designation.</summary>
		VisibleEverywhere,

		/// <summary>Property that is only visible in searches not in BOM cells example: masse.</summary>
		VisibleInSearch,

		/// <summary>Property that is only visible in searches and filters not in souebrettes.</summary>
		VisibleInSearchCondition,

		/// <summary>Property that is only visible in BOM cells example: matiere_brut.</summary>
		VisibleInBom,

		/// <summary>
		/// Visibilities the application filters definitions by.
		/// </summary>
		Management,
		Search,
		Searchable,
		User
	}
}
