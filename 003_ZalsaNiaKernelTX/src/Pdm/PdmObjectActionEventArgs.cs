namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Arguments describing a few events linked to pdm objects
	/// </summary>
	public class PdmObjectActionEventArgs : PdmAbstractObjectEventArgs
	{
		/// <summary>
		/// Pdm action
		/// </summary>
		public PdmAction action;

		/// <summary>
		/// Constructor
		/// </summary>
		public PdmObjectActionEventArgs(IPdmAbstractObject inPdmObject, PdmAction inAction): base(inPdmObject)
		{
			// The action is stored as passed; handlers read it to tell which action was performed
			// on the object given to the base.
			action = inAction;
		}
	}
}
