/*
 * Draws and hit-tests a link from an OutputConnection to an InputConnection. The constructor
 * registers the link with both ends and fixes its extent once: a rectangle at the input's
 * location, sized by the absolute distance between the two connection extents. The link counts as
 * hovered when the cursor, mapped through the shared DataGraphControl view, lies over either
 * connection, and painting picks its color from that state.
 */
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
  public class DataGraphLink : GraphControlBase, System.IEquatable<DataGraphLink>
  {
    private InputConnection input;
    private OutputConnection output;
    private Rectangle extent;
    /// <summary>
    /// Theme colors: hoverLinkColor when a connected node is hovered but the link is not,
    /// hotLinkColor when the link itself is hovered, and linkColor otherwise.
    /// </summary>
    private Color linkColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_link", ZalsaNia.Kernel.SX.Drawing.Color.Black);
    private Color hoverLinkColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_hoverlink", ZalsaNia.Kernel.SX.Drawing.Color.Red);
    private Color hotLinkColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_hotlink", ZalsaNia.Kernel.SX.Drawing.Color.Red);

    public DataGraphLink(OutputConnection inOutput, InputConnection inInput, bool inIsGraphInternal)
      : base(inIsGraphInternal)
    {
      input = inInput;
      output = inOutput;
      inOutput.AddLink(this);
      inInput.Link = this;
      extent = new Rectangle(input.Extent.Location, new Size((int)System.Math.Abs(output.Extent.X - input.Extent.X), (int)System.Math.Abs(output.Extent.Y - input.Extent.Y)));
    }

    public InputConnection Input
    {
      get { return input; }
    }

    public OutputConnection Output
    {
      get { return output; }
    }

    public override Rectangle Extent
    {
      get { return extent; }
    }

    /// <summary>
    /// Draws a line two DPI-scaled units wide between the connection centers. It then draws a
    /// filled circle over each endpoint, slightly larger than the handle radius and shifted one
    /// unit up and left.
    /// </summary>
    public override void Paint(Graphics g)
    {
      if (isGraphInternal)
        return;

      bool isNodeHovered = input.DataGraphNode.IsMouseEntered || output.DataGraphNode.IsMouseEntered;
      Color drawcolor;
      if (isNodeHovered && !isMouseEntered) {
        drawcolor = hoverLinkColor;
      } else if (isMouseEntered) {
        drawcolor = hotLinkColor;
      } else {
        drawcolor = linkColor;
      }
      using (Pen linkPen = new Pen(drawcolor, DpiHelper.MultiplyByScaleFactor(2)))
        ConnectionBase.PaintLink(g, linkPen, output.Center, input.Center);

      using (Brush brush = new SolidBrush(isMouseEntered ? input.HotHandleColor : input.HandleColor))
      {
        int diameter = input.Radius + DpiHelper.MultiplyByScaleFactor(2);
        g.FillEllipse(brush, input.ClientRectangle.X - 1, input.ClientRectangle.Y - 1, diameter, diameter);
        g.FillEllipse(brush, output.ClientRectangle.X - 1, output.ClientRectangle.Y - 1, diameter, diameter);
      }
    }

    /// <summary>
    /// Returns false only when the link was not hovered and the cursor is outside both connections;
    /// any other case returns true. Entering and leaving are handed to MouseEnter and MouseLeave.
    /// </summary>
    public override bool MouseMove(MouseEventArgs e)
    {
      bool containsPoint = input.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)) ||
                           output.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
                           
      if (!isMouseEntered && !containsPoint)
        return false;
      else if (isMouseEntered && !containsPoint)
      {
        MouseLeave(e);
        return true;
      }
      else if (!isMouseEntered & containsPoint)
      {
        MouseEnter(e);
        return true;
      }

      return true;
    }

    public override bool MouseEnter(MouseEventArgs e)
    {
      if (isMouseEntered || !input.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)) && !output.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
        return false;

      isMouseEntered = true;
      return true;
    }

    public override bool MouseLeave(MouseEventArgs e)
    {
      if (!isMouseEntered || input.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)) && output.Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
        return false;

      isMouseEntered = false;
      return true;
    }

    /// <summary>
    /// Links do not react to presses or releases, so these report the event as unhandled.
    /// </summary>
    public override bool MouseDown(MouseEventArgs e)
    {
      return false;
    }

    public override bool MouseUp(MouseEventArgs e)
    {
      return false;
    }
    
    public override void MouseClick(MouseEventArgs e)
    {
      
    }
    #region IEquatable
    /// <summary>
    /// Defers to the base equality.
    /// </summary>
    public bool Equals(DataGraphLink other)
    {
      return base.Equals(other);
    }
    #endregion
  }
}
