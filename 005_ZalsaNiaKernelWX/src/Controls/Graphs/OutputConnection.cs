/*
 * Represents a graph connection that supplies a value: it takes output colors from the theme,
 * places its label right of the handle, refuses links to other outputs, tracks attached links and
 * reads its value from DataGraphNode.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace ZalsaNia.Kernel.WX.Controls.Graphs;

public class OutputConnection : ConnectionBase
{
  #region Constructors
  public OutputConnection(string inText) : this(inText, false)
  {
  }

  internal OutputConnection(string inText, bool inIsGraphInternal) : base(inText, inIsGraphInternal)
  {
  }
  #endregion

  #region Properties
  /// <summary>
  /// Each color is looked up in the current theme by key, falling back to black, or red for the hot
  /// variants.
  /// </summary>
  public override Color HandleColor => (Color)ThemeManager.CurrentTheme.GetColor("graph_output_handle", global::ZalsaNia.Kernel.SX.Drawing.Color.Black);
  public override Color HotHandleColor => (Color)ThemeManager.CurrentTheme.GetColor("graph_output_hothandle", global::ZalsaNia.Kernel.SX.Drawing.Color.Red);
  public override Color TextColor => (Color)ThemeManager.CurrentTheme.GetColor("graph_output_text", global::ZalsaNia.Kernel.SX.Drawing.Color.Black);
  public override Color HotTextColor => (Color)ThemeManager.CurrentTheme.GetColor("graph_output_hottext", global::ZalsaNia.Kernel.SX.Drawing.Color.Red);
  public override Point TextLocation
  {
    get
    {
      Point p = clientRectangle.Location;
      // The label sits past the handle radius plus a 5-unit gap; with Radius 6, a location of (10,
      // 20) becomes (21, 20).
      p.Offset(Radius + 5, 0);
      return p;
    }
  }
  #endregion

  #region Methods
  public override bool IsTypeCompatible(ConnectionBase inConnection)
  {
    // Output-to-output pairs fail even when the base check passes.
    return base.IsTypeCompatible(inConnection) && !(inConnection is OutputConnection);
  }

  public void AddLink(DataGraphLink inLink)
  {
    links.Add(inLink);
  }

  public void RemoveLink(DataGraphLink inLink)
  {
    links.Remove(inLink);
  }

  public override object GetValue()
  {
    return DataGraphNode.GetValue();
  }
  #endregion

  #region Fields
  private List<DataGraphLink> links = new();
  #endregion
}
