#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents the header of a <see cref="DataGridViewColumn"/>
    /// containing an image, adjusted to the screen resolution.
    /// </summary>
    public sealed class DataGridViewImageColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DataGridViewImageColumnHeaderCell"/>.
        /// </summary>
        /// <param name="inClassType">The type for which the image is extracted from the resources.</param>
        /// <param name="inExtensionName">The name of the image resource.</param>
        /// <param name="inToolTipText">The tooltip text of the header.</param>
        public DataGridViewImageColumnHeaderCell(Type inClassType, string inExtensionName, string inToolTipText)
        {
            // The 16x16 logical size is scaled to the screen resolution, so at 150% scaling the
            // bitmap is 24x24.
            Size bmpSize = DpiHelper.GetScaledBitmapSize(new Size(16, 16));
            this.image = ResourceDictionary.GetResourceBitmap(inClassType, inExtensionName, bmpSize);

            // An empty value keeps the base painter from drawing any caption text over the icon.
            this.Value = string.Empty;
            this.ToolTipText = inToolTipText;
        }

        // Fields

        private Image image;

        // Overriden methods

        /// <summary>
        /// Paints the header.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics inGraphics,
                                      System.Drawing.Rectangle inClipBounds,
                                      System.Drawing.Rectangle inCellBounds,
                                      int inRowIndex,
                                      DataGridViewElementStates inDataGridViewElementState,
                                      object inValue,
                                      object inFormattedValue,
                                      string inErrorText,
                                      System.Windows.Forms.DataGridViewCellStyle inCellStyle,
                                      DataGridViewAdvancedBorderStyle inAdvancedBorderStyle,
                                      DataGridViewPaintParts inPaintParts)
        {
            // The base paints background, borders and selection first, so the icon drawn
            // afterwards stays on top.
            base.Paint(inGraphics, inClipBounds, inCellBounds, inRowIndex, inDataGridViewElementState, inValue,
                inFormattedValue, inErrorText, inCellStyle, inAdvancedBorderStyle, inPaintParts);

            // Centres the icon: a 100x24 cell with a 16x16 icon puts it at offset (42, 4); integer
            // division rounds down by one pixel on odd remainders.
            Point imageLocation = new Point(inCellBounds.X + (inCellBounds.Width - this.image.Width) / 2,
                                            inCellBounds.Y + (inCellBounds.Height - this.image.Height) / 2);

            inGraphics.DrawImage(this.image, imageLocation);
        }
    }
}
