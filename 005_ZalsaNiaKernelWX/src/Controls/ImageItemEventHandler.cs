namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle events related to an image item.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <c>ImageItemEventArgs</c> containing the event data.</param>
	public delegate void ImageItemEventHandler(object sender, ImageItemEventArgs e);
}
