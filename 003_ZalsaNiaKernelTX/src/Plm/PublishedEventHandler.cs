namespace ZalsaNia.Kernel.TX.Plm
{
	/// <summary>This event is raised when a publication is done.</summary>
	/// <param name="inSender">The object that is the source of the event.</param>
	/// <param name="inE">Event arguments.</param>
	public delegate void PublishedEventHandler(object inSender, PublishedEventArgs inE);
}
