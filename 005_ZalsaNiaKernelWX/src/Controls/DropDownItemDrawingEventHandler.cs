namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>DropDownItemDrawing</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>DropDownItemDrawingEventArgs</c> containing the event data.</param>
	public delegate void DropDownItemDrawingEventHandler(object sender, DropDownItemDrawingEventArgs e);
}
