namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>IndexToolTipShowing</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <c>IndexToolTipShowingEventArgs</c> containing the event data.</param>
	public delegate void IndexToolTipShowingEventHandler(object sender, IndexToolTipShowingEventArgs e);
}
