using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Collection with child events.
  /// </summary>
  public class ControlCollectionWithEvents : ControlCollection
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="inOwner">The <see cref="System.Windows.Forms.Control"/> that owns the collection.</param>
    public ControlCollectionWithEvents(Control inOwner) : base(inOwner)
    {
    }
      
    /// <summary>
    /// The <see cref="ChildIndexEventHandler"/> that is raised when the child index has been set.
    /// </summary>
    public event ChildIndexEventHandler ChildIndexSet;

    /// <summary>
    /// Overrides <see cref="System.Windows.Forms.Control.ControlCollection.SetChildIndex"/>.
    /// </summary>
    /// <param name="child">The <see cref="Control"/> to search for.</param>
    /// <param name="newIndex">The new zero-based index position of the child control.</param>
    public override void SetChildIndex(Control child, int newIndex)
    {
      // The old index is read before moving the child, as it changes afterwards; it is -1 when the
      // child is not in the collection.
      int oldIndex = IndexOf(child);
      base.SetChildIndex(child, newIndex);
      // The event is raised only after the base call succeeds, and even when the index did not
      // change.
      this.OnChildIndexSet(new ChildIndexEventArgs(child, oldIndex, newIndex));
    }
      
    /// <summary>
    /// Raises event <see cref="ChildIndexSet"/>.
    /// </summary>
    /// <param name="e">An <see cref="ChildIndexEventArgs"/> that contains the event data. </param>
    protected virtual void OnChildIndexSet(ChildIndexEventArgs e)
    {
      if (ChildIndexSet != null)
        ChildIndexSet(this, e);
    }

    /// <summary>
    /// Provides data for the <see cref="ControlCollectionWithEvents.ChildIndexSet"/> event.
    /// </summary>
    public class ChildIndexEventArgs : EventArgs
    {
      /// <summary>
      /// Child control reference.
      /// </summary>
      public Control Control;

      /// <summary>
      /// New index of the control.
      /// </summary>
      public int NewIndex;

      /// <summary>
      /// Old index of the control.
      /// </summary>
      public int OldIndex;

      /// <summary>
      /// Initializes a new instance of the <see cref="ChildIndexEventArgs"/> class.
      /// </summary>
      public ChildIndexEventArgs(Control inControl, int inOldIndex, int inNewIndex)
      {
        this.Control = inControl;
        this.OldIndex = inOldIndex;
        this.NewIndex = inNewIndex;
      }
    }
      
    /// <summary>
    /// Represents the method that handles the <see cref="ChildIndexSet"/> event.
    /// </summary>
    public delegate void ChildIndexEventHandler(object sender, ChildIndexEventArgs e);
  }
}
