namespace ZalsaNia.Kernel.WX
{
	/// <summary>Represents a method used to handle the <c>DeclaringCommandLine</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <c>DeclaringCommandLineEventArgs</c> containing the event data.</param>
	public delegate void DeclaringCommandLineEventHandler(object sender, DeclaringCommandLineEventArgs e);
}
