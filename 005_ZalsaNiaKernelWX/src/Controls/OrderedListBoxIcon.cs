namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible bitmaps for icons in <see cref="OrderedListBox"/>.</summary>
	[System.Flags]
	public enum OrderedListBoxIcon : byte
	{
		/// <summary>No button is displayed.</summary>
		None = 0,

		/// <summary>Represents the move of an item from the list, up.</summary>
		Up = 0x1,

		/// <summary>Represents the move of an item from the list, down.</summary>
		Down = 0x2,

		/// <summary>Represents the addition of an item from the list.</summary>
		Add = 0x4,

		/// <summary>Represents the removal of an item from the list.</summary>
		Remove = 0x8,

		/// <summary>Represents the edition of an item from the list.</summary>
		Edit = 0x10
	}
}
