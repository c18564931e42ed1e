/*
 * Tracks controls that report a current error and marks each invalid one by narrowing it by one
 * icon width and painting a required-value or error icon in the freed strip on its parent.
 * RegisterControls walks an enhanced container's control tree, collects the editing controls and
 * hooks their error, enabled and visibility events. Any of those events reaches Control_Changed,
 * which climbs to the topmost container and reruns UpdateControls over the whole container tree.
 * UpdateControl moves controls between per-container required and error sets, and hooks the
 * parent's Paint, MouseMove and SizeChanged so icons are repainted and hovering one shows the
 * error text in a tooltip. All state lives in static dictionaries, so a container must be
 * registered before it is updated, and UnregisterControls undoes both the event hooks and the
 * width changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using DataGridView = System.Windows.Forms.DataGridView;
using Environment = System.Environment;
using Math = System.Math;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// This static class is create for optimization purpose.
	/// Instead of updating the error state at each IndexChanged event of the control
	/// (which can be updated several times with some calculation check in a FeatureValuePanel)
	/// it only updates the error state when the editing panel is deactivated.
	/// </summary>
	public static class CurrentErrorControlManager
	{
		/// <summary>
		/// Runs once before first use. It sizes the icon from the tree node image size, creates
		/// every shared table, picks the localized required message when a resource manager exists,
		/// and hooks Application.Idle for deferred icon redraws.
		/// </summary>
		static CurrentErrorControlManager()
		{
            // The same width is both the icon's square size and the amount a control is narrowed
            // and widened again, so the two stay in step only while this value is unchanged.
            ErrorIconWidth =
                ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize.Width;

            enhancedContainerControls =
                new Dictionary<IEnhancedContainer, Set<ICurrentErrorControl>>();
            paneTitlesStates = new Dictionary<PaneTitle, ErrorState>();
            paneTitlesControls =
                new Dictionary<PaneTitle, Set<ICurrentErrorControl>>();
            enhancedContainerRequiredControls =
                new Dictionary<IEnhancedContainer, Set<Control>>();
            enhancedContainerErrorControls =
                new Dictionary<IEnhancedContainer, Set<Control>>();
            iconsToRedraw = new Dictionary<Control, bool>();
            iconsDrawnOnce = new Set<Control>();

            // CurrentError values are compared with this string by equality to tell a missing
            // value from any other error, so controls must report exactly this text, localized
            // when a resource manager is present.
            if (Resources.Manager != null)
            {
                requiredValueMessage = Resources.Manager.GetString(
                    "This field requires a value.");
            }
            else
            {
                requiredValueMessage = "This field requires a value.";
            }

            // Subscribed once for the life of the application; the handler returns at once while
            // nothing is queued.
            System.Windows.Forms.Application.Idle += Application_Idle;
		}
        /// <summary>
        /// Public and writable; a change while controls are narrowed would make UnregisterControls
        /// and UpdateControl give back a different amount than was taken.
        /// </summary>
        public static int ErrorIconWidth;

        /// <summary>
        /// The exact text that marks a control as only missing a value; any other non-null
        /// CurrentError counts as a real error.
        /// </summary>
        public static string RequiredValueMessage
        {
            get { return requiredValueMessage; }
        }

        #region Icons

        /// <summary>
        /// Loads Error.ico at the requested size from the resources beside the Resources type;
        /// DrawErrorIcon calls this on every draw.
        /// </summary>
        internal static System.Drawing.Icon GetErrorProviderIcon(Size inSize)
        {
            return ResourceDictionary.GetIconWithExtension(typeof(Resources),
                "Error.ico", inSize);
        }
        /// <summary>
        /// Loads RequiredControl.ico at the requested size from the resources beside this class.
        /// </summary>
        internal static System.Drawing.Icon GetRequiredControlIcon(Size inSize)
        {
            return ResourceDictionary.GetIconWithExtension(
                typeof(CurrentErrorControlManager), "RequiredControl.ico", inSize);
        }

        #endregion
        #region Controls registering

        /// <summary>
        /// Gets or creates the watched-control set of this container, then walks its control tree
        /// with a fresh parents set so each intermediate parent is hooked once per walk.
        /// </summary>
        internal static void RegisterControls(IEnhancedContainer inEnhancedContainer)
        {
            Set<ICurrentErrorControl> requirableControls;
            if (!enhancedContainerControls.TryGetValue(inEnhancedContainer,
                out requirableControls))
            {
                requirableControls = new Set<ICurrentErrorControl>();
                enhancedContainerControls.Add(inEnhancedContainer,
                    requirableControls);
            }
            // Nested containers reached during the walk call RegisterControls themselves and so
            // start their own parents set.
            Set<Control> registeredParents = new Set<Control>();
            RegisterControl(inEnhancedContainer as Control, inEnhancedContainer,
                requirableControls, registeredParents);
        }

        /// <summary>
        /// Depth-first walk. A nested container that manages errors is linked as a child and
        /// registered into its own set. If the control is also a managed editing control the walk
        /// stops there; otherwise it continues into its children with the outer container.
        /// </summary>
        private static void RegisterControl(Control inControl,
            IEnhancedContainer inEnhancedContainer,
            Set<ICurrentErrorControl> ioRequirableControls,
            Set<Control> ioRegisteredParents)
        {
            // Sub enhanced container
            if (inControl is IEnhancedContainer)
            {
                IEnhancedContainer enhancedContainer = inControl as IEnhancedContainer;
                if (enhancedContainer.ManagesCurrentErrorControls &&
                    enhancedContainer != inEnhancedContainer)
                {
                    // This link is what UpdateEnhancedContainer and UnregisterControls recurse
                    // along and what Control_Changed climbs to find the topmost container.
                    enhancedContainer.ParentEnhancedContainer = inEnhancedContainer;
                    inEnhancedContainer.ChildEnhancedContainers.Add(
                        enhancedContainer);
                    RegisterControls(enhancedContainer);
                }
            }

            // Current edition control
            if (inControl is ICurrentErrorControl)
            {
                ICurrentErrorControl editingControl =
                    inControl as ICurrentErrorControl;
                // The comparison keeps the container out of its own watched set.
                if (editingControl.ManagesCurrentError &&
                    editingControl != inEnhancedContainer)
                {
                    ioRequirableControls.Add(editingControl);

                    // All three events go to Control_Changed, because an error change, an enable
                    // change and a visibility change can each flip the result of IsControlValid.
                    editingControl.CurrentErrorChanged += Control_Changed;
                    inControl.EnabledChanged += Control_Changed;
                    editingControl.IsShownChanged += Control_Changed;

                    // Registers parents shown state change events
                    for (Control parent = inControl.Parent; parent != null &&
                        parent != inEnhancedContainer &&
                        !ioRegisteredParents.Contains(parent);
                        parent = parent.Parent)
                    {
                        if (!(parent is ICurrentErrorControl))
                        {
                            IControl iControl = parent as IControl;
                            if (iControl != null)
                            {
                                iControl.IsShownChanged += Control_Changed;
                                ioRegisteredParents.Add(parent);
                            }
                        }
                    }
                    // The children of a registered editing control are not searched, so editing
                    // controls nested inside it are not tracked on their own.
                    return;
                }
            }

            // Recursion
            foreach (Control control in inControl.Controls)
            {
                RegisterControl(control, inEnhancedContainer, ioRequirableControls,
                    ioRegisteredParents);
            }
        }

        /// <summary>
        /// Starts the pane-title scan from the container's direct children; children that are not
        /// IControl are skipped along with everything below them.
        /// </summary>
        internal static void RegisterPaneTitles(IEnhancedContainer inEnhancedContainer)
        {
            foreach (Control control in
                (inEnhancedContainer as Control).Controls)
            {
                IControl iControl = control as IControl;
                if (iControl != null)
                {
                    RegisterPaneTitles(iControl);
                }
            }
        }

        /// <summary>
        /// Registers pane titles of all child ICurrentErrorControl.
        /// </summary>
        private static void RegisterPaneTitles(IControl inControl)
        {
            // Each branch ends at its first editing control; one with a null PaneTitle also ends
            // the branch, since the descent only runs for non-editing controls.
            if (inControl is ICurrentErrorControl)
            {
                ICurrentErrorControl editingControl = inControl as ICurrentErrorControl;
                PaneTitle paneTitle = editingControl.PaneTitle;
                if (paneTitle != null)
                {
                    Set<ICurrentErrorControl> editingControls =
                        null;
                    if (!paneTitlesControls.TryGetValue(paneTitle,
                        out editingControls))
                    {
                        editingControls = new Set<ICurrentErrorControl>();
                        paneTitlesControls.Add(paneTitle, editingControls);
                        // A newly seen pane title starts as Valid; only UpdatePaneTitle
                        // recalculates its stored state.
                        paneTitlesStates.Add(paneTitle, ErrorState.Valid);
                    }
                    editingControls.Add(editingControl);
                    return;
                }
            }
            else
            {
                foreach (Control control in (inControl as Control).Controls)
                {
                    IControl iControl = control as IControl;
                    if (iControl != null)
                    {
                        RegisterPaneTitles(iControl);
                    }
                }
            }
        }

        #endregion
        #region Controls unregistering

        /// <summary>
        /// Picks the containers to drop: the given one, any whose Dialog is it, any that is not a
        /// Control or is disposed, and any non-Dialog container whose parent chain ends before
        /// reaching a Form. Each picked container is then torn down and its shown icons are
        /// removed.
        /// </summary>
        internal static void UnregisterControls(IEnhancedContainer inEnhancedContainer)
        {
            // Detects the enhanced containers to unregister
            System.Collections.Generic.List<IEnhancedContainer> enhancedContainersToUnregister =
                new System.Collections.Generic.List<IEnhancedContainer>();
            foreach (IEnhancedContainer enhancedContainer in
                enhancedContainerControls.Keys)
            {
                Control control = enhancedContainer as Control;
                if (enhancedContainer==inEnhancedContainer ||
                    enhancedContainer.Dialog == inEnhancedContainer ||
                    control==null || control.IsDisposed)
                {
                    enhancedContainersToUnregister.Add(enhancedContainer);
                }
                else if (!(enhancedContainer is
                    ZalsaNia.Kernel.WX.Dialogs.Dialog))
                {
                    // Reaching a null parent before any Form means the container is detached from
                    // a window, so it is dropped; a Dialog on the way whose SuspendState is not
                    // None ends the walk and keeps it registered. A control with no parent at all
                    // is dropped on the first step.
                    for (Control parent = control.Parent; !(parent is Form);
                        parent = parent.Parent)
                    {
                        ZalsaNia.Kernel.WX.Dialogs.Dialog dialog =
                            parent as ZalsaNia.Kernel.WX.Dialogs.Dialog;
                        if (dialog!=null && dialog.SuspendState!=
                            SuspendState.None)
                        {
                            break;
                        }
                        else if (parent==null)
                        {
                            enhancedContainersToUnregister.Add(
                                enhancedContainer);
                            break;
                        }
                    }
                }
            }

            // Unregisters the enhanced containers
            foreach (IEnhancedContainer enhancedContainerToUnregister in
                enhancedContainersToUnregister)
            {
                // Shared by the recursive teardown of this container and all its children, so a
                // parent is unhooked at most once per teardown.
                Set<Control> unregisteredParents = new Set<Control>();
                UnregisterControls(enhancedContainerToUnregister,
                    unregisteredParents);

                Set<Control> requiredControls;
                if (enhancedContainerRequiredControls.TryGetValue(
                    enhancedContainerToUnregister, out requiredControls))
                {
                    foreach (Control requiredControl in requiredControls)
                    {
                        ICurrentErrorControl editingControl = requiredControl
                            as ICurrentErrorControl;
                        // A control still reported invalid was narrowed when its icon first
                        // appeared, so its icon width is given back here.
                        if (!IsControlValid(editingControl))
                        {
                            requiredControl.Width += ErrorIconWidth;
                        }
                        Control parent = requiredControl.Parent;
                        if (parent != null)
                        {
                            // Removing a delegate that is not subscribed is a no-op for .NET
                            // events, so these removals need no membership check.
                            parent.Paint -= requiredParent_Paint;
                            parent.MouseMove -= parent_MouseMove;
                            parent.SizeChanged -= parent_SizeChanged;
                        }
                    }
                    enhancedContainerRequiredControls.Remove(
                        enhancedContainerToUnregister);
                }

                Set<Control> errorControls;
                if (enhancedContainerErrorControls.TryGetValue(
                    enhancedContainerToUnregister, out errorControls))
                {
                    foreach (Control errorControl in errorControls)
                    {
                        ICurrentErrorControl editingControl = errorControl
                            as ICurrentErrorControl;
                        if (!IsControlValid(editingControl))
                        {
                            errorControl.Width += ErrorIconWidth;
                        }
                        Control parent = errorControl.Parent;
                        if (parent != null)
                        {
                            parent.Paint -= errorParent_Paint;
                            parent.MouseMove -= parent_MouseMove;
                            parent.SizeChanged -= parent_SizeChanged;
                        }
                    }
                    enhancedContainerErrorControls.Remove(
                        enhancedContainerToUnregister);
                }
            }

            // Drawn icons are removed from the list in any cases, because
            // we may change enhanced container and we nee to Redraw them
            iconsDrawnOnce.Clear();
        }

        /// <summary>
        /// Tears down children first, then removes the three handlers from each watched control and
        /// the IsShownChanged handlers from its parents, using the same upward walk and stop rule
        /// as registration. Pane titles of this container, or whose container can no longer be
        /// found, are forgotten even when the container had no control entry.
        /// </summary>
        private static void UnregisterControls(IEnhancedContainer inEnhancedContainer,
            Set<Control> ioUnregisteredParents)
        {
            // Controls of this enhanced container
            Set<ICurrentErrorControl> requirableControls;
            if(enhancedContainerControls.TryGetValue(inEnhancedContainer,
                out requirableControls))
            {
                foreach (IEnhancedContainer childEnhancedContainer in
                    inEnhancedContainer.ChildEnhancedContainers)
                {
                    UnregisterControls(childEnhancedContainer,
                        ioUnregisteredParents);
                }
                // The child links are cleared, so a later RegisterControls has to rebuild them.
                inEnhancedContainer.ChildEnhancedContainers.Clear();

                foreach (ICurrentErrorControl requirableControl in
                    requirableControls)
                {
                    requirableControl.CurrentErrorChanged -=
                        Control_Changed;
                    (requirableControl as Control).EnabledChanged -=
                        Control_Changed;
                    requirableControl.IsShownChanged -= Control_Changed;
                    // Mirrors the registration walk so each parent handler added there is removed
                    // once; the shared set stops a parent shared by several controls from being
                    // visited twice.
                    for (Control parent = (requirableControl as Control).Parent;
                        parent != null && parent != inEnhancedContainer &&
                        !ioUnregisteredParents.Contains(parent);
                        parent = parent.Parent)
                    {
                        if (!(parent is ICurrentErrorControl))
                        {
                            IControl iControl = parent as IControl;
                            if (iControl != null)
                            {
                                iControl.IsShownChanged -= Control_Changed;
                                ioUnregisteredParents.Add(parent);
                            }
                        }
                    }
                }

                enhancedContainerControls.Remove(inEnhancedContainer);
            }

            // Pane titles of this enhanced container
            Set<PaneTitle> paneTitlesToRemove = new Set<PaneTitle>();
            foreach (PaneTitle paneTitle in paneTitlesControls.Keys)
            {
                IEnhancedContainer enhancedContainer =
                    EnhancedContainer.SearchEnhancedContainer(paneTitle);
                if (enhancedContainer == null ||
                    enhancedContainer == inEnhancedContainer)
                {
                    paneTitlesToRemove.Add(paneTitle);
                }
            }
            foreach (PaneTitle paneTitleToRemove in paneTitlesToRemove)
            {
                paneTitlesControls.Remove(paneTitleToRemove);
                paneTitlesStates.Remove(paneTitleToRemove);
            }
        }

        #endregion
        #region Controls updating

        /// <summary>
        /// Refreshes icons and ChildCurrentError over the whole container tree, then recalculates
        /// the stored state of pane titles owned by this container. Stored states reach the titles
        /// only through RefreshPaneTitles.
        /// </summary>
        internal static void UpdateControls(IEnhancedContainer inEnhancedContainer)
        {
            UpdateEnhancedContainer(inEnhancedContainer);
            // Only titles for which SearchEnhancedContainer returns this very container are
            // recalculated.
            foreach (PaneTitle paneTitle in paneTitlesControls.Keys)
            {
                IEnhancedContainer enhancedContainer =
                    EnhancedContainer.SearchEnhancedContainer(paneTitle);
                if (enhancedContainer == inEnhancedContainer)
                {
                    UpdatePaneTitle(paneTitle);
                }
            }
        }

        /// <summary>
        /// Post-order: children are updated before their parent. For the summary message, the first
        /// real error wins, but a required message can still be replaced by a later real error.
        /// Example: A reports the required text, B "Too long", C "Bad"; A sets it, B replaces it, C
        /// does not, giving "Too long".
        /// </summary>
        private static void UpdateEnhancedContainer(IEnhancedContainer inEnhancedContainer)
        {
            // Recursion
            foreach (IEnhancedContainer childEnhancedContainer in
                inEnhancedContainer.ChildEnhancedContainers)
            {
                UpdateEnhancedContainer(childEnhancedContainer);
            }

            // Controls of this enhanced container
            Set<ICurrentErrorControl> requirableControls;
            string valueExpected = null;
            if (!enhancedContainerControls.TryGetValue(inEnhancedContainer,
                out requirableControls))
            {
                return;
            }
            foreach (ICurrentErrorControl requirableControl in
                requirableControls)
            {
                // Detached for the update so events raised while the icon and width change do not
                // reenter Control_Changed and start a nested full update.
                requirableControl.CurrentErrorChanged -= Control_Changed;

                if (!UpdateControl(inEnhancedContainer, requirableControl))
                {
                    if (valueExpected == null ||
                        valueExpected == RequiredValueMessage)
                    {
                        valueExpected = requirableControl.CurrentError;
                    }
                }

                requirableControl.CurrentErrorChanged += Control_Changed;
            }
            // Parent Child Error
            if (inEnhancedContainer.ChildCurrentError != valueExpected)
            {
                inEnhancedContainer.CurrentErrorChanged -= Control_Changed;
                inEnhancedContainer.ChildCurrentError = valueExpected;
                inEnhancedContainer.CurrentErrorChanged += Control_Changed;
            }
        }

        /// <summary>
        /// Updates icons on control.
        /// </summary>
        /// <param name="inEditingControl">Control to check.</param>
        /// <returns>'true' if control is valid,
        /// otherwise 'false'.</returns>
        private static bool UpdateControl(IEnhancedContainer inEnhancedContainer,
            ICurrentErrorControl inEditingControl)
        {
            // The code below treats every ICurrentErrorControl as a Control.
            Control control = inEditingControl as Control;

            // With checking on, a message is composed for an icon-showing control that is docked
            // and whose parent does not manage its layout, listing the container chain upward from
            // this one.
            if (Checking.IsOn)
            {
                ICurrentErrorControl editingControl = inEditingControl;
                IPaneLayoutControl parentZalsaNiaControl = control.Parent
                    as IPaneLayoutControl;
                // A pane-layout parent that does not manage layout counts as no layout parent.
                if (parentZalsaNiaControl != null &&
                    !parentZalsaNiaControl.ManagesLayout)
                {
                    parentZalsaNiaControl = null;
                }

                if (editingControl != null && editingControl.ShowsErrorIcon &&
                    control.Dock != DockStyle.None && control.Parent != null &&
                    parentZalsaNiaControl == null)
                {
                    string message =
                        "A control showing an error icon" +
                        " must be Dock.None, its width must be resizable" +
                        " in order to show its error icon." +
                        Environment.NewLine +
                        "To remove this Assert," +
                        " set ManagesCurrentError to false or" +
                        " set Dock to None on this control:" +
                        Environment.NewLine +
                        string.Format("{0} ({1}) owned by:",
                            control.GetType().FullName, control.Name) +
                        Environment.NewLine;
                    for (IEnhancedContainer tEnhancedContainer = inEnhancedContainer;
                        tEnhancedContainer != null;
                        tEnhancedContainer = tEnhancedContainer.ParentEnhancedContainer)
                    {
                        message += string.Format("- {0} ({1})",
                            tEnhancedContainer.GetType().FullName,
                            (tEnhancedContainer as Control).Name) +
                            Environment.NewLine;
                    }
                }
            }

            // Hidden or disabled controls count as valid, so their icons are taken down like those
            // of corrected controls.
            bool valid = IsControlValid(inEditingControl);
            // Controls without an error icon only report validity; they still feed
            // ChildCurrentError and the pane titles.
            if (!inEditingControl.ShowsErrorIcon)
            {
                return valid;
            }

            // Lookups here do not add empty sets to the dictionaries; the local sets exist only so
            // Contains works.
            if (valid)
            {
                Set<Control> requiredControls;
                if (!enhancedContainerRequiredControls.TryGetValue(inEnhancedContainer,
                    out requiredControls))
                {
                    requiredControls = new Set<Control>();
                }
                Set<Control> errorControls;
                if (!enhancedContainerErrorControls.TryGetValue(inEnhancedContainer,
                    out errorControls))
                {
                    errorControls = new Set<Control>();
                }

                // Only a control that is showing an icon needs work; one already valid falls
                // through to return true.
                if ((requiredControls.Contains(control))
                    || (errorControls.Contains(control)))
                {
                    requiredControls.Remove(control);
                    errorControls.Remove(control);

                    Control parent = control.Parent;
                    if (parent == null)
                    {
                        // Erasing needs the parent's drawing surface, so a tracked control that
                        // has lost its parent cannot be cleared.
                        throw new Exception("This control has no parent: " +
                            control.GetType().FullName +
                            (string.IsNullOrEmpty(control.Name) ? string.Empty :
                                "/" + control.Name) +
                            ". See above to have the callstack when the parent is" +
                            " set to null.");
                    }

                    // Erased at once on the parent rather than waiting for the next repaint.
                    using (Graphics graphics = parent.CreateGraphics())
                    {
                        EraseIcon(graphics, control);
                    }

                    // The Paint handlers serve every control on a parent, so each is detached only
                    // when no control left in this container's matching set shares the parent.
                    bool hasRequiredControlsInParent = false;
                    foreach (Control requiredControl in requiredControls)
                    {
                        if (requiredControl.Parent == parent)
                        {
                            hasRequiredControlsInParent = true;
                            break;
                        }
                    }
                    if (!hasRequiredControlsInParent)
                    {
                        parent.Paint -= requiredParent_Paint;
                    }

                    bool hasErrorControlInParent = false;
                    foreach (Control errorControl in errorControls)
                    {
                        if (errorControl.Parent == parent)
                        {
                            hasErrorControlInParent = true;
                            break;
                        }
                    }
                    if (!hasErrorControlInParent)
                    {
                        parent.Paint -= errorParent_Paint;
                    }

                    // MouseMove and SizeChanged serve both icon kinds, so they are detached only
                    // when neither set has a control left on this parent.
                    if (!hasRequiredControlsInParent &&
                        !hasErrorControlInParent)
                    {
                        parent.MouseMove -= parent_MouseMove;
                        parent.SizeChanged -= parent_SizeChanged;
                    }

                    // Sets the title's displayed state directly; the state stored by
                    // UpdatePaneTitle is reapplied by RefreshPaneTitles.
                    if (inEditingControl.PaneTitle != null)
                    {
                        inEditingControl.PaneTitle.SetErrorState(
                            ErrorState.Valid);
                    }

                    // Gives back the width taken when the icon appeared. Example: a 200-pixel
                    // control with a 16-pixel icon is 184 while marked and 200 again here.
                    control.Width += ErrorIconWidth;
                    RemoveToolTip();
                }
                return true;
            }
            else
            {
                // Invalid path: missing sets are created and stored, because membership has to
                // persist between updates.
                Set<Control> requiredControls;
                if (!enhancedContainerRequiredControls.TryGetValue(inEnhancedContainer,
                    out requiredControls))
                {
                    requiredControls = new Set<Control>();
                    enhancedContainerRequiredControls.Add(inEnhancedContainer,
                        requiredControls);
                }
                Set<Control> errorControls;
                if (!enhancedContainerErrorControls.TryGetValue(inEnhancedContainer,
                    out errorControls))
                {
                    errorControls = new Set<Control>();
                    enhancedContainerErrorControls.Add(inEnhancedContainer,
                        errorControls);
                }

                // Narrowed only when going from no icon to an icon; switching between required and
                // error keeps the narrower width, so a 184-pixel control stays 184.
                if (!requiredControls.Contains(control) &&
                    !errorControls.Contains(control))
                {
                    control.Width -= ErrorIconWidth;
                }

                // The icon kind is chosen by exact string equality with the required message.
                if (inEditingControl.CurrentError == RequiredValueMessage)
                {
                    if (!requiredControls.Contains(control))
                    {
                        Control parent = control.Parent;

                        requiredControls.Add(control);
                        parent.Paint += requiredParent_Paint;

                        // Moving from an error icon: the old icon is erased, and the mouse and
                        // size handlers are already attached; otherwise they are attached now.
                        if (errorControls.Contains(control))
                        {
                            errorControls.Remove(control);
                            using (Graphics graphics =
                                parent.CreateGraphics())
                            {
                                EraseIcon(graphics, control);
                            }
                        }
                        else
                        {
                            parent.MouseMove += parent_MouseMove;
                            parent.SizeChanged += parent_SizeChanged;
                        }
                        // Drawn at once so the icon appears without waiting for a paint.
                        using (Graphics graphics = parent.CreateGraphics())
                        {
                            DrawRequiredIcon(graphics, control);
                        }
                    }
                }
                else
                {
                    if (!errorControls.Contains(control))
                    {
                        Control parent = control.Parent;

                        errorControls.Add(control);
                        parent.Paint += errorParent_Paint;

                        if (requiredControls.Contains(control))
                        {
                            requiredControls.Remove(control);
                            using (Graphics graphics =
                                parent.CreateGraphics())
                            {
                                EraseIcon(graphics, control);
                            }
                        }
                        else
                        {
                            parent.MouseMove += parent_MouseMove;
                            parent.SizeChanged += parent_SizeChanged;
                        }
                        using (Graphics graphics = parent.CreateGraphics())
                        {
                            DrawErrorIcon(graphics, control);
                        }
                    }
                }

                // Dropping any open tooltip keeps an outdated message from staying on screen.
                RemoveToolTip();
                return false;
            }
        }

        /// <summary>
        /// The callback lets DrawIcon compose the required icon with the same steps as the error
        /// icon.
        /// </summary>
        private static void DrawRequiredIcon(Graphics inGraphics, Control inControl)
        {
            DrawIcon(inGraphics, inControl,
                delegate()
                {
                    return GetRequiredControlIcon(new Size(ErrorIconWidth, ErrorIconWidth));
                });
        }
        /// <summary>
        /// Same composition as the required icon, with the error icon from the resources.
        /// </summary>
        private static void DrawErrorIcon(Graphics inGraphics, Control inControl)
        {
            DrawIcon(inGraphics, inControl,
                delegate()
                {
                    return GetErrorProviderIcon(new Size(ErrorIconWidth, ErrorIconWidth));
                });
        }

        /// <summary>
        /// Fills a square bitmap with the dialog background brush, draws the icon on it and copies
        /// the result to the icon rectangle, so transparent parts of the icon show that color and
        /// cover whatever was drawn there before.
        /// </summary>
        private static void DrawIcon(Graphics inGraphics, Control inControl,
            Func<System.Drawing.Icon> inDrawIconCallback)
        {
            using (Bitmap icon = new Bitmap(ErrorIconWidth, ErrorIconWidth))
            {
                using (Graphics iconGraphics = Graphics.FromImage(icon))
                {
                    iconGraphics.FillRectangle(
                        Renderer.DialogBackBrush,
                        0, 0, ErrorIconWidth, ErrorIconWidth);
                    iconGraphics.DrawIcon(
                        inDrawIconCallback.Invoke(),
                        0, 0);
                }

                Rectangle rectangle = GetIconRectangle(inControl);
                inGraphics.DrawImage(icon, rectangle.X, rectangle.Y);
            }
        }
        /// <summary>
        /// Erases by filling the icon rectangle with the parent's BackColor; the control must still
        /// have a parent.
        /// </summary>
        private static void EraseIcon(Graphics inGraphics, Control inControl)
        {
            using (SolidBrush backBrush =
                new SolidBrush(inControl.Parent.BackColor))
            {
                inGraphics.FillRectangle(backBrush,
                    GetIconRectangle(inControl));
            }
        }

        /// <summary>
        /// Gets error icon rectangle of specified control.
        /// </summary>
        /// <param name="inControl">Control.</param>
        /// <returns>Error icon rectangle.</returns>
        private static Rectangle GetIconRectangle(Control inControl)
        {
            // Parent client coordinates, starting at the control's right edge and centered
            // vertically. Example: Top 10, Height 24, icon 16 gives Y = 10 + (24 - 16) / 2 = 14;
            // with Height 21 integer division gives 2, so Y = 12.
            return new Rectangle(inControl.Right, inControl.Top +
                (inControl.Height - ErrorIconWidth) / 2,
                ErrorIconWidth, ErrorIconWidth);
        }

        /// <summary>
        /// Scans the required sets of every container for controls on the painting parent whose
        /// icon meets the clip rectangle. The first paint draws directly and records the control;
        /// later paints of a DataGridView in a DialogPane are queued for Application_Idle, while
        /// all other controls draw directly.
        /// </summary>
        private static void requiredParent_Paint(object sender, PaintEventArgs e)
        {
            foreach (Set<Control> requiredControls in
                enhancedContainerRequiredControls.Values)
            {
                foreach (Control requiredControl in requiredControls)
                {
                    if (requiredControl.Parent == sender)
                    {
                        if (GetIconRectangle(requiredControl).IntersectsWith(
                            e.ClipRectangle))
                        {
                            if (!iconsDrawnOnce.Contains(requiredControl))
                            {
                                DrawRequiredIcon(e.Graphics, requiredControl);
                                iconsDrawnOnce.Add(requiredControl);
                            }
                            else
                            {
                                IControl iRequiredControl =
                                    requiredControl as IControl;
                                if (iRequiredControl is DataGridView &&
                                    iRequiredControl.Dialog is Dialogs.DialogPane)
                                {
                                    // True tells Application_Idle to draw the required icon.
                                    iconsToRedraw[requiredControl] = true;
                                }
                                else
                                {
                                    DrawRequiredIcon(e.Graphics, requiredControl);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same as requiredParent_Paint, for the error sets and the error icon.
        /// </summary>
        private static void errorParent_Paint(object sender, PaintEventArgs e)
        {
            foreach (Set<Control> errorControls in
                enhancedContainerErrorControls.Values)
            {
                foreach (Control errorControl in errorControls)
                {
                    if (errorControl.Parent == sender)
                    {
                        if (GetIconRectangle(errorControl).IntersectsWith(
                            e.ClipRectangle))
                        {
                            if (!iconsDrawnOnce.Contains(errorControl))
                            {
                                DrawErrorIcon(e.Graphics, errorControl);
                                iconsDrawnOnce.Add(errorControl);
                            }
                            else
                            {
                                IControl iErrorControl = errorControl as IControl;
                                if (iErrorControl is DataGridView &&
                                    iErrorControl.Dialog is Dialogs.DialogPane)
                                {
                                    // False tells Application_Idle to draw the error icon.
                                    iconsToRedraw[errorControl] = false;
                                }
                                else
                                {
                                    DrawErrorIcon(e.Graphics, errorControl);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invalidates each required icon rectangle on the resized parent so that the next Paint
        /// draws those icons again.
        /// </summary>
        private static void parent_SizeChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            foreach (Set<Control> requiredControls in
                enhancedContainerRequiredControls.Values)
            {
                foreach (Control requiredControl in requiredControls)
                {
                    if (requiredControl.Parent == sender)
                    {
                        control.Invalidate(GetIconRectangle(requiredControl));
                    }
                }
            }
        }

        /// <summary>
        /// Drains the redraw queue once the message loop goes idle, drawing each queued icon on its
        /// parent. One Graphics is created per parent, shared by that parent's icons and disposed
        /// afterwards.
        /// </summary>
        private static void Application_Idle(object sender, EventArgs e)
        {
            if (iconsToRedraw.Count == 0)
            {
                return;
            }

            Dictionary<Control, Graphics> graphicsList =
                new Dictionary<Control, Graphics>();
            foreach (KeyValuePair<Control, bool> keyValuePair in iconsToRedraw)
            {
                Graphics graphics;
                Control parent = keyValuePair.Key.Parent;

                if (parent == null)
                {
                    // Controls that lost their parent are skipped, yet they are still removed when
                    // the queue is cleared.
                    continue;
                }

                if (!graphicsList.TryGetValue(parent, out graphics))
                {
                    graphics = parent.CreateGraphics();
                    graphicsList[parent] = graphics;
                }

                if (keyValuePair.Value)
                {
                    DrawRequiredIcon(graphics, keyValuePair.Key);
                }
                else
                {
                    DrawErrorIcon(graphics, keyValuePair.Key);
                }
            }

            foreach (Graphics graphics in graphicsList.Values)
            {
                graphics.Dispose();
            }

            iconsToRedraw.Clear();
        }

        /// <summary>
        /// Uses Cursor.Position converted to the parent's client space, the same space
        /// GetIconRectangle uses. It closes an open tooltip once the pointer drifts, then starts a
        /// delayed show for the first tracked control on this parent whose icon is under the
        /// pointer.
        /// </summary>
        private static void parent_MouseMove(object sender,
            MouseEventArgs e)
        {
            Control parent = sender as Control;
            Point mousePosition = Cursor.Position;
            mousePosition = parent.PointToClient(mousePosition);

            if (toolTip != null)
            {
                // More than 5 pixels on either axis closes the tooltip. Example: shown at (100,
                // 40); moving to (106, 40) closes it, while (104, 44) keeps it.
                if (Math.Abs(toolTipPosition.X - mousePosition.X) > 5 ||
                    Math.Abs(toolTipPosition.Y - mousePosition.Y) > 5)
                {
                    RemoveToolTip();
                }
            }

            // Merges all required and error controls
            Set<Control> allControls = new Set<Control>();
            foreach (Set<Control> requiredControls in
                enhancedContainerRequiredControls.Values)
            {
                foreach (Control control in requiredControls)
                {
                    allControls.Add(control);
                }
            }
            foreach (Set<Control> errorControls in
                enhancedContainerErrorControls.Values)
            {
                foreach (Control control in errorControls)
                {
                    allControls.Add(control);
                }
            }

            foreach (Control control in allControls)
            {
                if (control.Parent == parent)
                {
                    if (GetIconRectangle(control).Contains(mousePosition) &&
                        hoveredControl != control)
                    {
                        // No new delay starts for a control already waiting on a timer or whose
                        // tooltip is already showing.
                        if (controlToolTipRef == null ||
                            controlToolTipRef.Target != control)
                        {
                            hoveredControl = control;

                            // Each hover start gets its own timer of 500 ms, which disposes itself
                            // on its first tick.
                            Timer timer = new Timer();
                            timer.Interval = 500;
                            timer.Tick += timer_Tick;
                            timer.Start();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-shot: the timer is unhooked and disposed, then the tooltip shows only if the pointer
        /// is still over the icon of the hovered control after the delay. hoveredControl is cleared
        /// so later ticks find nothing to show.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            Timer timer = sender as Timer;
            if (timer == null)
            {
                return;
            }
            timer.Tick -= timer_Tick;
            timer.Dispose();

            if (hoveredControl == null || hoveredControl.Parent == null)
            {
                return;
            }

            Control control = hoveredControl;
            hoveredControl = null;

            Point mousePosition = Cursor.Position;
            mousePosition = control.Parent.PointToClient(mousePosition);

            Rectangle iconRectangle = GetIconRectangle(control);
            if (!iconRectangle.Contains(mousePosition))
            {
                return;
            }

            ICurrentErrorControl controlWithError =
                control as ICurrentErrorControl;
            if (controlWithError == null)
            {
                return;
            }

            if (toolTip != null)
            {
                RemoveToolTip();
            }

            toolTip = new ToolTip();
            // Position relative to the control: x at the icon's right edge, y one icon height
            // above the icon top. Example: Left 50, Top 10, Width 184, Height 24, icon 16 gives an
            // icon at X 234, Y 14, so the point is (250 - 50, 14 - 10 - 16) = (200, -12).
            mousePosition = new Point(iconRectangle.Right - control.Left,
                iconRectangle.Top - control.Top - ErrorIconWidth);

            // The text stays up for 3000 ms.
            toolTip.Show(controlWithError.CurrentError, control,
                mousePosition, 3000);

            // A weak reference lets MouseMove compare the target without keeping the control
            // alive; the handle event closes the tooltip when the control's window goes away.
            controlToolTipRef = new WeakReference(control);
            control.HandleDestroyed += ctrl_HandleDestroyed;

            // Stored in parent client coordinates, the same space MouseMove compares against.
            toolTipPosition = control.Parent.PointToClient(Cursor.Position);
        }

        /// <summary>
        /// Closes the tooltip when the control's handle is destroyed and removes itself so it runs
        /// once per showing.
        /// </summary>
        private static void ctrl_HandleDestroyed(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            control.HandleDestroyed -= ctrl_HandleDestroyed;
            RemoveToolTip();
        }

        /// <summary>
        /// The weak reference is cleared even when no tooltip exists, so the same control can get a
        /// tooltip again on its next hover.
        /// </summary>
        private static void RemoveToolTip()
        {
            if (toolTip != null)
            {
                toolTip.RemoveAll();
                toolTip.Dispose();
                toolTip = null;
            }
            controlToolTipRef = null;
        }

        #endregion

        /// <summary>
        /// Hidden controls (the control or a parent, as IsControlAndParentsShown judges) and
        /// disabled ones count as valid whatever their error; otherwise valid means CurrentError is
        /// null.
        /// </summary>
        internal static bool IsControlValid(ICurrentErrorControl inControl)
        {
            if (!Controls.Tools.IsControlAndParentsShown(inControl) ||
                !(inControl as Control).Enabled)
            {
                return true;
            }
            else
            {
                return inControl.CurrentError == null;
            }
        }

        /// <summary>
        /// Pushes each stored pane-title state to its title; UpdatePaneTitles or UpdateControls
        /// must run first for the states to be current.
        /// </summary>
        internal static void RefreshPaneTitles()
        {
            foreach (PaneTitle paneTitle in
                paneTitlesStates.Keys)
            {
                ErrorState errorState;
                if (paneTitlesStates.TryGetValue(paneTitle, out errorState))
                {
                    paneTitle.SetErrorState(errorState);
                }
            }
        }

        /// <summary>
        /// Recalculates the stored state of every registered pane title, whatever container owns
        /// it.
        /// </summary>
        internal static void UpdatePaneTitles()
        {
            foreach (PaneTitle paneTitle in paneTitlesControls.Keys)
            {
                UpdatePaneTitle(paneTitle);
            }
        }

        /// <summary>
        /// A real error wins and stops the scan; a missing value only sets Empty and the scan goes
        /// on. Example: [required, valid, "Bad"] gives Empty, then Error and stop; [valid,
        /// required] gives Empty. Null or unregistered titles are left untouched.
        /// </summary>
        private static void UpdatePaneTitle(PaneTitle inPaneTitle)
        {
            if (inPaneTitle != null)
            {
                Set<ICurrentErrorControl> editingControls = null;
                if (paneTitlesControls.TryGetValue(inPaneTitle, out editingControls))
                {
                    ErrorState state = ErrorState.Valid;
                    foreach (ICurrentErrorControl editingControl in editingControls)
                    {
                        if (!IsControlValid(editingControl))
                        {
                            if (editingControl.CurrentError == RequiredValueMessage)
                            {
                                state = ErrorState.Empty;
                            }
                            else
                            {
                                state = ErrorState.Error;
                                break;
                            }
                        }
                    }

                    // Replaces any earlier stored state for the title.
                    paneTitlesStates.Remove(inPaneTitle);
                    paneTitlesStates.Add(inPaneTitle, state);
                }
            }
        }

        /// <summary>
        /// Climbs from the sender's nearest container through ParentEnhancedContainer to the
        /// topmost one and updates the whole tree from there, so one change refreshes every nested
        /// container. Senders that are not controls or lie outside any container are ignored.
        /// </summary>
        private static void Control_Changed(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            // Enhanced Container
            IEnhancedContainer enhancedContainer = null;
            for (IEnhancedContainer tParentEnhancedContainer =
                EnhancedContainer.SearchEnhancedContainer(control);
                tParentEnhancedContainer != null;
                tParentEnhancedContainer = tParentEnhancedContainer.ParentEnhancedContainer)
            {
                enhancedContainer = tParentEnhancedContainer;
            }
            if (enhancedContainer == null)
            {
                return;
            }

            UpdateControls(enhancedContainer);
        }

        #region Fields

        /// <summary>
        /// Watched editing controls per container, filled by RegisterControls and emptied by
        /// UnregisterControls.
        /// </summary>
        private static Dictionary<IEnhancedContainer, Set<ICurrentErrorControl>>
            enhancedContainerControls;
        /// <summary>
        /// Last state worked out by UpdatePaneTitle for each title, applied by RefreshPaneTitles.
        /// </summary>
        private static Dictionary<PaneTitle, ErrorState> paneTitlesStates;
        /// <summary>
        /// Editing controls grouped by the pane title they report, filled by RegisterPaneTitles.
        /// </summary>
        private static Dictionary<PaneTitle, Set<ICurrentErrorControl>> paneTitlesControls;
        /// <summary>
        /// Controls showing the required icon per container; membership means the control is
        /// narrowed by ErrorIconWidth.
        /// </summary>
        private static Dictionary<IEnhancedContainer, Set<Control>>
            enhancedContainerRequiredControls;
        /// <summary>
        /// Controls showing the error icon per container; UpdateControl removes a control from the
        /// other set when it moves, so within one container a control is in at most one of the two.
        /// </summary>
        private static Dictionary<IEnhancedContainer, Set<Control>>
            enhancedContainerErrorControls;
        /// <summary>
        /// Set by MouseMove when a delay starts and read and cleared by timer_Tick.
        /// </summary>
        private static Control hoveredControl;
        /// <summary>
        /// The one tooltip that can be open; RemoveToolTip disposes it before a new one is made.
        /// </summary>
        private static ToolTip toolTip;
        private static WeakReference controlToolTipRef;
        /// <summary>
        /// Where the tooltip appeared, in parent client coordinates, for the 5-pixel drift check.
        /// </summary>
        private static Point toolTipPosition;
        private static string requiredValueMessage;
        /// <summary>
        /// Queued icon redraws, true for required and false for error, filled by the paint handlers
        /// and drained at idle.
        /// </summary>
        private static Dictionary<Control, bool> iconsToRedraw;
        /// <summary>
        /// Controls whose icon has been painted since the last unregistering; a control not in it
        /// is drawn directly in Paint.
        /// </summary>
        private static Set<Control> iconsDrawnOnce;

        #endregion
    }
}
