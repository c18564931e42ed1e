namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle events related to an index.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <c>IndexEventArgs</c> containing the event data.</param>
	public delegate void IndexEventHandler(object sender, IndexEventArgs e);
}
