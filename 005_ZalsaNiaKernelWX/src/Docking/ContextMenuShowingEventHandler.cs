namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>Represents a method used to handle the <c>ContextMenuShowing</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>ContextMenuShowingEventArgs</c> containing the event data.</param>
	internal delegate void ContextMenuShowingEventHandler(object sender, ContextMenuShowingEventArgs e);
}
