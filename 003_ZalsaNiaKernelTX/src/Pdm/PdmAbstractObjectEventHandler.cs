namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Event is raised when the state of an object changes.</summary>
	public delegate void PdmAbstractObjectEventHandler(object inSender, PdmAbstractObjectEventArgs inEventArgs);
}
