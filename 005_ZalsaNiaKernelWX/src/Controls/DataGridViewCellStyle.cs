/*
 * Holds a shared, replaceable default cell style in the static Current property, plus two extra
 * foreground colours for editable and read-only cells.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
  public sealed class DataGridViewCellStyle : System.Windows.Forms.DataGridViewCellStyle
  {
    private static DataGridViewCellStyle current = new DataGridViewCellStyle();
    public static DataGridViewCellStyle Current { get { return current; } set { current = value; } }

    /// <summary>
    /// ForeColor comes from Drawing.Colors.DialogTextColor, and both extra colours are copied from
    /// it, so all three match until someone assigns them separately.
    /// </summary>
    public DataGridViewCellStyle() : base()
    {
      ForeColor = Drawing.Colors.DialogTextColor;
      editableForeColor = ForeColor;
      readOnlyForeColor = ForeColor;
    }

    private Color editableForeColor;
    public Color EditableForeColor { get { return editableForeColor; } set { editableForeColor = value; } }

    private Color readOnlyForeColor;
    public Color ReadOnlyForeColor { get { return readOnlyForeColor; } set { readOnlyForeColor = value; } }
  }
}
