namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible views for the <see cref="HierarchicalTable"/> control.</summary>
	public enum HierarchicalView : byte
	{
		/// <summary>Represents the tree view layout.</summary>
		TreeView = 1,

		/// <summary>Represents the flat view layout.</summary>
		FlatView,

		/// <summary>Represents the small thumbnail flat view layout.</summary>
		SmallThumbnailView,

		/// <summary>Represents the medium thumbnail flat view layout.</summary>
		MediumThumbnailView,

		/// <summary>Represents the large thumbnail flat view layout.</summary>
		LargeThumbnailView,

		/// <summary>Represents the very large thumbnail flat view layout.</summary>
		VeryLargeThumbnailView
	}
}
