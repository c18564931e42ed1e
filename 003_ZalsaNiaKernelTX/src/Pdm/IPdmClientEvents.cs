namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// The events of a PDM client.
	/// </summary>
	public interface IPdmClientEvents
	{
		event System.EventHandler UserInterfaceInitialized;
		event PdmObjectActionEventHandler ObjectActionDone;
		event PdmAbstractObjectEventHandler ProjectOpen;
		event PdmAbstractObjectEventHandler ProjectClosed;
	}
}
