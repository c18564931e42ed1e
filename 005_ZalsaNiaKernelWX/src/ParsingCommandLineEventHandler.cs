namespace ZalsaNia.Kernel.WX
{
	/// <summary>Represents a method used to handle the <c>ParsingCommandLine</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <c>ParsingCommandLineEventArgs</c> containing the event data.</param>
	public delegate void ParsingCommandLineEventHandler(object sender, ParsingCommandLineEventArgs e);
}
