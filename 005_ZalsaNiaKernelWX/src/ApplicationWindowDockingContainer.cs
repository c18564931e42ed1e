using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Docking container of the application window, holding the document windows tabbed groups.
	/// </summary>
	internal sealed partial class ApplicationWindowDockingContainer : ZalsaNia.Kernel.WX.Docking.DockingContainer
	{
		/// <summary>
		/// Constructor
		/// </summary>
		internal ApplicationWindowDockingContainer()
		{
			// Builds the inner container with the tabbed groups docked inside it, so both fields
			// are set before any member reads them.
			InitializeComponent();
		}

		/// <summary>
		/// Get the inner container
		/// </summary>
		public System.Windows.Forms.ContainerControl InnerContainer
		{
			get
			{
				return innerContainer;
			}
		}

		/// <summary>
		/// Get documents windows tabbed groups
		/// </summary>
		internal DocumentWindowsTabbedGroups DocumentWindowsTabbedGroups
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.documentWindowsTabbedGroups;
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Validating"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Base call comes first because it raises Validating, and only afterwards does
			// e.Cancel reflect what handlers decided. A trace line is written only when closure is
			// cancelled, giving a timestamped record when shutdown stalls on validation.
			base.OnValidating(e);

			// Some investigation showed that sometimes ZalsaNia sticks at shutdown.
			if (e.Cancel)
				Trace.WriteTimeAndLine("ApplicationWindow Closure: ApplicationWindowDockingContainer.OnValidating cancels closure");
		}	
	}
}
