using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.TX.Properties;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Dialogs
{
    public static class Tools
    {
        /// <summary>
        /// Searches for the first parent Dialog of the specified Control.
        /// </summary>
        /// <param name="inControl">The control.</param>
        /// <returns>The parent Dialog, null if none.</returns>
        internal static Dialog SearchParentDialog(Control inControl)
        {
            // A Dialog passed in is returned itself rather than its parent.
            if (inControl is Dialog)
                return inControl as Dialog;

            // Walks up the parent chain and returns the nearest ancestor Dialog, or null at the
            // top. A null control throws when its Parent is read.
            for (Control parent = inControl.Parent; parent != null; parent = parent.Parent)
            {
                Dialog parentDialog = parent as Dialog;
                if (parentDialog != null)
                    return parentDialog;
            }
            return null;
        }

        internal static void SuspendDialog(Dialog inOldDialog, Dialog inNewDialog)
        {
            DialogPane oldPaneDialog = inOldDialog as DialogPane;
            DialogPane newPaneDialog = inNewDialog as DialogPane;

            // The old dialog is hidden whenever the new one is a DialogPane, or when the two are
            // neighbours through NextDialog or PreviousDialog. The middle clause also needs a
            // pane, so it adds no case of its own.
            if ((newPaneDialog != null) || ((oldPaneDialog != null) && (newPaneDialog != null)
                && (oldPaneDialog.DisplayMode != DialogDisplayMode.Hidden)
                && (newPaneDialog.DisplayMode != DialogDisplayMode.Hidden))
                || ((inOldDialog.NextDialog == inNewDialog) || (inOldDialog.PreviousDialog == inNewDialog)))
            {
                inOldDialog.SuspendState = SuspendState.Hidden;
                return;
            }
            // An old dialog already marked Hidden keeps that state; any other state is reset to
            // Default.
            if (inOldDialog.SuspendState != SuspendState.Hidden)
                inOldDialog.SuspendState = SuspendState.Default;
        }

        /// <summary>
        /// Gets the bitmap of the OK icon.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        /// <returns>BitMap</returns>
        public static Bitmap GetOkBitmap(Size inDesiredSize)
        {
            return GetOkBitmap(inDesiredSize, false);
        }

        /// <summary>
        /// Gets the bitmap of the OK icon.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        /// <param name="inAddProtectionKeyIcon">if set to <c>true</c> [in add protection key icon].</param>
        /// <returns>BitMap</returns>
        public static Bitmap GetOkBitmap(Size inDesiredSize, Boolean inAddProtectionKeyIcon)
        {
            // Without an OK icon, no overlay is drawn and null is returned.
            Bitmap okBitmap = GetBitmap("OK", inDesiredSize);
            if (okBitmap == null)
                return null;

            if (inAddProtectionKeyIcon)
            {
                // Drawing onto a resized copy leaves the loaded OK bitmap unchanged.
                Bitmap bitmap = new Bitmap(okBitmap, inDesiredSize);

                // The protection icon is drawn at the top-left corner, over the OK image.
                using (Graphics grfx = Graphics.FromImage(bitmap))
                    grfx.DrawIcon(Command.GetProtectionIcon(inDesiredSize), 0, 0);

                okBitmap = bitmap;
            }
            return okBitmap;
        }

        /// <summary>
        /// Gets the bitmap of the Cancel icon.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        public static Bitmap GetCancelBitmap(Size inDesiredSize)
        {
            return GetBitmap("Cancel", inDesiredSize);
        }

        /// <summary>
        /// Gets a bitmap of a next arrow.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        public static Bitmap GetNextBitmap(Size inDesiredSize)
        {
            return GetBitmap("Next", inDesiredSize);
        }

        /// <summary>
        /// Gets a bitmap of a last arrow.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        public static Bitmap GetLastBitmap(Size inDesiredSize)
        {
            return GetBitmap("Last", inDesiredSize);
        }

        /// <summary>
        /// Gets a bitmap of a previous arrow.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        public static Bitmap GetPreviousBitmap(Size inDesiredSize)
        {
            return GetBitmap("Previous", inDesiredSize);
        }
        
        /// <summary>
        /// Gets a bitmap of a first arrow.
        /// </summary>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        public static Bitmap GetFirstBitmap(Size inDesiredSize)
        {
            return GetBitmap("First", inDesiredSize);
        }

        public static Bitmap GetPinInBitmap(Size inDesiredSize)
        {
            return GetBitmap("PinIn", inDesiredSize);
        }

        public static Bitmap GetPinOffBitmap(Size inDesiredSize)
        {
            return GetBitmap("PinOff", inDesiredSize);
        }

        public static Bitmap GetPreviewOnBitmap(Size inDesiredSize)
        {
            return GetBitmap("PreviewOn", inDesiredSize);
        }

        public static Bitmap GetPreviewOffBitmap(Size inDesiredSize)
        {
            return GetBitmap("PreviewOff", inDesiredSize);
        }

        public static Bitmap GetHelpBitmap(Size inDesiredSize)
        {
            return GetBitmap("Help", inDesiredSize);
        }

        public static Bitmap GetErrorBitmap(Size inDesiredSize)
        {
            // Unlike the other icons, the error icon is looked up against the Resources type.
            return GetBitmap(typeof(Resources), "Error", inDesiredSize);
        }

        /// <summary>
        /// Gets the bitmap of the given name.
        /// </summary>
        /// <param name="inIconName">Icon's name.</param>
        /// <param name="inDesiredSize">Size of the bitmap.</param>
        private static Bitmap GetBitmap(String inIconName, Size inDesiredSize)
        {
            // Most button icons are looked up against the Tools type, by name with an ".ico"
            // extension added.
            return GetBitmap(typeof(Tools), inIconName, inDesiredSize);
        }

        private static Bitmap GetBitmap(Type inType, String inIconName, Size inDesiredSize)
        {
            Icon icon = ResourceDictionary.GetIconWithExtension(inType, inIconName + ".ico", inDesiredSize);
            // This throws if the icon lookup returns null, so the null check in GetOkBitmap never
            // runs for a missing icon.
            return icon.ToBitmap();
        }

        /// <summary>
        /// Searches for the first parent PropertyProviderDialog of the specified Control.
        /// </summary>
        /// <param name="inControl">The control.</param>
        /// <returns>The parent PropertyProviderDialog, null if none.</returns>
        internal static IPropertyProviderDialog SearchParentPropertyProviderDialog(Control inControl)
        {
            // Same search as SearchParentDialog, but it matches the interface, so any control type
            // that implements it qualifies.
            if (inControl is IPropertyProviderDialog)
                return inControl as IPropertyProviderDialog;

            for (Control parent = inControl.Parent; parent != null; parent = parent.Parent)
            {
                IPropertyProviderDialog parentDialog = parent as IPropertyProviderDialog;
                if (parentDialog != null)
                    return parentDialog;
            }
            return null;
        }

        public static void GetValidProperties(IPropertyProviderDialog inDialog, UniversalPropertyList outProperties)
        {
            // With no dialog, the caller's list is emptied rather than left with its old contents.
            if (inDialog == null)
            {
                outProperties.Clear();
                return;
            }

            inDialog.GetProperties(outProperties);
            // Sorting must come before removing duplicates, because RemoveMultiplesSorted expects
            // equal items to be next to each other.
            outProperties.Sort(UniversalPropertyLocalizedNameComparer.Default);
            // Properties whose localized names differ only in case count as duplicates under the
            // current culture.
            ListBooleanOperator.RemoveMultiplesSorted(outProperties, UniversalPropertyLocalizedNameComparer.Default);
        }

        /// <summary>
        /// Orders and equates properties by localized name using current-culture, case-insensitive
        /// rules. Compare, Equals and GetHashCode must keep using the same comparer so that
        /// sorting, equality and hashing agree.
        /// </summary>
        private sealed class UniversalPropertyLocalizedNameComparer : IComparer<UniversalProperty>, IEqualityComparer<UniversalProperty>
        {
            public static readonly UniversalPropertyLocalizedNameComparer Default = new UniversalPropertyLocalizedNameComparer();

            public Int32 Compare(UniversalProperty inP1, UniversalProperty inP2)
            {
                return StringComparer.CurrentCultureIgnoreCase.Compare(inP1.LocalizedName, inP2.LocalizedName);
            }
            public Boolean Equals(UniversalProperty inP1, UniversalProperty inP2)
            {
                return StringComparer.CurrentCultureIgnoreCase.Equals(inP1.LocalizedName, inP2.LocalizedName);
            }
            public Int32 GetHashCode(UniversalProperty inP)
            {
                return StringComparer.CurrentCultureIgnoreCase.GetHashCode(inP.LocalizedName);
            }
        }
    }
}
