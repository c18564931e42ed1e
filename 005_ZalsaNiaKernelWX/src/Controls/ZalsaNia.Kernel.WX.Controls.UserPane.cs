/*
 * A WinForms user control stacks its child controls top to bottom and groups them under PaneTitle
 * headers. The public UpdatePaneLayout blocks re-entry through IsUpdatingLayout, suspends layout
 * and applies any pending z-order change. It then hands off to the internal overload, which walks
 * Controls in collection order and advances a running top position. Titles use the title margins,
 * controls after an expanded title are indented, and controls after a collapsed title are moved
 * above the visible area. Nested pane layouts are laid out recursively at the computed width.
 * DrawPaneTitleBackgrounds paints the title underlines and the frame around expanded groups, and
 * InvalidateLayout sends relayout requests up to the topmost layout control.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Designers;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.EnhancedContainers;

namespace ZalsaNia.Kernel.WX.Controls
{
    [ToolboxItem(false),
     Designer(typeof(PaneDesigner), typeof(IRootDesigner))]
    public partial class UserPane : UserControl, IPaneLayoutControl, ILayoutControl, IControl
    {
        #region Constructor / Membres / Propriétés

        public UserPane()
        { }

        private const int topMargin = 0;
        private const int bottomMargin = 0;
        private const int leftMargin = 0;
        private const int rightMargin = 0;
        private const int paneTitleLeftMargin = 0;
        private const int paneTitleRightMargin = 0;

        /// <summary>
        /// Short spacing is zero unless the Windows scale factor is above 1, in which case it is
        /// the scaled value of 2.
        /// </summary>
        private readonly int shortVerticalSpacing = (DpiHelper.WindowsScaleFactor > 1) ? DpiHelper.MultiplyByScaleFactor(2) : 0;
        private readonly int verticalSpacing = DpiHelper.MultiplyByScaleFactor(4); // inter-control spacing
        private readonly int indentWidth = DpiHelper.MultiplyByScaleFactor(6);//left indent width

        // Permet de conserver l'ordre des contrôles lors des modifications de l'ordre par changeControlZOrder()
        private Control controlToReorder = null;
        /// <summary>
        /// -1 means no reorder is pending; UpdateControlsOrder checks both this and
        /// controlToReorder before applying anything.
        /// </summary>
        private int controlToReorderZOrder = -1;

        /// <summary>
        /// Hides the base Controls with the PaneControlCollection created by
        /// CreateControlsInstance, so the cast succeeds for every UserPane.
        /// </summary>
        internal new PaneControlCollection Controls => base.Controls as PaneControlCollection;

        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new PaneControlCollection(this);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // The base call comes first so ControlAdded subscribers run before the
            // internal-control check returns early.
            base.OnControlAdded(e);

            if (IsInternalControl(e.Control))
            {
                return;
            }

            // Bottom docking is only the initial placement; UpdatePaneLayout sets Dock to None
            // before it positions each control itself.
            e.Control.Dock = DockStyle.Bottom; // #23383

            // 26/02/2009 fix #10579
            if (IsDesigned)
            {
                // In design mode the pane grows to the sum of all child heights, which is the
                // space bottom-docked children need when stacked without gaps.
                int height = 0;
                foreach (Control ti in Controls)
                {
                    height += ti.Height;
                }
                Height = height;
            }
        }
        #endregion

        #region Layout

        /// <summary>
        /// Returns the new pane height from the internal overload, or -1 when in design mode or
        /// already inside a layout pass. IsUpdatingLayout is set for the whole pass, so
        /// InvalidateLayout calls raised by the repositioning return early instead of recursing.
        /// </summary>
        public static int UpdatePaneLayout(IPaneLayoutControl inPaneLayoutControl)
        {
            int newSize = -1;

            if (inPaneLayoutControl.IsDesigned || inPaneLayoutControl.IsUpdatingLayout)
            {
                return newSize;
            }

            Control paneLayoutControl = inPaneLayoutControl as Control;

            if (paneLayoutControl == null)
            {
                throw new ArgumentException("inPaneLayoutControl must be a Control.");
            }

            inPaneLayoutControl.IsUpdatingLayout = true;

            paneLayoutControl.SuspendLayout();

            // The pending z-order change is applied before positioning because the walk places
            // controls in collection order.
            inPaneLayoutControl.UpdateControlsOrder();

            newSize = UpdatePaneLayout(inPaneLayoutControl, paneLayoutControl.Width);

            paneLayoutControl.ResumeLayout(false);

            inPaneLayoutControl.IsUpdatingLayout = false;

            return newSize;
        }

        /// <summary>
        /// Places each managed child by advancing newTop in collection order and returns the height
        /// set on the pane, or -1 when none is set. Nested calls for child panes go straight here
        /// with the width chosen for them, which skips their re-entry guard and pending reorder.
        /// </summary>
        internal static int UpdatePaneLayout(IPaneLayoutControl inPaneLayoutControl, int inPaneLayoutControlWidth)
        {
            ScrollableControl scrollableControl = inPaneLayoutControl as ScrollableControl;
            Control paneLayoutControl = inPaneLayoutControl as Control;
            Control control;
            IControl titledControl;
            PaneTitle paneTitle;
            PaneTitle previousPaneTitle = null;

            int newLeft;
            int newWidth;
            int newTop;

            int tabIndex;

            Control previousControl;

            // Désactivation de AutoScroll pour bien pouvoir tout balayer
            bool autoScrollSetting = false;
            // AutoScroll is turned off so moving controls outside the visible area does not make
            // the container scroll during the pass; it is restored at the end.
            if (scrollableControl != null)
            {
                autoScrollSetting = scrollableControl.AutoScroll;
                scrollableControl.AutoScroll = false;
            }

            newTop = inPaneLayoutControl.TopMargin;

            if (scrollableControl != null)
            {
                // AutoScrollPosition.Y is zero or negative, so when scrolled down by 40 pixels the
                // first control starts at TopMargin - 40. This keeps positions in the scrolled
                // client coordinates.
                newTop += scrollableControl.AutoScrollPosition.Y;
            }

            tabIndex = 0;

            previousControl = null;

            // Set after a Label, CheckBox or RadioButton. Those advance newTop by only
            // ShortVerticalSpacing, so a PaneTitle that follows adds back the difference.
            bool control_is_not_pane_title = false; // to be compared with last control added, default is false. (we want the paneTitle to manage this case)
            for (int index = 0; index < paneLayoutControl.Controls.Count; index++)
            {
                control = paneLayoutControl.Controls[index];

                if (inPaneLayoutControl.IsInternalControl(control))
                {
                    continue;
                }

                // Copié dans AlwaysExpandedPane
                // On suppose pour le moment que tous les contrôles gérés par une pane sont des enfants directs.
                int currentHeight = control.Height;
                // Dock and AutoSize are reset so SetBounds below fully controls placement, and the
                // height read beforehand is restored in case those changes altered it.
                control.Dock = DockStyle.None;
                control.AutoSize = false;
                control.Height = currentHeight;

                titledControl = control as IControl;
                paneTitle = control as PaneTitle;
                if (titledControl != null)
                {
                    // A hidden control takes no space and leaves newTop and previousControl
                    // unchanged. A hidden PaneTitle also does not replace previousPaneTitle, so
                    // the controls after it take the title before it.
                    if (!inPaneLayoutControl.IsDesigned && !titledControl.IsShown)
                    {
                        if (paneTitle == null)
                        {
                            // All control display is disabled when paneTitle is not Expanded
                            UpdatePaneTitleProperty(titledControl, previousPaneTitle);
                        }
                        // Do not continue the loop here, because dependent child control have to
                        // be updated (ex: a TextBox or ButtonColorComboBox after a CheckBox)
                    }
                    else
                    {
                        if (paneTitle != null)
                        {
                            // Only the children of a title take part in the tab sequence that the
                            // tabIndex counter builds.
                            paneTitle.TabStop = false;

                            previousPaneTitle = paneTitle;

                            newLeft = inPaneLayoutControl.PaneTitleLeftMargin;
                            newWidth = inPaneLayoutControlWidth - inPaneLayoutControl.PaneTitleLeftMargin - inPaneLayoutControl.PaneTitleRightMargin;
                            if (control_is_not_pane_title)
                            {
                                // After a label-like control the gap grows by VerticalSpacing -
                                // ShortVerticalSpacing. For example, with spacings 4 and 2, the
                                // label's 2 plus this 2 plus the 4 below leaves 8 pixels above the
                                // title.
                                newTop += inPaneLayoutControl.VerticalSpacing - inPaneLayoutControl.ShortVerticalSpacing; // fix 23911
                            }

                            // The first control in the collection gets no gap above it when it is
                            // a title. Titles without an image get 2 extra pixels.
                            if (paneTitle != paneLayoutControl.Controls[0])
                            {
                                // Empty titles draw a 1 pixel border
                                if (paneTitle.Image != null)
                                {
                                    newTop += inPaneLayoutControl.VerticalSpacing;
                                }
                                else
                                {
                                    newTop += inPaneLayoutControl.VerticalSpacing + 2;
                                }
                            }
                        }
                        else
                        {
                            if (previousPaneTitle != null)
                            {
                                // Collapsed group: every control up to the next PaneTitle is
                                // parked above the top edge, with Top = -Height - 50, and removed
                                // from tabbing. The loop index is stepped back once so the outer
                                // loop's increment lands on that next title.
                                if (!previousPaneTitle.IsExpanded && !inPaneLayoutControl.IsDesigned)
                                {
                                    //we skip child of paneTitle
                                    Control child = control;
                                    do
                                    {
                                        IControl childAsControl = child as IControl;
                                        // The group's title is still assigned to controls hidden
                                        // by a collapsed title, so they stay linked to it.
                                        UpdatePaneTitleProperty(childAsControl, previousPaneTitle);
                                        child.Dock = DockStyle.None;
                                        child.Top = -child.Height - 50;
                                        child.TabStop = false;

                                        index++;
                                        if (index == paneLayoutControl.Controls.Count) break; //end of loop

                                        child = paneLayoutControl.Controls[index];
                                    } while (!(child is PaneTitle));
                                    index--;
                                    continue;
                                }
                                UpdatePaneTitleProperty(titledControl, previousPaneTitle);
                                // Children of an expanded title are indented on both sides. For
                                // example, with width 300, title margins 0 and IndentWidth 6, they
                                // get left 6 and width 288.
                                newLeft = inPaneLayoutControl.PaneTitleLeftMargin + inPaneLayoutControl.IndentWidth;
                                newWidth = inPaneLayoutControlWidth - inPaneLayoutControl.PaneTitleLeftMargin
                                                                    - inPaneLayoutControl.PaneTitleRightMargin
                                                                    - 2 * inPaneLayoutControl.IndentWidth;

                                control.TabStop = true;
                                // We set the tabIndex only if it corresponds to a child of a pane
                                // title. The other case occurs when the dependant child is not defined,
                                // we need to keep it to the previous tab index.
                                control.TabIndex = tabIndex++;
                            }
                            else
                            {
                                // Controls that come before any title use the plain pane margins.
                                // Only the control at collection index 0 gets VerticalSpacing
                                // above it.
                                newLeft = inPaneLayoutControl.LeftMargin;
                                newWidth = inPaneLayoutControlWidth - inPaneLayoutControl.LeftMargin - inPaneLayoutControl.RightMargin;
                                if (index == 0)
                                {
                                    newTop += inPaneLayoutControl.VerticalSpacing; //For the first child.
                                }
                            }



                            // When the dialog shows error icons, an enabled control with a current
                            // error is narrowed by the icon width to leave room for the icon.
                            if (inPaneLayoutControl.Dialog != null &&
                              inPaneLayoutControl.Dialog.ErrorControlsRegistered && control.Enabled)
                            {
                                // 07/09/2010 fix #16344
                                // We have to take into account the margin taken by the CurrentErrorControl.
                                ICurrentErrorControl currentErrorControl =
                                    control as ICurrentErrorControl;

                                if (currentErrorControl != null && currentErrorControl.CurrentError != null)
                                {
                                    newWidth -= EnhancedContainers.CurrentErrorControlManager.ErrorIconWidth;
                                }
                            }


                            IPaneLayoutControl paneLayoutControlChild = control as IPaneLayoutControl;
                            // A child pane that manages its own layout is laid out recursively at
                            // the width it will receive, so its height is known before SetBounds
                            // and newTop uses the updated height.
                            if (paneLayoutControlChild != null && paneLayoutControlChild.ManagesLayout)
                            {
                                // PaneLayoutControl.
                                control.SuspendLayout();

                                UpdatePaneLayout(paneLayoutControlChild, newWidth);
                            }
                            else
                            {
                                // Other containers recompute their content for the new width
                                // through UpdateLayout before being placed.
                                IContainerLayoutControl containerLayoutControl = control as IContainerLayoutControl;
                                if (containerLayoutControl != null)
                                {
                                    control.SuspendLayout();
                                    containerLayoutControl.UpdateLayout(newWidth);
                                }

                            }
                        }

                        // The control keeps its current height; only the position and width come
                        // from this pass. The Top, Left and Right anchor then lets the width
                        // follow later resizes of the pane.
                        control.SetBounds(newLeft, newTop, newWidth, control.Height);
                        control.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                        // Matches the SuspendLayout calls made above for nested layout controls.
                        // The false argument skips an immediate layout, because positions were
                        // just set.
                        control.ResumeLayout(false);

                        if (control is Label || control is CheckBox || control is RadioButton)
                        {
                            // Label-like controls get the short spacing. A PaneTitle advances by
                            // VerticalSpacing - 3, and any other control advances by the full
                            // VerticalSpacing.
                            newTop += control.Height + inPaneLayoutControl.ShortVerticalSpacing;
                            control_is_not_pane_title = true; //flag that control is not PaneTitle
                        }
                        else if (control is PaneTitle)
                        {
                            // Minimiser le nombre de pixels supprimés, ne présenter que la première ligne de la grille.
                            newTop += control.Height + inPaneLayoutControl.VerticalSpacing - 3;
                            control_is_not_pane_title = false; //flag that control is PaneTitle
                        }
                        else
                        {
                            newTop += control.Height + inPaneLayoutControl.VerticalSpacing;
                            control_is_not_pane_title = false; //flag that control in none of two cases above 
                        }
                        previousControl = control;
                    }
                }
            }



            //Define containerFlowPanel Height & Minimum Height.
            int maximumHeight = -1;
            // The pane height is only fitted to its content inside an enhanced container, either
            // as one or nested in one. Elsewhere the method returns -1 and leaves the height
            // alone.
            if (EnhancedContainers.EnhancedContainer.SearchParentEnhancedContainer(paneLayoutControl) != null ||
              paneLayoutControl is EnhancedContainers.EnhancedContainer)
            {
                // fix #7840
                if (previousControl != null)
                {
                    // The height is the bottom of the last placed control plus BottomMargin, and
                    // it is set as both the minimum and the current height. Both are compared
                    // first so unchanged values are not written.
                    maximumHeight = previousControl.Bottom + inPaneLayoutControl.BottomMargin;
                    if (paneLayoutControl.MinimumSize.Height != maximumHeight)
                    {
                        paneLayoutControl.MinimumSize
                          = new Size(paneLayoutControl.MinimumSize.Width, maximumHeight);
                    }
                    if (paneLayoutControl.Height != maximumHeight)
                    {
                        paneLayoutControl.Height = maximumHeight;
                    }
                }
            }
            if (scrollableControl != null)
            {
                scrollableControl.AutoScroll = autoScrollSetting;
            }

            return maximumHeight;
        }

        //Update paneTitle property of paneTitle child recursively (stop to grand-child controls of paneTitle)
        private static void UpdatePaneTitleProperty(IControl inControl, PaneTitle inPaneTitle)
        {
            if (inPaneTitle == null)
            {
                return;
            }
            inControl.PaneTitle = inPaneTitle;
            foreach (Control child in ((Control)inControl).Controls)
            {
                IControl childAsControl = child as IControl;
                if (childAsControl != null)
                {
                    UpdatePaneTitleProperty(childAsControl, inPaneTitle);
                }
            }
        }

        // drawing of the Pane Title
        internal static void DrawPaneTitleBackgrounds(IPaneLayoutControl inControl, Graphics inGraphics)
        {
            foreach (Control control in ((Control)inControl).Controls)
            {
                PaneTitle paneTitle = control as PaneTitle;

                if (paneTitle != null && paneTitle.IsShown)
                {
                    inGraphics.DrawLine(Renderer.TitleBorderPen,
                      paneTitle.Left, paneTitle.Bottom,
                      paneTitle.Right, paneTitle.Bottom);

                    // Draw title background
                    if (paneTitle.IsExpanded)
                    {
                        Rectangle childrenRectangle
                          = ((PaneTitle)control).GetChildrenRectangle();
                        // The rectangle shrinks by one pixel so its right and bottom lines fall
                        // inside the area. A group that ends up with zero width or height is not
                        // drawn.
                        childrenRectangle.Width -= 1;
                        childrenRectangle.Height -= 1;

                        if (childrenRectangle.Width != 0 && childrenRectangle.Height != 0)
                        {
                            Rectangle rect = childrenRectangle;
                            // The fill is inset one more pixel so it does not cover the left
                            // border. No top line is drawn, because the title's bottom line
                            // already closes the frame.
                            rect.X += 1;
                            rect.Y += 1;
                            rect.Width -= 1;
                            rect.Height -= 1;
                            inGraphics.FillRectangle(Renderer.DialogBackBrush, rect);

                            //Gray border around the area which display children.
                            inGraphics.DrawLine(Renderer.TitleBorderPen,
                                                  childrenRectangle.Left, childrenRectangle.Top,
                                                  childrenRectangle.Left, childrenRectangle.Bottom);

                            inGraphics.DrawLine(Renderer.TitleBorderPen,
                                            childrenRectangle.Right, childrenRectangle.Top,
                                            childrenRectangle.Right, childrenRectangle.Bottom);

                            inGraphics.DrawLine(Renderer.TitleBorderPen,
                                            childrenRectangle.Left, childrenRectangle.Bottom,
                                            childrenRectangle.Right, childrenRectangle.Bottom);
                        }
                    }
                }
            }
        }

        #endregion

        #region  IPaneLayoutControl Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ManagesLayout
        {
            // True makes an enclosing pane lay this pane out recursively instead of treating it as
            // an ordinary control.
            get { return true; }
        }

        #endregion

        #region IPaneLayoutControl Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int TopMargin
        {
            // All four pane margins are zero here. Overrides can change them, and the layout pass
            // reads them through this interface.
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int BottomMargin
        {
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int LeftMargin
        {
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int RightMargin
        {
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaneTitleLeftMargin
        {
            // Title margins cannot be overridden and are always zero.
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaneTitleRightMargin
        {
            get { return 0; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int IndentWidth
        { get { return indentWidth; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VerticalSpacing
        { get { return verticalSpacing; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ShortVerticalSpacing
        { get { return shortVerticalSpacing; } }
        #endregion

        #region Utilities (AdjustingLayout)

        /// <summary>
        /// Only one reorder is held at a time, so a second call before the next layout replaces the
        /// first. The change is applied by UpdateControlsOrder during the next public
        /// UpdatePaneLayout.
        /// </summary>
        public void ChangeControlZOrder(Control inControl, int inNewZOrder)
        {
            controlToReorder = inControl;
            controlToReorderZOrder = inNewZOrder;
        }
        public void UpdateControlsOrder()
        {
            // The pending change is dropped silently if the control has since been removed.
            // Otherwise it is applied once and then cleared.
            if (controlToReorder == null || controlToReorderZOrder == -1 || !Controls.Contains(controlToReorder))
            {
                return;
            }
            Controls.SetChildIndex(controlToReorder, controlToReorderZOrder);
            controlToReorder = null;
            controlToReorderZOrder = -1;
        }
        /// <summary>
        /// Returning true excludes a control from the bottom docking on add and from all
        /// positioning during layout.
        /// </summary>
        public virtual bool IsInternalControl(Control inControl)
        {
            return false;
        }

        private bool isUpdatingLayout = false;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdatingLayout
        {
            get
            {
                return isUpdatingLayout;
            }
            set
            {
                isUpdatingLayout = value;
            }
        }

        /// <summary>
        /// Does nothing until the enhanced container exists and is loaded, or while a layout pass
        /// runs. Otherwise the request goes to the topmost layout control so the whole nested tree
        /// is laid out once from the top. It throws if no layout control is found.
        /// </summary>
        public virtual void InvalidateLayout()
        {
            if (EnhancedContainer == null || !EnhancedContainer.IsLoaded || IsUpdatingLayout)
            {
                return;
            }

            ILayoutControl layoutControl = Tools.SearchTopMostLayoutControl(this);
            if (layoutControl == this)
            {
                UpdateLayout();
                Invalidate();
            }
            else if (layoutControl != null)
            {
                layoutControl.InvalidateLayout();
            }
            else
            {
                throw new Exception("Unable to update the layout.");
            }
        }

        /// <summary>
        /// Requires an enclosing enhanced container. The static UpdatePaneLayout does the actual
        /// work.
        /// </summary>
        protected virtual void UpdateLayout()
        {
            if (EnhancedContainer == null)
            {
                return;
            }
            UserPane.UpdatePaneLayout(this);
        }
        #endregion
    }
}
