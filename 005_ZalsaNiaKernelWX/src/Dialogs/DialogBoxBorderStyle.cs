namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Represents the visual style of the dialog.</summary>
	internal enum DialogBoxBorderStyle : byte
	{
		/// <summary>Indicates a form with no border.</summary>
		None = 0,

		/// <summary>Indicates a form with a normal border.</summary>
		Normal,

		/// <summary>Indicates a form with a border like a pane.</summary>
		Pane,

		/// <summary>
		/// The borderless container fitted to the dialog (DialogBox.ShowFitted): the same as <see cref="None"/>.
		/// </summary>
		Fitted = None
	}
}
