using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>PDM object modification type.</summary>
	[Flags]
	public enum PdmObjectModificationType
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
		ObjectRestored = 0x1000,

		/// <summary>The projects the object belongs to changed.</summary>
		Project = 0x2000,

		/// <summary>The name property changed.</summary>
		PropertyName = 0x4000,

		/// <summary>The preview bitmap changed.</summary>
		PreviewBitmap = 0x8000,

		/// <summary>A child is created.</summary>
		ChildCreation = 0x10000,

		/// <summary>The object is being renamed.</summary>
		Renaming = 0x20000,

		/// <summary>The object has been renamed.</summary>
		Renamed = 0x40000,

		/// <summary>Properties changed.</summary>
		PropertiesChanged = 0x80000
	}
}
