namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents the method used to handle the <c>ContextMenuStripShowing</c> event.</summary>
	public delegate void ContextMenuStripShowingEventHandler(object sender, ContextMenuStripShowingEventArgs e);
}
