namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>BitmapToolTipShowing</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>BitmapToolTipShowingEventArgs</c> containing the event data.</param>
	public delegate void BitmapToolTipShowingEventHandler(object sender, BitmapToolTipShowingEventArgs e);
}
