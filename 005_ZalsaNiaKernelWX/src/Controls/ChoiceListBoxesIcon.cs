namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible bitmaps for icons in <see cref="ChoiceListBoxes"/> and <see cref="ChosenItemsToolStrip"/>.</summary>
	public enum ChoiceListBoxesIcon : byte
	{
		/// <summary>Represents the use of an option from a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		Add = 1,

		/// <summary>Represents the removal of an option from a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		Remove,

		/// <summary>Represents the move of an option up in the list of chosen items of a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		ChosenUp,

		/// <summary>Represents the move of an option down in the list of chosen items of a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		ChosenDown,

		/// <summary>Represents the adding of an option inside the list of chosen items of a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		ChosenAdd,

		/// <summary>Represents the removing of an option from the list of chosen items of a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		ChosenRemove,

		/// <summary>Represents the edit of an option inside the list of chosen items of a <c>ChoiceListBoxes</c> or a <see cref="ChosenItemsToolStrip"/>.</summary>
		ChosenEdit
	}
}
