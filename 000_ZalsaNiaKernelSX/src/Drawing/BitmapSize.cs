namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// The standard square bitmap sizes; each value is the side in pixels at 96 dpi.
	/// </summary>
	public enum BitmapSize
	{
		Icon16x16 = 16,
		Small = 20,
		Size20x20 = Small,
		Medium = 32,
		Large = 48,
		Size48x48 = Large,
		Size48 = Large,
		W48H48 = Large,
		Size60x60 = 60,
		VeryLarge = 64
	}
}
