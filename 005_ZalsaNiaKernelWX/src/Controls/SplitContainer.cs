/*
 * Adapts the Windows Forms split container to the kernel's dialog controls: both panels are
 * painted with the dialog background colour, many inherited properties are hidden from the
 * designer or marked not localizable, and visibility is driven by IsShown instead of Visible.
 * IsShown writes through to base.Visible and raises IsShownChanged, except at design time, where
 * only the value is recorded. The split layout round-trips through GetPresetValue and
 * SetPresetValue as a "Panel1Collapsed;SplitterDistance;Panel2Collapsed" string. ScaleControl
 * rescales the splitter position so the split stays proportional when the control is scaled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Sealed container that takes part in the preset mechanism as a presettable container, with
    /// AreChildrenAlsoPreset returning true.
    /// </summary>
    public sealed class SplitContainer : System.Windows.Forms.SplitContainer, IControl, IPresettableControl, IPresettableContainerControl
    {
        /// <summary>
        /// Backing field for IsShown; it starts false, so the constructor's assignment of true
        /// counts as a change and makes the control visible.
        /// </summary>
        private bool isShown;

        public SplitContainer()
        {
            // Sets automatic scaling to None through base, because the AutoScaleMode setter
            // declared below discards every value.
            base.AutoScaleMode = AutoScaleMode.None;
            BackColor = Colors.DialogBackColor;
            Panel1.BackColor = Colors.DialogBackColor;
            Panel2.BackColor = Colors.DialogBackColor;

            // Each panel clears its whole paint area to the dialog colour, so the panels do not
            // rely on the BackColor values assigned just above.
            Panel1.Paint += (object s, System.Windows.Forms.PaintEventArgs e) =>
                            {
                                e.Graphics.Clear(Colors.DialogBackColor);
                            };
            Panel2.Paint += (object s, System.Windows.Forms.PaintEventArgs e) =>
                            {
                                e.Graphics.Clear(Colors.DialogBackColor);
                            };

            // By default, is shown.
            IsShown = true;
        }

        /// <summary>
        /// The getter returns the base value, which the constructor sets to None, and the setter
        /// ignores input, so designer or caller assignments have no effect.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AutoScaleMode AutoScaleMode
        {
            get
            {
                return base.AutoScaleMode;
            }

            set
            {
                // Ignore this property
            }
        }

        /// <summary>
        /// Re-declared only to add Localizable(false), so the designer does not store this value
        /// among localized resources; the same applies to Margin, Padding, Anchor, Dock and
        /// Enabled.
        /// </summary>
        [Localizable(false)]
        public new int TabIndex
        {
            get
            {
                return base.TabIndex;
            }

            set
            {
                base.TabIndex = value;
            }
        }

        [Localizable(false)]
        public new Padding Margin
        {
            get
            {
                return base.Margin;
            }

            set
            {
                base.Margin = value;
            }
        }

        [Localizable(false)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }

            set
            {
                base.Padding = value;
            }
        }

        [Localizable(false)]
        public new AnchorStyles Anchor
        {
            get
            {
                return base.Anchor;
            }

            set
            {
                base.Anchor = value;
            }
        }

        [Localizable(false)]
        public new DockStyle Dock
        {
            get
            {
                return base.Dock;
            }

            set
            {
                base.Dock = value;
            }
        }

        [Localizable(false)]
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                base.Enabled = value;
            }
        }

        /// <summary>
        /// Always false, so keyboard mnemonic underlines are never shown for this container,
        /// whatever the system setting.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override sealed bool ShowKeyboardCues
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Obsolete with error set to true, so any compiled use of Visible on this type fails and
        /// callers must use IsShown; IsShown still writes base.Visible internally.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Visible property cannot be used, use IsShown.", true)]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// This redeclared event hides the inherited one; subscribers that go through the base
        /// Control type attach to the inherited event instead.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
        public new event EventHandler VisibleChanged;

        /// <summary>
        /// Throws when a handler has been attached to the redeclared event; otherwise the base
        /// method runs and notifies handlers of the inherited event.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.VisibleChanged != null)
            {
                throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
            }

            base.OnVisibleChanged(e);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleDescription
        {
            get
            {
                return base.AccessibleDescription;
            }

            set
            {
                base.AccessibleDescription = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleName
        {
            get
            {
                return base.AccessibleName;
            }

            set
            {
                base.AccessibleName = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AccessibleRole AccessibleRole
        {
            get
            {
                return base.AccessibleRole;
            }

            set
            {
                base.AccessibleRole = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }

            set
            {
                base.AutoSize = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }

            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }

            set
            {
                base.CausesValidation = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }

            set
            {
                base.ContextMenuStrip = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }

            set
            {
                base.Cursor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }

            set
            {
                base.ForeColor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImeMode ImeMode
        {
            get
            {
                return base.ImeMode;
            }

            set
            {
                base.ImeMode = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }

            set
            {
                base.RightToLeft = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object Tag
        {
            get
            {
                return base.Tag;
            }

            set
            {
                base.Tag = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }

            set
            {
                base.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// After the base scaling, the splitter distance is multiplied by the factor along the
        /// split axis: the width factor for a vertical splitter, the height factor otherwise. For
        /// example, a distance of 133 with a factor of 1.5 gives 199.5, which the int cast
        /// truncates to 199.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // Update splitter distance
            SplitterDistance = (int)(SplitterDistance * ((this.Orientation == Orientation.Vertical) ? factor.Width : factor.Height));
        }

        /// <summary>
        /// On explicit disposal, the context menu is disposed and its reference cleared before the
        /// base disposal. When garbage collection checking is on, the object is also registered
        /// with SX.GC.CheckIfObjectIsCollected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ContextMenuStrip != null)
                {
                    ContextMenuStrip.Dispose();
                    ContextMenuStrip = null;
                }

                if (SX.GC.IsCheckingOn)
                {
                    SX.GC.CheckIfObjectIsCollected(this);
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises IsShownChanged only when it has subscribers; the IsShown setter calls it only
        /// after base.Visible has been updated.
        /// </summary>
        private void OnIsShownChanged(EventArgs e)
        {
            if (this.IsShownChanged != null)
            {
                this.IsShownChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the Validating event.
        /// </summary>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        protected override void OnValidating(CancelEventArgs e)
        {
            // The base call raises Validating first, so e.Cancel reflects the handlers' decision;
            // a cancelled validation is then written to the trace log.
            base.OnValidating(e);
            if (e.Cancel)
            {
                Trace.WriteTimeAndLine("ApplicationWindow Closure: SplitContainer.OnValidating cancels closure");
            }
        }

        /// <summary>
        /// Occurs when the IsShown property value changed.
        /// </summary>
        [Category("ZalsaNia"),
        Description("This event is raised when the IsShown property has changed.")]
        public event EventHandler IsShownChanged;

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
                // Acts only on a real change, so assigning the current value neither touches
                // base.Visible nor raises the event.
                if (this.isShown != value)
                {
                    this.isShown = value;

                    // At design time the new value is kept in the field but the control is not
                    // hidden and no event is raised, so the designer still displays the control.
                    if (this.IsDesigned)
                    {
                        return;
                    }

                    base.Visible = value;
                    this.OnIsShownChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Looks up the parent dialog on every read; nothing is cached, so the result follows the
        /// current parent chain.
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
        /// True in the component's own design mode; otherwise the answer comes from
        /// Tools.IsDesigned.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDesigned
        {
            get
            {
                if (this.DesignMode)
                {
                    return true;
                }
                else
                {
                    return Tools.IsDesigned(this);
                }
            }
        }

        /// <summary>
        /// Stored reference only; nothing in this class reads it.
        /// </summary>
        private PaneTitle paneTitle;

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
        /// Defaults to true, but the PresetsValue getter also requires a non-empty Name.
        /// </summary>
        private bool presetsValue = true;

        [Category("ZalsaNia")]
        [Description("Tells or sets whether the value is automatically preset with the last edited value.")]
        [DefaultValue(true)]
        public bool PresetsValue
        {
            // Returns false for an unnamed control whatever was assigned, so presetting needs both
            // the flag and a Name.
            get
            {
                return !string.IsNullOrEmpty(this.Name) && this.presetsValue;
            }

            set
            {
                this.presetsValue = value;
            }
        }

        /// <summary>
        /// Always string, matching the value built by GetPresetValue.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type PresetValueType
        {
            get
            { return typeof(string); }
        }

        /// <summary>
        /// Joins the three layout values with ';'. For example, an uncollapsed split at 250 gives
        /// "False;250;False", because bool appends as "True" or "False".
        /// </summary>
        public object GetPresetValue()
        {
            StringBuilder lBuilder = new StringBuilder();

            lBuilder
                .Append(Panel1Collapsed)
                .Append(";")
                .Append(SplitterDistance)
                .Append(";")
                .Append(Panel2Collapsed);

            return lBuilder.ToString();
        }

        /// <summary>
        /// The input must be a string: another type throws InvalidCastException, and null passes
        /// the cast but fails on Split. Split always returns at least one element, so the first
        /// field is always read. A field that Convert cannot parse throws FormatException. The
        /// method returns true in every case that does not throw.
        /// </summary>
        public bool SetPresetValue(object inValue)
        {
            string[] lValues = ((string)inValue).Split(';');

            if (lValues.Length > 0)
            {
                // Panel 1's collapsed state is applied before the distance and panel 2's after it,
                // matching the field order in the string.
                Panel1Collapsed = Convert.ToBoolean(lValues[0]);
            }

            int lSplitterDistance;

            if (lValues.Length > 1)
            {
                // A stored distance of 0 or less keeps the current SplitterDistance.
                lSplitterDistance = Convert.ToInt32(lValues[1]) > 0 ? Convert.ToInt32(lValues[1]) : SplitterDistance;
            }
            else
            {
                // With only one field, the distance defaults to the midpoint between the minimum
                // sizes, computed from Width in both orientations. For example, a Width of 400
                // with both minimum sizes at 25 gives (400 - 25 + 25) / 2 = 200.
                lSplitterDistance = (Width - Panel2MinSize + Panel1MinSize) / 2;
            }

            // If the splitter distance is out of the panels bounds, then don't update.
            if (Orientation == Orientation.Vertical)
            {
                // For a vertical splitter the distance must lie between Panel1MinSize and Width
                // minus Panel2MinSize; otherwise the current distance stays. For example, a Width
                // of 400 with minimum sizes of 25 accepts 25 to 375, so 380 is ignored.
                if (lSplitterDistance >= Panel1MinSize && lSplitterDistance <= Width - Panel2MinSize)
                {
                    SplitterDistance = lSplitterDistance;
                }
            }
            else
            {
                // A horizontal splitter is checked against Height in the same way.
                if (lSplitterDistance >= Panel1MinSize && lSplitterDistance <= Height - Panel2MinSize)
                {
                    SplitterDistance = lSplitterDistance;
                }
            }

            if (lValues.Length > 2)
            {
                Panel2Collapsed = Convert.ToBoolean(lValues[2]);
            }

            return true;
        }

        /// <summary>
        /// Tells the preset mechanism to preset the controls inside the panels as well.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AreChildrenAlsoPreset
        {
            get
            {
                return true;
            }
        }
    }
}
