namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>ToolTipShowing</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>ToolTipShowingEventArgs</c> containing the event data.</param>
	public delegate void ToolTipShowingEventHandler(object sender, ToolTipShowingEventArgs e);
}
