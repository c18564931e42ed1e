using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ZalsaNia.Kernel.WX.Designers
{
    /// <summary>
    /// The designer for the <see cref="ZalsaNia.Kernel.WX.Controls.GroupPane"/> control.
    /// </summary>
    internal sealed class GroupPaneDesigner : ParentControlDesigner
    {
        #region Fields

        /// <summary>
        /// The last control that was added.
        /// </summary>
        private Control lastAddedControl;
        
        #endregion
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <c>GroupPaneDesigner</c> class.
        /// </summary>
        public GroupPaneDesigner()
        {
        }
               
        #endregion
        #region Properties

        /// <summary>
        /// Gets a value specifying whether generic drag boxes are enabled in the designer.
        /// </summary>        
        protected override bool AllowGenericDragBox 
		{
			get 
			{
                return true;
			}
		}

		/// <summary>
        /// Gets a value specifying whether controls can be lassoed in the designer.
		/// </summary>        
		protected override bool AllowControlLasso
		{
			get 
			{
                return false;
			}
		}

		/// <summary>
		/// Gets a value specifying whether users can drop controls onto a specific position in the designer.
		/// </summary>        
		protected override bool AllowSetChildIndexOnDrop
		{
			get 
			{
                return base.AllowSetChildIndexOnDrop;
			}
		}

		/// <summary>
		/// Gets a value specifying whether the designer participates with snap lines (guidelines) for positioning.
		/// </summary>        
		public override bool ParticipatesWithSnapLines
		{
			get 
			{
                return false;
			}
		}		

		/// <summary>
		/// Gets the collection of snaplines used by the root designer for 
		/// the current document.
		/// </summary>
		public override IList SnapLines
		{
			get 
			{				
				return base.SnapLines;
			}
		}		

        #endregion

        #region ParentControlDesigner Overrides

        /// <summary>
        /// Called when the designer is initialized.
        /// </summary>
        /// <param name="component">The component to associate with the designer.</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // These hooks keep stacking, tab order and height in step with the children while the
            // pane is edited.
            Control.ControlAdded += new ControlEventHandler(Control_ControlAdded);
            Control.ControlRemoved += new ControlEventHandler(Control_ControlRemoved);
            Control.Layout += new LayoutEventHandler(Control_Layout);
            Control.SizeChanged += new EventHandler(Control_SizeChanged);
        }
                        
        #endregion

        #region Event handlers

        /// <summary>
        /// Called when a control was added to the pane.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The associated <see cref="ControlEventArgs"/> instance containing the event data.</param>
        private void Control_ControlAdded(object sender, ControlEventArgs e)
        {
            ZalsaNia.Kernel.WX.Controls.IPaneLayoutControl controlThis = Control as ZalsaNia.Kernel.WX.Controls.IPaneLayoutControl;
            Control controlAdded = e.Control;

            // A pane that does not manage its layout is treated as having no internal controls, so
            // every child is stacked and counted.
            if (controlThis != null && !controlThis.ManagesLayout)
                controlThis = null;

            // Internal helper controls are never recorded, so they keep their place and are not
            // moved by the layout handler.
            if (controlThis != null && controlThis.IsInternalControl(controlAdded))
                return;

            // Record the last control we inserted, so that we can fix the child control zorder later
            this.lastAddedControl = controlAdded;
        }

        /// <summary>
        /// Called when a control was removed from the pane.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The associated <see cref="ControlEventArgs"/> instance containing the event data.</param>
        private void Control_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Recomputes tab order and height so the pane shrinks once a child is gone.
            Update();
        }

        /// <summary>
        /// Called when the pane layout has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The associated <see cref="LayoutEventArgs"/> instance containing the event data.</param>
        private void Control_Layout(object sender, LayoutEventArgs e)
        {
            // Layout runs often; this skips all work unless a control was added since the last
            // pass.
            if (this.lastAddedControl == null)
                return;

            // Update the actual docking and tab order of the control
            Control.Controls.SetChildIndex(this.lastAddedControl, Control.Controls.Count-1);
            Update();

            // Cleared so later layout passes do not move the same control again; only one pending
            // control is tracked, so a second add before a layout pass replaces the first.
            this.lastAddedControl = null;
        }

        /// <summary>
        /// Called when the pane size has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The associated <c>EventArgs</c> instance containing the event data.</param>
        private void Control_SizeChanged(object sender, EventArgs e)
        {
            Update();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Updates the internal pane data after the layout has changed.
        /// </summary>
        private void Update()
        {
            int tabIndex = 0;
            int clientHeight;

            ZalsaNia.Kernel.WX.Controls.IPaneLayoutControl paneLayoutControl = Control as ZalsaNia.Kernel.WX.Controls.IPaneLayoutControl;
            if (paneLayoutControl != null && !paneLayoutControl.ManagesLayout)
                paneLayoutControl = null;

            // Update the docking and tab order for all child controls
            foreach (Control child in Control.Controls)
            {
                if (paneLayoutControl == null || !paneLayoutControl.IsInternalControl(child))
                {
                    // Docking to the bottom stacks children in reverse z-order, so the child at
                    // the highest index sits on top; moving a new control to the last index places
                    // it at the top of the stack.
                    child.Dock = DockStyle.Bottom;
                    // Tab indexes run 0, 1, 2 in collection order and skip internal controls, so
                    // they stay contiguous.
                    child.TabIndex = tabIndex++;
                }
            }

            // Calculate needed client height
            clientHeight = 0;
            // Margins count only when the pane manages its layout; otherwise the height is just
            // the sum of the children, so an empty pane gets height zero.
            if (paneLayoutControl != null)
                clientHeight = paneLayoutControl.TopMargin + paneLayoutControl.BottomMargin;

            // Example: margins of 4 and 4 with children of heights 20 and 30 give a client height
            // of 58.
            foreach (Control child in Control.Controls)
            {
                if (paneLayoutControl == null || !paneLayoutControl.IsInternalControl(child))
                    clientHeight += child.Height;
            }

            // Resize the pane to fit its current contents
            this.Control.SizeChanged -= Control_SizeChanged;
            // The SizeChanged handler is detached around this assignment because it calls Update,
            // which would otherwise re-enter itself on every height change.
            Control.Height = clientHeight;
            this.Control.SizeChanged += Control_SizeChanged;
        }

        #endregion
    }
}
