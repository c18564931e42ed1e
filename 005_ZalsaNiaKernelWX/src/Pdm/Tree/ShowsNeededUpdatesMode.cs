namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// Which documents of the PDM tree are marked as needing an update of their references.
	/// </summary>
	public enum ShowsNeededUpdatesMode
	{
		/// <summary>The needed updates are not looked for.</summary>
		Never,

		/// <summary>They are looked for, and none is marked.</summary>
		None,

		/// <summary>Only the updates of references truly modified are marked.</summary>
		TrueModificationOnly,

		/// <summary>Every needed update is marked.</summary>
		All
	}
}
