using System.ComponentModel;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents the collection of <see cref="System.Windows.Forms.Control" /> associated with a <see cref="IControl" />.
	/// </summary>
	public sealed class PaneControlCollection : ControlCollectionWithEvents
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PaneControlCollection" /> class.
		/// </summary>
		/// <param name="inOwner">The control owning this collection.</param>
		public PaneControlCollection( Control inOwner )
			: base( inOwner )
		{
		}
		/// <summary>
		/// Gets the <see cref="IControl" /> associated with this collection.
		/// </summary>
		public IControl Control
		{
			get
			{
				return Owner as IControl;
			}
		}

		/// <summary>
		/// This method is not relevant for this class.
		/// The SetChildIndex method is for derived classes.
		/// </summary>
		/// <param name="child">The child control.</param>
		/// <param name="newIndex">The new index of the child control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetChildIndex( Control child, int newIndex )
		{
			// Reordering children works only at design time; at run time the call is ignored
			// silently. SetChildIndexRaw reorders at any time.
			if ( !Control.IsDesigned )
				return;
			
			base.SetChildIndex( child, newIndex );
		}
		
		/// <summary>
		/// Sets the index of the given child control and notifies that its index was set.
		/// </summary>
		/// <param name="child">The child control.</param>
		/// <param name="newIndex">The new index of the child control.</param>
		public void SetChildIndexRaw( Control child, int newIndex )
		{
			// The old index is read before the move so the event can report both positions.
			int oldIndex = IndexOf( child );
			base.SetChildIndex( child, newIndex );
			OnChildIndexSet( new ChildIndexEventArgs( child, oldIndex, newIndex ) );
		}
	}
}
