namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Specifies the possible display modes for a <see cref="Dialog"/> box.</summary>
	public enum DialogDisplayMode : byte
	{
		/// <summary>Represents the display mode of the dialog box where the <c>Dialog</c> assumes the shown state until explicitely hidden, with contextual command invokation capability.</summary>
		Shown = 0,

		/// <summary>Represents the display mode of the dialog box where the <c>Dialog</c> assumes the shown state until explicitely hidden, with no contextual command invokation capability.</summary>
		Hidden
	}
}
