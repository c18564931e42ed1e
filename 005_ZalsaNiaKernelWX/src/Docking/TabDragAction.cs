namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// What dropping a dragged document tab on a <see cref="TabDragTarget"/> does.
	/// </summary>
	internal enum TabDragAction : byte
	{
		/// <summary>Moves the tab among the tabs of its own tab control.</summary>
		Reorder,

		/// <summary>Moves the page into the target leaf.</summary>
		Transfer,

		/// <summary>Moves the page into a new leaf left of the target leaf.</summary>
		LeftLeaf,

		/// <summary>Moves the page into a new leaf right of the target leaf.</summary>
		RightLeaf,

		/// <summary>Moves the page into a new leaf above the target leaf.</summary>
		TopLeaf,

		/// <summary>Moves the page into a new leaf below the target leaf.</summary>
		BottomLeaf
	}
}
