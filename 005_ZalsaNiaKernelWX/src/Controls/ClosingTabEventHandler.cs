namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents the method used to handle <see cref="IconsBar.ClosingTab"/> event.</summary>
	public delegate void ClosingTabEventHandler(object sender, ClosingTabEventArgs e);
}
