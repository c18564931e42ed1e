using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>PDM object modification type.</summary>
	[Flags]
	public enum PdmObjectModificationType : short
	{
		/// <summary>No modification type defined.</summary>
		None = 0x0,

		/// <summary>Modification type of the state.</summary>
		State = 0x1,

		/// <summary>Modification type of the information.</summary>
		Information = 0x2,

		/// <summary>A child is added.</summary>
		ChildAdded = 0x4,

		/// <summary>A child is removed.</summary>
		ChildRemoved = 0x8,

		/// <summary>The child node count changed.</summary>
		ChildNodeCountChanged = 0x10,

		/// <summary>A minor revision is added.</summary>
		MinorRevisionAdded = 0x20,

		/// <summary>A minor revision is removed.</summary>
		MinorRevisionRemoved = 0x40,

		/// <summary>A major revision is added.</summary>
		MajorRevisionAdded = 0x80,

		/// <summary>A major revision is removed.</summary>
		MajorRevisionRemoved = 0x100,

		/// <summary>An project reference is added.</summary>
		ProjectReferenceAdded = 0x200,

		/// <summary>An project reference is removed.</summary>
		ProjectReferenceRemoved = 0x400,

		/// <summary>Project references are modified at once (by manager).</summary>
		ProjectReferencesModified = 0x800,

		/// <summary>An object has been restored.</summary>
		ObjectRestored = 0x1000
	}
}
