namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
	/// <summary>Enumerates the possible types of <see cref="DataGraphNodeConnection"/> values.</summary>
	public enum DataGraphNodeConnectionValueType
	{
		/// <summary>Indicates a bitmap value.</summary>
		Bitmap,

		/// <summary>Indicates a color value.</summary>
		Color,

		/// <summary>Indicates a numeral value.</summary>
		Numerical
	}
}
