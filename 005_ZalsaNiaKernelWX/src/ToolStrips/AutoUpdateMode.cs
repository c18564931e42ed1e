namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// Which items of a tool strip the application updater updates.
	/// </summary>
	public enum AutoUpdateMode
	{
		None,
		NoAutoUpdate = None,
		/// <summary>
		/// The items of the tool strip while it is visible.
		/// </summary>
		Visible,
		/// <summary>
		/// The items of the tool strip, visible or not.
		/// </summary>
		All
	}
}
