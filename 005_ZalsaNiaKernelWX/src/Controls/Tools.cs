using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Formulas.Variables;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using Object = System.Object;
using Math = System.Math;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Helpers shared by the dialog controls for walking parents, searching focus, drawing and
    /// showing help.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Walks up from the control while each ancestor is an ILayoutControl that manages layout,
        /// and returns the highest one in that unbroken chain. It returns null when the control
        /// itself does not qualify.
        /// </summary>
        public static ILayoutControl SearchTopMostLayoutControl(ILayoutControl inControl)
        {
            ILayoutControl lLayoutControl = null;

            for (Object o = inControl as System.Windows.Forms.Control; o != null; o = ((System.Windows.Forms.Control)o).Parent)
            {
                ILayoutControl l = o as ILayoutControl;
                if (l != null && l.ManagesLayout)
                {
                    lLayoutControl = l;
                }
                else
                {
                    break;
                }
            }

            return lLayoutControl;
        }

        /// <summary>
        /// Search for the active control contained within the inContainerControl.
        /// </summary>
        /// <param name="inContainerControl">Control that inherits ContainerControl.</param>
        /// <returns>The active control</returns>
        internal static System.Windows.Forms.Control SearchActiveControl(System.Windows.Forms.ContainerControl inContainerControl)
        {
            System.Windows.Forms.Control lActiveControl = null;
            System.Windows.Forms.IContainerControl lContainerControl = null;
            lActiveControl = inContainerControl;

            // Follows ActiveControl down through nested containers to the deepest active control.
            // When nothing is active it returns the container passed in.
            while (lActiveControl != null)
            {
                lContainerControl = lActiveControl as System.Windows.Forms.IContainerControl;

                if (lContainerControl == null || lContainerControl.ActiveControl == null)
                {
                    break;
                }

                lActiveControl = lContainerControl.ActiveControl;
            }

            return lActiveControl;
        }

        internal static ToolStrips.ContextMenuStrip SearchParentContextMenuStrip(System.Windows.Forms.Control inControl)
        {
            // Only climbs while each parent is a ToolStrip. The first parent that is not a
            // ToolStrip ends the search with null.
            for (System.Windows.Forms.Control parentControl = inControl.Parent; parentControl is System.Windows.Forms.ToolStrip; parentControl = parentControl.Parent)
            {
                if (parentControl is ToolStrips.ContextMenuStrip)
                {
                    return parentControl as ToolStrips.ContextMenuStrip;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the IContextMenuControl and copies the result into its parent if needed.
        /// </summary>
        internal static void CloseContextMenuControl(IContextMenuControl inContextMenuControl)
        {
            // Closes only if it is displayed in context menu and if it has a template
            if (!inContextMenuControl.IsShownInContextMenu || inContextMenuControl.TemplateControl == null)
            {
                return;
            }

            // Closes the context menu
            System.Windows.Forms.Control lControl = inContextMenuControl as System.Windows.Forms.Control;
            ToolStrips.ContextMenuStrip lContextMenuStrip = SearchParentContextMenuStrip(lControl);

            if (lContextMenuStrip == null)
            {
                return;
            }

            // The menu is closed before the value is copied. When no parent context menu strip is
            // found, nothing is closed and nothing is copied.
            lContextMenuStrip.Close();

            // Copies the result into the default control
            IValueProviderEditingControl lValueProviderControl = inContextMenuControl as IValueProviderEditingControl;
            if (lValueProviderControl == null)
            {
                return;
            }

            IValueProviderEditingControl lTemplateControl = inContextMenuControl.TemplateControl as IValueProviderEditingControl;
            if (lTemplateControl == null)
            {
                return;
            }

            // The value edited in the context menu copy is pushed back into the template control
            // it was created from.
            lTemplateControl.EditingValue = lValueProviderControl.EditingValue;
        }

        /// <summary>
        /// Checks if all the inControl parents are shown, which means they are visible and before reaching a window like a dialog or a form.
        /// </summary>
        /// <param name="inControl">IControl inherited by the control</param>
        internal static bool IsControlAndParentsShown(IControl inControl)
        {
            // For each control starting to Control
            for (Object o = inControl as System.Windows.Forms.Control; o != null; o = ((System.Windows.Forms.Control)o).Parent)
            {
                // If the parent control is a Dialog
                if (o is Dialog)
                {
                    // Stops the loop
                    return true;
                }
                // If the parent control is a Form
                if (o is System.Windows.Forms.Form)
                {   // Stops the loop
                    return true;
                }
                else
                {   // Retrieves the inherited IControl
                    IControl lControl = o as IControl;
                    if (lControl == null)
                    { // Get the next parent
                        continue;
                    }

                    // If the parent control is not shown
                    if (!lControl.IsShown)
                    {   // Control is not shown
                        return false;
                    }
                }
            }

            // No dialog, no form
            return false;
        }

        /// <summary>
        /// Check if the control is visible (and its parents are visible).
        /// </summary>
        internal static bool IsControlAndParentsVisible(System.Windows.Forms.Control inControl)
        {
            // The starting control's own Visible flag is never tested, only its ancestors'. The
            // chain must end at a Form to count as visible.
            System.Windows.Forms.Control c = inControl;
            while (c != null)
            {
                if (c.Parent == null)
                {
                    return c is System.Windows.Forms.Form;
                }
                c = c.Parent;
                if (!c.Visible)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Searchs the control that has the focus.
        /// </summary>
        internal static System.Windows.Forms.Control SearchFocus(System.Windows.Forms.Control inControl)
        {
            if (inControl.Focused)
            {
                return inControl;
            }

            // Depth-first search, so the first focused control in child order is returned. Returns
            // null when nothing below has focus.
            foreach (System.Windows.Forms.Control lControl in inControl.Controls)
            {
                System.Windows.Forms.Control ccc = SearchFocus(lControl);
                if (ccc != null)
                {
                    return ccc;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the control that inherits from T (ex: IControl).
        /// </summary>
        /// <typeparam name="T">Type of the desired control (IControl, for example).</typeparam>
        /// <param name="inControl">Control from which to begin the search.</param>
        /// <returns>The first parent control of type T, or null if none.</returns>
        public static System.Windows.Forms.Control SearchControlParentFromType<T>(System.Windows.Forms.Control inControl)
        {
            // The search starts at the parent, so the control itself never matches T.
            for (System.Windows.Forms.Control c = inControl.Parent; c != null; c = c.Parent)
            {
                if (c is T)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if the control can be drawn. In this case, the can-be-drawn state of the DialogPaneContainer is checked.
        /// </summary>
        internal static bool CanDrawControl(IControl inControl)
        {
            // Only pane containers can block drawing. Any other container, or none found, allows
            // drawing.
            EnhancedContainer c = EnhancedContainer.SearchEnhancedContainer(inControl as System.Windows.Forms.Control);

            DialogPane p = c as DialogPane;
            if (p != null)
            {
                // Can be drawn if the DialogPane is not contained into a DialogPaneContainer/DialogTabControl or if tab is selected
                return p.DialogPaneContainer == null || p.DialogPaneContainer.CanBeDrawn;
            }
            return true;
        }

        /// <summary>
        /// Checks if a control is designed or not.
        /// For a control to be designed, we need the parent form to be designed, and not the form designed to not be designed.
        /// For a ZalsaNiaDropDown control window to be designed, we need the owner form to be designed, and not the form designed to not be designed.
        /// </summary>
        /// <param name="inControl">Control to check.</param>
        /// <returns>True if the control or the owner's control are designed.</returns>
        internal static bool IsDesigned(System.Windows.Forms.Control inControl)
        {
            // The given control is not passed on; the result depends only on the global designed
            // state.
            return SX.UI.Tools.IsDesigned(null);
        }

        /// <summary>
        /// Draw the focus rectangle for a text.
        /// </summary>
        /// <param name="inRectangle">Selection rectangle</param>
        internal static void DrawFocusRectangle(Graphics graphics, string inText, Font inFont, Rectangle inRectangle)
        {
            Rectangle lRectangle = inRectangle;
            Size lSize = graphics.MeasureString(inText, inFont, inRectangle.Width).ToSize();
            // Centres the rectangle vertically within the given height, measured from zero and not
            // from the incoming Y.
            lRectangle.Y = (lRectangle.Height - lSize.Height) / 2;
            lRectangle.Height = lSize.Height;
            // The first argument is always the larger one, so the width is in effect
            // inRectangle.Width - 1. This keeps the right edge of the focus rectangle inside the
            // area.
            lRectangle.Width = Math.Min(lSize.Width + lRectangle.Width, lRectangle.Width - 1);

            ControlPaint.DrawFocusRectangle(graphics, lRectangle);
        }

        /// <summary>
        /// Loads an image strip from an assembly resource. The strip is a horizontal bitmap list.
        /// The loaded image may be transparent.
        /// WARNING : The resource aspect is not handled.
        /// </summary>
        /// <param name="inClassType">Assembly from which to load the bitmap.</param>
        /// <param name="inImageName">Bitmap to load.</param>
        /// <param name="inImageSize">Size of each image in the strip.</param>
        /// <returns>The loaded strip.</returns>
        internal static ImageList LoadBitmapStrip(Type inClassType, string inImageName, Size inImageSize)
        {
            // The caller owns the returned ImageList and must dispose it.
            ImageList lImageList = new ImageList();

            // Set image size
            lImageList.ImageSize = inImageSize;

            // Load image
            Bitmap lBitmap = SX.Drawing.Bitmap.GetBitmap(inClassType, inImageName, SX.Drawing.Bitmap.Transparency.MakePixel0Transparent);

            // Add strip to list
            lImageList.Images.AddStrip(lBitmap);

            return lImageList;
        }

        /// <summary>
        /// Loads an image strip from an assembly resource. The strip is a horizontal bitmap list.
        /// The loaded image may have a transparent color.
        /// WARNING : The resource aspect is not handled.
        /// </summary>
        /// <param name="inClassType">Assembly from which to load the bitmap.</param>
        /// <param name="inImageName">Bitmap to load.</param>
        /// <param name="inImageSize">Size of each image in the strip.</param>
        /// <param name="inTransparentColor">Transparent color of the image.</param>
        /// <returns>The loaded strip.</returns>
        internal static ImageList LoadBitmapStrip(Type inClassType, string inImageName, Size inImageSize, Color inTransparentColor)
        {
            ImageList lImageList = new ImageList();

            // Set image size
            lImageList.ImageSize = inImageSize;

            // Load image
            Bitmap lBitmap = SX.Drawing.Bitmap.GetBitmap(inClassType, inImageName);
            lBitmap.MakeTransparent(inTransparentColor);

            // Add strip to list
            lImageList.Images.AddStrip(lBitmap);

            return lImageList;
        }

        /// <summary>
        /// Loads an image strip from an assembly resource. The strip is a horizontal bitmap list.
        /// The loaded icon may be transparent.
        /// WARNING : The resource aspect is not handled.
        /// </summary>
        /// <param name="inClassType">Assembly from which to load the icon.</param>
        /// <param name="inImageName">Bitmap to load.</param>
        /// <param name="inImageWidth">Weight of each icon of the strip.</param>
        /// <param name="inImageHeight">Height of each icon of the strip.</param>
        /// <param name="inImageCount">Number of icons in the strip.</param>
        /// <returns>The loaded strip.</returns>
        internal static ImageList LoadIconStrip(Type inClassType, string inImageName, int inImageWidth, int inImageHeight, int inImageCount)
        {
            ImageList lImageList = new ImageList();

            // Set image color depth
            lImageList.ColorDepth = ColorDepth.Depth32Bit;

            // Set image size
            lImageList.ImageSize = new Size(inImageWidth, inImageHeight);

            // Load icon
            Bitmap lBitmap = ResourceDictionary.GetIconWithExtension(inClassType, inImageName, new Size(inImageWidth * inImageCount, inImageHeight)).ToBitmap();

            // Add strip to list
            lImageList.Images.AddStrip(lBitmap);

            return lImageList;
        }

        internal static string TrimText(Graphics inGraphics, Font inFont, string inText, int inAvailableWidth)
        {
            Size lSize;
            return TrimText(inGraphics, inFont, inText, inAvailableWidth, out lSize);
        }

        internal static string TrimText(Graphics inGraphics, Font inFont, string inText, int inAvailableWidth, out Size outTextSize)
        {
            string lText = inText;
            outTextSize = inGraphics.MeasureString(lText, inFont).ToSize();

            // Removes one character at a time and adds "..."; once the ellipsis is there, 4 are
            // removed so it is not stacked. Example: "Abcdef" becomes "Abcde...", then "Abcd...".
            // Text of 3 characters or fewer is returned as it is, even if too wide.
            while (outTextSize.Width > inAvailableWidth && lText.Length > 3)
            {
                lText = lText.Remove(lText.Length - (lText.EndsWith("...") ? 4 : 1)) + "...";
                outTextSize = inGraphics.MeasureString(lText, inFont).ToSize();
            }

            return lText;
        }

        /// <summary>
        /// Gets the start index and the length of the text to select in the whole text of the combobox.
        /// The selected text depends on the parameter format.
        /// For instance, "a = 2+3 [mm]" according to the format :
        ///		FormattedValue selects "2+3",
        ///		Value selects "2+3",
        ///		Text selects "2+3 [mm]",
        /// </summary>
        /// <param name="inComboBox">The control for which to get the selected text.</param>
        /// <param name="inText">The text of the control.</param>
        /// <param name="inUnitFormat">Kind of text representation.</param>
        /// <param name="outStart">The index at which to begin the selection.</param>
        /// <param name="outLength">The number of characters to select.</param>
        internal static void GetTextSelection(ComboBox inComboBox, string inText, TX.Units.UnitFormat? inUnitFormat, out int outStart, out int outLength)
        {
            // By default, the text is selected between the '=' character and the unit.
            // Get '=' location
            outStart = inText.IndexOf('=');
            // This placeholder is always overwritten at the end of the method.
            outLength = -1;

            // If a '=' symbol is present
            if (outStart >= 0 && outStart < inText.Length - 1)
            {   // Gets the symbol group of the string before
                string lGroup = inText.Substring(0, outStart);

                VariableName lName;
                // If the group is a symbol
                if (VariableName.TryParse(lGroup, out lName))
                {
                    outStart = outStart + 1;
                    // Skip ' ' characters
                    for (int i = outStart; i < inText.Length - 1; ++i)
                    {
                        if (inText[i] != ' ')
                        {
                            break;
                        }
                        outStart = outStart + 1;
                    }
                }
                // Else the text does not contain the symbol
                else
                {
                    outStart = 0;
                }
            }
            else
            {
                outStart = 0;
            }

            // Get unit location
            int lLengthWithSymbol = inText.IndexOf("[");

            // If a unit symbol is present
            if (lLengthWithSymbol >= 0 && lLengthWithSymbol < inText.Length - 1)
            {   // Skip ' ' characters
                for (int i = lLengthWithSymbol - 1; i >= 0; --i)
                {
                    if (inText[i] != ' ')
                    {
                        break;
                    }
                    lLengthWithSymbol--;
                }
            }
            else
            {   // The text does not contain the symbol
                lLengthWithSymbol = inText.Length;
            }

            // This can be negative when '[' comes before the value start; callers get the raw
            // difference.
            outLength = lLengthWithSymbol - outStart;
        }

        /// <summary>
        /// Draws a CheckBox by using its state.
        /// </summary>
        /// <param name="inGraphics">Graphic context used for drawing.</param>
        /// <param name="inLocation">Location of the CheckBox.</param>
        /// <param name="inState">State used to draw the CheckBox.</param>
        public static void DrawCheckBox(Graphics inGraphics, Point inLocation, System.Windows.Forms.VisualStyles.CheckBoxState inState)
        {
            // Select icon in the resources
            Icon lIcon;
            // Base icon size is 16 pixels, scaled for DPI.
            int lSizeRect = SX.Drawing.DpiHelper.MultiplyByScaleFactor(16);
            Size lSize = new Size(lSizeRect, lSizeRect);
            // Normal, hot and pressed states share one icon chosen by theme. Disabled icons have a
            // single variant for both themes.
            string lSuffix = Application.IsUsingDarkTheme ? ".Dark.ico" : ".Light.ico";

            switch (inState)
            {
                case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Checked.Disabled.ico", lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal:
                case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Checked" + lSuffix, lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Checked" + lSuffix, lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal:
                case System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Mixed" + lSuffix, lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Mixed.Disabled.ico", lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Mixed" + lSuffix, lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Unchecked.Disabled.ico", lSize);
                    break;
                case System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedPressed:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Unchecked" + lSuffix, lSize);
                    break;
                // UncheckedNormal, UncheckedHot and any unknown state draw the unchecked icon.
                default:
                    lIcon = ResourceDictionary.GetIconWithExtension(typeof(CheckBox), "Unchecked" + lSuffix, lSize);
                    break;
            }

            // Draws the icon
            inGraphics.DrawIcon(lIcon, new Rectangle(inLocation, lSize));
        }

        /// <summary>
        /// Draws a RadioButton by using its state.
        /// </summary>
        /// <param name="inGraphics">Graphic context used for drawing.</param>
        /// <param name="inLocation">Location of the RadioButton.</param>
        /// <param name="inState">State used to draw the RadioButton.</param>
        public static void DrawRadioButton(Graphics inGraphics, Point inLocation, System.Windows.Forms.VisualStyles.RadioButtonState inState)
        {
            // Without visual styles this falls back to classic drawing at a 13-pixel glyph scaled
            // for DPI. Unchecked normal and hot states keep ButtonState.Normal.
            if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                System.Windows.Forms.RadioButtonRenderer.DrawRadioButton(inGraphics, inLocation, inState);
            }
            else
            {
                ButtonState lButtonState = ButtonState.Normal;
                switch (inState)
                {
                    case System.Windows.Forms.VisualStyles.RadioButtonState.CheckedDisabled:
                        lButtonState = ButtonState.Checked | ButtonState.Inactive;
                        break;
                    case System.Windows.Forms.VisualStyles.RadioButtonState.CheckedHot:
                    case System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal:
                        lButtonState = ButtonState.Checked;
                        break;
                    case System.Windows.Forms.VisualStyles.RadioButtonState.CheckedPressed:
                        lButtonState = ButtonState.Checked | ButtonState.Pushed;
                        break;
                    case System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedDisabled:
                        lButtonState = ButtonState.Inactive;
                        break;
                    case System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedPressed:
                        lButtonState = ButtonState.Pushed;
                        break;
                }

                int lSizeRect = SX.Drawing.DpiHelper.MultiplyByScaleFactor(13);
                ControlPaint.DrawRadioButton(inGraphics, new Rectangle(inLocation.X, inLocation.Y, lSizeRect, lSizeRect), lButtonState);
            }
        }

        internal static bool ProcessCmdKeyForHelp(IKeyForHelpControl inControl, ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Handles key-down messages only; the value is WM_KEYDOWN.
            if (msg.Msg == 0x100) // WinAPI.WM_KEYDOWN
            {
                // With checking on, Ctrl+F1 shows the control's help key instead of opening help.
                if (Checking.IsOn && keyData == (System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control))
                {
                    string lControlKeyForHelp = GetControlKeyForHelp(inControl);
                    if (!string.IsNullOrEmpty(lControlKeyForHelp))
                    {
                        ShowActiveCommand lShowActiveCommand = new ShowActiveCommand(lControlKeyForHelp);
                        lShowActiveCommand.DoInvoke();
                        return true;
                    }
                }
                else if (keyData == System.Windows.Forms.Keys.F1)
                {
                    string lControlKeyForHelp = GetControlKeyForHelp(inControl);
                    if (!string.IsNullOrEmpty(lControlKeyForHelp))
                    {
                        // Composes the help key for the next call to keyForHelp looking for a valid help
                        string lKeyForHelp = null;
                        Command lCommand = Application.ActiveCommand;
                        // With an active command that has a help key, the key becomes
                        // "command.control", and there is no fallback to the control key alone. A
                        // false return leaves the key for normal processing when no localized help
                        // exists.
                        if (lCommand != null && !string.IsNullOrEmpty(lCommand.KeyForHelp))
                        {
                            lKeyForHelp = lCommand.KeyForHelp + "." + lControlKeyForHelp;
                            if (HelpCommand.GetLocalizedHelpPath(lKeyForHelp) == null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            lKeyForHelp = lControlKeyForHelp;
                            if (HelpCommand.GetLocalizedHelpPath(lKeyForHelp) == null)
                            {
                                return false;
                            }
                        }

                        if (!string.IsNullOrEmpty(lKeyForHelp))
                        {
                            HelpCommand lHelpCommand = new HelpCommand(lKeyForHelp);
                            lHelpCommand.DoInvoke();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static string GetControlKeyForHelp(IKeyForHelpControl inControl)
        {
            string lControlKeyForHelp = null;
            // Climbs from the control to the nearest key that is not null, and stops at a Dialog
            // so that keys outside the dialog are never used. An empty string also ends the climb.
            for (System.Windows.Forms.Control lControl = (System.Windows.Forms.Control)inControl; lControl != null; lControl = lControl.Parent)
            {
                if (lControl is Dialog)
                {
                    // Founds a dialog. Stop here
                    break;
                }
                IKeyForHelpControl lKeyForHelpControl = lControl as IKeyForHelpControl;
                if (lKeyForHelpControl != null)
                {
                    lControlKeyForHelp = lKeyForHelpControl.ControlKeyForHelp;
                }
                if (lControlKeyForHelp != null)
                {
                    break;
                }
            }
            return lControlKeyForHelp;
        }

        public static string GetNameForTrace(System.Windows.Forms.Control inControl)
        {
            if (string.IsNullOrEmpty(inControl.Name))
            {
                return inControl.GetType().Name + " (No name)";
            }
            else
            {
                return inControl.Name;
            }
        }

        #region Clear button

        public static Bitmap GetClearButtonBitmap(Size inDesiredSize)
        {
            return ResourceDictionary.GetResourceBitmap(typeof(Tools), "ClearButton.ico", inDesiredSize);
        }

        #endregion Clear button
    }
}
