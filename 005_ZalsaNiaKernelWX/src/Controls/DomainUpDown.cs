using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a Windows spinner (also known as an up-down control) control that displays string values.
    /// </summary>
    internal sealed class DomainUpDown : System.Windows.Forms.DomainUpDown, IControl
    {
        private bool isShown = true;
        private PaneTitle paneTitle;

        public DomainUpDown()
        {
        }

        /// <summary>
        /// This event is raised when the IsShown property has changed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("This event is raised when the IsShown property has changed.")]
        public event EventHandler IsShownChanged;

        /// <summary>
        /// Raises the IsShownChanged event.
        /// </summary>
        private void OnIsShownChanged(EventArgs e)
        {
            // With no subscribers the event is simply not raised.
            if (this.IsShownChanged is { })
            {
                this.IsShownChanged(this, e);
            }
        }

        /// <summary>
        /// Tells or sets whether the control is displayed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the control is displayed.")]
        [DefaultValue(true)]
        public bool IsShown
        {
            get
            {
                return this.isShown;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (this.isShown == value)
                {
                    return;
                }

                // The new value is stored before the designer check, so a designed control keeps
                // the setting without being hidden.
                this.isShown = value;

                // In a designer the control stays visible and no IsShownChanged is raised.
                if (this.IsDesigned)
                {
                    return;
                }

                // Visible is updated before the event, so handlers already see the new visibility.
                this.Visible = value;
                this.OnIsShownChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the first containing <see cref="Dialog"/> instance in the control hierarchy
        /// or null if none, taking into account designed dialogs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dialog Dialog
        {
            get
            {
                return Dialogs.Tools.SearchParentDialog(this);
            }
        }

        /// <summary>
        /// Gets whether this control is instanciated inside a designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDesigned
        {
            get
            {
                // DesignMode covers a directly sited control; otherwise Tools.IsDesigned decides.
                if (this.DesignMode)
                    return true;
                else
                {
                    return Tools.IsDesigned(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="PaneTitle"/> to use on the control, if set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaneTitle PaneTitle
        {
            get
            {
                return this.paneTitle;
            }
            set
            {
                this.paneTitle = value;
            }
        }

        /// <summary>
        /// Handles control enabled.
        /// </summary>
        bool IControl.Enabled
        {
            // This explicit implementation maps IControl.Enabled onto the control's own Enabled.
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }
    }
}
