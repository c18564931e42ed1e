namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// What the manage-menus dialog does to a customized menu once accepted.
	/// </summary>
	internal enum MenuAction : byte
	{
		/// <summary>The menu is created.</summary>
		Add,

		/// <summary>The menu is renamed.</summary>
		Update,

		/// <summary>The menu is deleted.</summary>
		Delete
	}
}
