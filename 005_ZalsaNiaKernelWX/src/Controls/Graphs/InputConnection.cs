/*
 * Represents the receiving end of a graph connection: it takes theme colours with fixed fallbacks,
 * places its label left of its handle, rejects pairing with another input, and reads its value
 * through its link's output.
 */
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
 public class InputConnection : ConnectionBase
 {
  private DataGraphLink link;

  public InputConnection(string inText) : this(inText, false)
  {

  }

  internal InputConnection(string inText, bool inIsGraphInternal) : base(inText, inIsGraphInternal)
  {
   textFont = new Font(ZalsaNia.Kernel.WX.Application.Window.Font, FontStyle.Regular); ;
  }

  public override Color HandleColor
  {
   get
   {
    return (Color)ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("graph_input_handle", ZalsaNia.Kernel.SX.Drawing.Color.Black);
   }
  }

  public override Color HotHandleColor
  {
   get
   {
    return (Color)ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("graph_input_hothandle", ZalsaNia.Kernel.SX.Drawing.Color.Red);
   }
  }

  public override Color TextColor
  {
   get
   {
    return (Color)ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("graph_input_text", ZalsaNia.Kernel.SX.Drawing.Color.Black);
   }
  }

  public override Color HotTextColor
  {
   get
   {
    return (Color)ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("graph_input_hottext", ZalsaNia.Kernel.SX.Drawing.Color.Red);
   }
  }

  public override Point TextLocation
  {
   get
   {
    // Places the label so it ends 5 pixels left of the handle: with the handle at X=100 and a
    // 40-pixel-wide label, the text starts at X=55.
    return new Point(clientRectangle.Location.X - (int)textSize.Width - 5, clientRectangle.Location.Y);
   }
  }

  public DataGraphLink Link
  {
   get
   {
    return link;
   }
   set
   {
    link = value;
   }
  }

  public override bool IsTypeCompatible(ConnectionBase inConnection)
  {
   if (!base.IsTypeCompatible(inConnection))
   {
    return false;
   }
   // After the base checks pass, this rejects input-to-input pairs.
   if (inConnection is InputConnection)
   {
    return false;
   }
   return true;
  }

  public override object GetValue()
  {
   // Returns null when unlinked or when the link is graph-internal; otherwise it reads the value
   // from the link's output on each call.
   if (link == null)
   {
    return null;
   }
   if (link.isGraphInternal)
   {
    return null;
   }
   return link.Output.GetValue();
  }
 }
}
