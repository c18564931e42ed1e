namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// What the manage-menus dialog does to a customized menu once accepted. When a menu gets several actions the
	/// lowest stays: a menu deleted after any change is deleted, one added then renamed is added.
	/// </summary>
	internal enum MenuAction : byte
	{
		/// <summary>The menu is deleted.</summary>
		Delete,

		/// <summary>The menu is created.</summary>
		Add,

		/// <summary>The menu is renamed.</summary>
		Update
	}
}
