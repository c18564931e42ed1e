namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Event handler called after PDM actions (Check-In).</summary>
	/// <param name="sender">Event parameter.</param>
	/// <param name="e">Event parameter.</param>
	public delegate void PdmObjectActionEventHandler(object sender, PdmObjectActionEventArgs e);
}
