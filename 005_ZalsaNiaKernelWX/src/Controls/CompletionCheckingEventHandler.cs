namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>CompletionChecking</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>CompletionCheckingEventArgs</c> containing the event data.</param>
	public delegate void CompletionCheckingEventHandler(object sender, CompletionCheckingEventArgs e);
}
