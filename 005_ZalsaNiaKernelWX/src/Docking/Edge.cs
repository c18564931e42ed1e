namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Sides of a rectangle; combined as flags where several sides are meant (the outline of a drop
	/// preview, the side of a tab control the tabs sit on).
	/// </summary>
	[System.Flags]
	internal enum Edge : byte
	{
		/// <summary>No side.</summary>
		None = 0x00,

		/// <summary>The left side.</summary>
		Left = 0x01,

		/// <summary>The top side.</summary>
		Top = 0x02,

		/// <summary>The right side.</summary>
		Right = 0x04,

		/// <summary>The bottom side.</summary>
		Bottom = 0x08
	}
}
