/*
 * Provides a grid cell whose content is one of two images, chosen by the inherited Checked state.
 * Paint fills the background, draws the border and centres the chosen image, greying it out when
 * the cell is read-only. Clone carries both image references over to the copy. The IControl
 * members return fixed values so the cell can be used where a control is expected. GetBitmap
 * scales the current image to the size requested by a caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
  public sealed class DataGridViewCheckableImageCell : DataGridViewCheckableCell, IBitmapProvider, IControl
  {
    private Image checkedImage;
    private Image uncheckedImage;

    public DataGridViewCheckableImageCell() : base()
    {
    }

    /// <summary>
    /// Which image is returned follows Checked: CheckedImage when it is true, UncheckedImage
    /// otherwise.
    /// </summary>
    public Image Image { get { return Checked ? CheckedImage : UncheckedImage; } }
    public Image CheckedImage { get { return checkedImage; } set { checkedImage = value; } }
    public Image UncheckedImage { get { return uncheckedImage; } set { uncheckedImage = value; } }

    protected override bool DrawsControl { get { return false; } }

    #region IControl Members

    public event EventHandler IsShownChanged;
    /// <summary>
    /// The getter always returns true. The setter stores nothing; it only raises IsShownChanged.
    /// </summary>
    public bool IsShown { get { return true; } set { if (IsShownChanged != null) IsShownChanged(this, EventArgs.Empty); } }

    public bool Enabled { get { return true; } set { } }

    public Dialogs.Dialog Dialog { get { return null; } }

    public bool IsDesigned { get { return false; } }

    public PaneTitle PaneTitle { get { return null; } set { } }

    #endregion IControl Members

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (ContextMenuStrip != null)
        {
          ContextMenuStrip.Dispose();
          ContextMenuStrip = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Only the image references are copied, so the original and the clone draw the same Image
    /// objects.
    /// </summary>
    public override object Clone()
    {
      DataGridViewCheckableImageCell dataGridViewCheckableImageCell = (DataGridViewCheckableImageCell)base.Clone();

      dataGridViewCheckableImageCell.CheckedImage = CheckedImage;
      dataGridViewCheckableImageCell.UncheckedImage = UncheckedImage;

      return dataGridViewCheckableImageCell;
    }

    protected override void Paint(Graphics inGraphics, Rectangle inClipBounds, Rectangle inCellBounds, int inRowIndex, DataGridViewElementStates inCellState, object inValue, object inFormattedValue, string inErrorText, System.Windows.Forms.DataGridViewCellStyle inCellStyle, DataGridViewAdvancedBorderStyle inAdvancedBorderStyle, DataGridViewPaintParts inPaintParts)
    {
      // The whole cell rectangle is filled with the style's back colour before the border and
      // image are drawn, so nothing from an earlier paint shows through.
      using (SolidBrush solidBrush = new SolidBrush(inCellStyle.BackColor))
      {
        inGraphics.FillRectangle(solidBrush, inCellBounds);
      }

      PaintBorder(inGraphics, inClipBounds, inCellBounds, inCellStyle, inAdvancedBorderStyle);

      // The centring offsets use integer division. For a cell at (10,5) sized 100x20 and a 16x16
      // image, the image is drawn at x = 10+50-8 = 52 and y = 5+10-8 = 7.
      Image image = Image;

      // Read-only cells use ControlPaint.DrawImageDisabled, which draws a greyed version of the
      // image against the back colour. Editable cells get the image drawn unscaled.
      if (ReadOnly)
      {
        ControlPaint.DrawImageDisabled(inGraphics, image, inCellBounds.Left + inCellBounds.Width / 2 - image.Width / 2, inCellBounds.Top + inCellBounds.Height / 2 - image.Height / 2, inCellStyle.BackColor);
      }
      else
      {
        inGraphics.DrawImageUnscaled(image, inCellBounds.Left + inCellBounds.Width / 2 - image.Width / 2, inCellBounds.Top + inCellBounds.Height / 2 - image.Height / 2);
      }
    }

    #region IBitmapProvider Members

    public System.Drawing.Bitmap GetBitmap(BitmapSize inSize)
    {
      // The new Bitmap is stretched to the size that SX.Drawing.Bitmap.GetSize returns for inSize,
      // whatever the source image's own size.
      return new System.Drawing.Bitmap(Image, SX.Drawing.Bitmap.GetSize(inSize));
    }

    #endregion IBitmapProvider Members
  }
}
