namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	/// <summary>Enumerates the possible styles of borders for tool tip items.</summary>
	public enum ToolTipItemBorderStyle
	{
		/// <summary>Indicates that no border is drawn.</summary>
		None = 0,

		/// <summary>Indicates a single line border.</summary>
		Single = 1,

		/// <summary>Indicates a thick single line border.</summary>
		ThickSingle,

		/// <summary>Indicates a double line border.</summary>
		Double,

		/// <summary>Indicates a thick double line border.</summary>
		ThickDouble,

		/// <summary>Indicates a dotted border.</summary>
		Dot,

		/// <summary>Indicates thick dotted border.</summary>
		ThickDot,

		/// <summary>Indicates a dashed border.</summary>
		Dashed,

		/// <summary>Indicates a thick dashed border.</summary>
		ThickDashed
	}
}
