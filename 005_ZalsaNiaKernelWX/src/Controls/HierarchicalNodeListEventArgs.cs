using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Main class for arguments which can be send with a <see cref="HierarchicalNodeList"/> event.
	/// </summary>
  public sealed class HierarchicalNodeListEventArgs : EventArgs
  {
    private HierarchicalNodeList _nodes;
    private bool _cancel;
    
    
		/// <summary>
		/// HierarchicalNodeListEventArgs constructor.
		/// </summary>
		/// <param name="inNodes">
		///	The <see cref="HierarchicalNodeList"/> that the event deals with.
    ///	</param>
    public HierarchicalNodeListEventArgs (HierarchicalNodeList inNodes) : base ()
    {
      // The list is held as given; an event with a null list is not rejected here.
      _nodes = inNodes;
    }
    
    
    /// <summary>
    /// Returns the <see cref="HierarchicalNodeList"/>.
    /// </summary>
    public HierarchicalNodeList Nodes
    {
      get {return _nodes;}
    }
    
    /// <summary>
    /// Allows whether or not the current operation on the list can be canceled.
    /// </summary>
    /// <value>
    ///		<para>bool value</para>
    ///		<para>
    ///			<b>true</b> if the operation on the <see cref="HierarchicalNodeList"/> is canceled;
    ///			<b>false</b> if it is not.
    ///	</para>
    ///	</value>
    public bool Cancel
    {
      get {return _cancel;}
      // Handlers set this to ask the raiser to stop; the raiser decides whether to honour it,
      // since nothing here acts on it.
      set {_cancel = value;}
    }
  }
}
