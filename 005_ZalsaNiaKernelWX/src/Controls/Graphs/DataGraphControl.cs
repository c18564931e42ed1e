/*
 * Hosts an interactive node graph editor: it paints a gradient background, then draws every node
 * and link of the attached DataGraphView under a shared view transform, and forwards mouse events
 * to those elements. The view transform is MoveMatrix (the pan) followed by ScaleMatrix (the
 * zoom). Both matrices, together with the drag and mouse flags, live in static fields, so every
 * instance and the graph elements read the same state, and each new control resets it. A
 * right-button drag pans the view and the wheel zooms around the cursor. A right click without a
 * drag opens a context menu for searching and inserting node templates, and Delete removes the
 * selected node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.SX.Collections.Extensions;
using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;
using Color = System.Drawing.Color;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using Math = System.Math;
using ToolStripLabel = ZalsaNia.Kernel.WX.ToolStrips.ToolStripLabel;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using ToolStripSeparator = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;
using ToolStripTextBox = ZalsaNia.Kernel.WX.ToolStrips.ToolStripTextBox;
using Font = System.Drawing.Font;
using Environment = System.Environment;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
  public class DataGraphControl : UserControl
  {
    /// <summary>
    /// While non-null, right-button movement is forwarded to the graph elements instead of panning.
    /// </summary>
    public static DataGraphNode DraggedNode;
    
    /// <summary>
    /// Endpoints of a link being dragged; CreateLink pairs DraggedLinkSource with
    /// DraggedLinkHoverDestination and then clears both.
    /// </summary>
    public static ConnectionBase DraggedLinkSource;
    
    public static ConnectionBase DraggedLinkHoverDestination;
    
    /// <summary>
    /// Set only by a right-button press. A later release with it still set opens the context menu,
    /// and a pan longer than the drag threshold clears it first.
    /// </summary>
    public static bool IsMouseDown;
    
    /// <summary>
    /// Tells OnPaint to clear mouseDownPositionDelta after applying it once, so a wheel correction
    /// is not applied again on later paints.
    /// </summary>
    public static bool IsMouseWheel;
    
    /// <summary>
    /// True from the first right-button move of a pan until the next mouse release.
    /// </summary>
    public static bool IsPanning;
    public static bool IsDebug;
    /// <summary>
    /// ViewMatrix maps graph coordinates to client coordinates and is rebuilt by BuildMatrices from
    /// MoveMatrix and ScaleMatrix; ZoomFactor is the uniform scale.
    /// </summary>
    public static Matrix ViewMatrix;
    public static Matrix ScaleMatrix;
    public static Matrix MoveMatrix;
    public static float ZoomFactor;
    public static PointF ZoomCenter;

    /// <summary>
    /// Inverse-scaled point where the current pan started; Point.Empty means no pan is in progress.
    /// </summary>
    private PointF dragPt;
    /// <summary>
    /// Pan offset, in inverse-scaled units, that OnPaint appends to MoveMatrix on the next paint.
    /// </summary>
    private PointF mouseDownPositionDelta;
    private DataGraphView dataGraphView;
    private ContextMenuStrip contextMenu;
    private Color backTopColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_backtop", ZalsaNia.Kernel.SX.Drawing.Color.White);
    private Color backBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_backbottom", ZalsaNia.Kernel.SX.Drawing.Color.LightGray);
    /// <summary>
    /// Zoom bounds passed to Fit by the wheel handler; reset zoom uses minScaleFactor as its floor.
    /// </summary>
    private float minScaleFactor = 0.4f;
    private float maxScaleFactor = 3;

    /// <summary>
    /// Builds a new menu on each call and shows it just above and to the left of the cursor. It
    /// holds a search box, the category submenus from the view, one hidden flat entry per node
    /// template, and the zoom and clear commands.
    /// </summary>
    private void ShowContextMenu()
    {
      contextMenu = new ContextMenuStrip();

      ToolStripLabel filterLbl = new ToolStripLabel(Resources.Manager.GetString("Search a node:"));
      contextMenu.Items.Add(filterLbl);

      ToolStripTextBox filterTxt = new ToolStripTextBox();
      // Return, Tab or Down moves focus from the search box to the first visible menu item in menu
      // order, so filtered results can be picked with the keyboard.
      filterTxt.KeyDown += (s, ev) =>
                           {
                             if (ev.KeyCode == Keys.Return || ev.KeyCode == Keys.Tab || ev.KeyCode == Keys.Down)
                             {
                               foreach (object item in contextMenu.Items)
                               {
                                 ToolStripMenuItem itm = item as ToolStripMenuItem;
                                 if (itm != null)
                                 {
                                   if (itm.Visible)
                                   {
                                     itm.Select();
                                     break;
                                   }
                                 }
                               }      
                               contextMenu.Focus();
                             }
                           };
      filterTxt.KeyUp += (s, ev) =>
                         {
                           // An empty filter restores the unfiltered layout: separators and items
                           // without a DataGraphNode tag become visible, and the flat per-template
                           // entries are hidden.
                           if (filterTxt.TextLength == 0)
                           {
                             foreach (object item in contextMenu.Items)
                             {
                               ToolStripSeparator separatorItm = item as ToolStripSeparator;
                               if (separatorItm != null)
                               {
                                 separatorItm.Visible = true;
                               }
                               else
                               {
                                 ToolStripMenuItem itm = item as ToolStripMenuItem;
                                 if (itm != null)
                                 {
                                   itm.Visible = itm.Tag == null || !(itm.Tag is DataGraphNode);
                                 }
                               }
                             }
                             contextMenu.Update();
                             return;
                           }
                           // With text entered, separators and untagged items such as category
                           // submenus are hidden. Each flat template entry is shown only if its
                           // text contains the filter, ignoring case; for example "add" matches
                           // "Add (Math)".
                           foreach (object item in contextMenu.Items)
                           {
                             ToolStripSeparator separatorItm = item as ToolStripSeparator;
                             if (separatorItm != null)
                             {
                               separatorItm.Visible = false;
                             }
                             else
                             {
                               ToolStripMenuItem itm = item as ToolStripMenuItem;
                               if (itm != null)
                               {
                                 if (itm.Tag == null)
                                 {
                                   itm.Visible = false;
                                 }
                                 else
                                 {
                                   DataGraphNode node = itm.Tag as DataGraphNode;
                                   if (node != null)
                                   {
                                     // When the view allows only one output and an output node
                                     // already exists, an output template is skipped, so it keeps
                                     // whatever visibility it already had.
                                     if (node.CategoryType == DataGraphNodeCategoryType.Output && !dataGraphView.SupportsMultiOutputs)
                                     {
                                       if (dataGraphView.Nodes.FindAll(outputnode => outputnode.CategoryType == DataGraphNodeCategoryType.Output).Count > 0)
                                       {
                                         continue;
                                       }
                                     }
                                     
                                     itm.Visible = itm.Text.IndexOf(filterTxt.Text, StringComparison.InvariantCultureIgnoreCase) > -1;
                                   }
                                 }
                               }
                             }
                           }

                           contextMenu.Update();
                         };
      contextMenu.Items.Add(filterTxt);
      contextMenu.Opened += (s, ev) => { filterTxt.Focus(); };
      contextMenu.AddMenuItem("-");
      
      // A null value in the category map produces a separator at that position.
      Dictionary<string, ToolStripMenuItem> dropDownItemsByCategory = dataGraphView.CategoriesForContextMenu;
      foreach (ToolStripMenuItem dropDownItem in dropDownItemsByCategory.Values)
      { 
        if (dropDownItem == null) {
          contextMenu.AddMenuItem("-");
          continue;
        }

        contextMenu.Add(dropDownItem);
        // Clicking a template inside a category submenu inserts it at the menu's top-left corner,
        // converted to client coordinates. Clicking anything else only selects that item and keeps
        // focus on the menu.
        dropDownItem.DropDownItemClicked += (s, ev) =>
                                           {
                                             DataGraphNode item = ev.ClickedItem.Tag as DataGraphNode;
                                             if (item == null)
                                             {
                                               ev.ClickedItem.Select();
                                               contextMenu.Focus();
                                               return;
                                             }

                                             Point p = PointToClient(contextMenu.Bounds.Location);
                                             dataGraphView.AddNode(item,p);
                                           };
      }

      // A template whose Category has no entry in the map gets no submenu item and is reachable
      // only through the search filter.
      foreach (DataGraphNode nodeTemplate in dataGraphView.NodeTemplates)
      {
        ToolStripMenuItem menuItem = new ToolStripMenuItem(nodeTemplate.Title, nodeTemplate);
			  
        if (dropDownItemsByCategory.ContainsKey(nodeTemplate.Category))
        {
          menuItem.ToolTipText = nodeTemplate.Description;
          dropDownItemsByCategory[nodeTemplate.Category].DropDownItems.Add(menuItem);
        }
      }

      // Each template also gets a top-level entry labelled "Title (Category)", hidden until the
      // search filter reveals it.
      foreach (DataGraphNode nodeTemplate in dataGraphView.NodeTemplates)
      {
        ToolStripMenuItem menuItem = new ToolStripMenuItem(string.Format("{0} ({1})", nodeTemplate.Title, nodeTemplate.Category), nodeTemplate);
        menuItem.Visible = false;
        menuItem.ToolTipText = nodeTemplate.Description;
        contextMenu.Add(menuItem);
      }

      // Handles clicks on top-level items, including the filtered template entries, the same way
      // as the submenu handler.
      contextMenu.ItemClicked += (s, ev) =>
                                 {
                                   DataGraphNode item = ev.ClickedItem.Tag as DataGraphNode;
                                   if (item == null)
                                   {
                                     ev.ClickedItem.Select();
                                     contextMenu.Focus();
                                     return;
                                   }

                                   Point p = PointToClient(contextMenu.Bounds.Location);
                                   dataGraphView.AddNode(item,p);
                                 };

      contextMenu.AddMenuItem("-");
      contextMenu.AddMenuItem(Resources.Manager.GetString("Reset zoom"), null, resetZoomMenuItem_Clicked);
      
      contextMenu.AddMenuItem("-");
      contextMenu.AddMenuItem(Resources.Manager.GetString("Clear content"), null, clearContent_Clicked);

      contextMenu.ShowItemToolTips = true;
      contextMenu.Show(Cursor.Position.X-2, Cursor.Position.Y-2);
    }

    /// <summary>
    /// Maps a client point to graph coordinates through the inverse of ViewMatrix. Because the view
    /// is a translation followed by a scale, the inverse divides by the zoom and then subtracts the
    /// pan. With zoom 2 and a MoveMatrix offset of (10, 0), client (30, 0) becomes (30 / 2 - 10, 0)
    /// = (5, 0).
    /// </summary>
    public static Point ConvertLocationByView(Point inPoint)
    {
      var pts = new[] {new Point(inPoint.X, inPoint.Y)};
      Matrix matrix = ViewMatrix.Clone();
      if (matrix == null) return inPoint;

      matrix.Invert();
      matrix.TransformPoints(pts);
      return pts[0];
    }

    /// <summary>
    /// Undoes only the zoom, not the pan. Panning deltas are measured in these units, so appending
    /// them to MoveMatrix, which is applied before the scale, moves the graph in step with the
    /// cursor.
    /// </summary>
    public static PointF ConvertLocationByInvScale(Point inPoint)
    {
      var pts = new[] { new PointF(inPoint.X, inPoint.Y) };
      Matrix matrix = ScaleMatrix.Clone();
      if (matrix == null) return inPoint;

      matrix.Invert();
      matrix.TransformPoints(pts);
      return pts[0];
    }
    
    /// <summary>
    /// Resets all static interaction state and matrices, so creating a control discards the pan and
    /// zoom of any earlier instance.
    /// </summary>
    public DataGraphControl(DataGraphView inDataGraphView)
    {
      DoubleBuffered = true;

      dataGraphView = inDataGraphView;
      DraggedLinkSource = null;
      DraggedNode = null;
      DraggedLinkHoverDestination = null;
      IsMouseDown = false;

      ZoomFactor = 1;
      ZoomCenter = new PointF(0, 0);
      ViewMatrix = new Matrix();
      MoveMatrix = new Matrix();
      ScaleMatrix = new Matrix();
    }

    [Browsable(false)]
    public DataGraphView DataGraphView
    {
      get { return dataGraphView; }
    }

    public Color BackTopColor
    {
      get { return backTopColor; }
      set { backTopColor = value; }
    }

    public Color BackBottomColor
    {
      get { return backBottomColor; }
      set { backBottomColor = value; }
    }

    /// <summary>
    /// Yields every node and then every link. Painting in this order draws links over nodes, and
    /// mouse events reach nodes before links.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<GraphControlBase> GraphControls
    {
      get
      {
        foreach (var node in dataGraphView.Nodes)
          yield return node;

        foreach (var link in dataGraphView.Links)
          yield return link;
      }
    }

    /// <summary>
    /// Hides Control.MousePosition so that the cursor is given in this control's client coordinates
    /// instead of screen coordinates.
    /// </summary>
    private new Point MousePosition
    {
      get { return PointToClient(Control.MousePosition); }
    }

    /// <summary>
    /// Either end of the drag may be the output. The type checks pick the output side and the input
    /// side whichever way the user dragged, before AddLink is called.
    /// </summary>
    public void CreateLink()
    {
      if (DraggedLinkSource == null || DraggedLinkHoverDestination == null)
        return;

      var output = DraggedLinkSource is OutputConnection ? DraggedLinkSource as OutputConnection : DraggedLinkHoverDestination as OutputConnection;
      var input =  DraggedLinkSource is InputConnection  ? DraggedLinkSource as InputConnection : DraggedLinkHoverDestination as InputConnection;

      dataGraphView.AddLink(output, input);
      DraggedLinkSource = null;
      DraggedLinkHoverDestination = null;
      Invalidate();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      Invalidate();
    }

    /// <summary>
    /// Fills the client area with a vertical gradient from BackTopColor down to BackBottomColor.
    /// This runs before OnPaint sets the view transform, so the background does not pan or zoom.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      e.Graphics.CompositingMode = CompositingMode.SourceOver;
      e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
      e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
      using (var linGradBrush = new LinearGradientBrush(ClientRectangle, backTopColor, backBottomColor, 90))
        e.Graphics.FillRectangle(linGradBrush, ClientRectangle);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // A zero-size client area has nothing to draw.
      if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
        return;

      e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

      // Applies the pending pan or zoom correction to the accumulated pan, then rebuilds the view.
      // Append adds the delta to the existing offset.
      MoveMatrix.Translate(mouseDownPositionDelta.X, mouseDownPositionDelta.Y, MatrixOrder.Append);
      BuildMatrices();
      e.Graphics.Transform = ViewMatrix;
      
      // A wheel correction is applied only once, while pan deltas are recomputed by every
      // OnMouseMove.
      if (IsMouseWheel)
      {
        mouseDownPositionDelta = Point.Empty;
        IsMouseWheel = false;
      }

      foreach (GraphControlBase graphControl in GraphControls)
      {
        // Elements flagged isGraphInternal are not painted.
        if (!graphControl.isGraphInternal) 
          graphControl.Paint(e.Graphics);
      }

      PaintDebug(e.Graphics);
    }

    /// <summary>
    /// When IsDebug is set, draws zoom and mouse diagnostics at the graph point under the client
    /// origin. The font is divided by ZoomFactor so the text keeps its screen size. It also draws
    /// the graph axes and a red crosshair at the cursor's graph position.
    /// </summary>
    private void PaintDebug(Graphics g)
    {
      if (!IsDebug) return;

      using (Font font = new Font(Font.FontFamily, Font.Size / ZoomFactor, Font.Style))
      {
        var pts = new[] { new Point(0, 0) };
        Matrix matrix = ViewMatrix.Clone();
        matrix.Invert();
        matrix.TransformPoints(pts);

        string text = "Scale=" + ZoomFactor + Environment.NewLine;
        text += string.Format("Mouse pos - Window={0} Relative={1}", MousePosition, ConvertLocationByView(MousePosition)) + Environment.NewLine;
        text += string.Format("StartDrag={0}", dragPt) + Environment.NewLine;
        text += string.Format("Zoom center={0}", ZoomCenter) + Environment.NewLine;
        text += string.Format("MoveMatrix={0} / {1}", MoveMatrix.OffsetX, MoveMatrix.OffsetY) + Environment.NewLine;
        text += string.Format("Delta={0}", mouseDownPositionDelta) + Environment.NewLine;
        g.DrawString(text, font, Brushes.Red, pts[0]);
      }

      using (Pen gridPen = new Pen(Brushes.Black))
      {
        g.DrawLine(gridPen, new Point(-10000,0), new Point(10000,0));
        g.DrawLine(gridPen, new Point(0,-10000), new Point(0,10000));
      }

      using (Pen gridPen = new Pen(Brushes.Red))
      {
        var mousepos = ConvertLocationByView(MousePosition);

        g.DrawLine(gridPen, new Point(-10000, mousepos.Y), new Point(10000, mousepos.Y));
        g.DrawLine(gridPen, new Point(mousepos.X, -10000), new Point(mousepos.X, 10000));
      }
    }

    /// <summary>
    /// A right-button move after a right press, with no node or link being dragged, pans the view.
    /// The first such move records the start in dragPt, and each move sets the delta to the
    /// distance since the previous move: from (100, 50) to (104, 47) gives (4, -3). Any other
    /// movement updates ZoomCenter and is forwarded to every graph element.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      var mousePosition = ConvertLocationByInvScale(MousePosition);

      if (e.Button == MouseButtons.Right && IsMouseDown && DraggedNode == null && DraggedLinkSource == null)
      {
        if (dragPt == Point.Empty)
        {
          IsPanning = true;
          dragPt = mousePosition;
          ZoomCenter = dragPt;
        }

        mouseDownPositionDelta = new PointF(mousePosition.X - ZoomCenter.X, mousePosition.Y - ZoomCenter.Y);
        ZoomCenter = mousePosition;
      }
      else
      {
        ZoomCenter = mousePosition;

        foreach (GraphControlBase graphControl in GraphControls)
          graphControl.MouseMove(e);
      }

      Invalidate();
    }

    /// <summary>
    /// A left press clears the selection before the elements see it, so a press on empty space
    /// leaves nothing selected. A right press only arms panning and the context menu.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button == MouseButtons.Left)
      {
        dataGraphView.SelectedNode = null;
        foreach (GraphControlBase graphControl in GraphControls)
          graphControl.MouseDown(e);
      }
      else if (e.Button == MouseButtons.Right)
        IsMouseDown = true;

      Invalidate();
    }

    /// <summary>
    /// Clears the graph only after the user answers Yes.
    /// </summary>
    private void clearContent_Clicked(object inSender)
    {
      if (ZalsaNia.Kernel.SX.UI.Asking.Ask(Resources.Manager.GetString("Do you really want to clear all the content?"), Application.Name, ZalsaNia.Kernel.SX.UI.MessageBoxButtons.YesNo) == ZalsaNia.Kernel.SX.UI.DialogResult.Yes)
      {
        dataGraphView.ClearGraph();
      }
      Invalidate();
    }

    /// <summary>
    /// Fits the view to the bounding box of every node and link extent, plus a DPI-scaled margin.
    /// For example, an 800x600 client with content spanning 0..700 by 0..500 and a margin of 100
    /// gives a width of 800 and a height of 600, so the scale is min(1, 1) = 1. The pan then places
    /// the content's top-left half a margin in from the corner. With no elements, the bounds stay 0
    /// and only the margin is fitted.
    /// </summary>
    private void resetZoomMenuItem_Clicked(object inSender)
    {
      bool first = false;
      int margin, width, height;
      float scaleX, scaleY, scale;
      int boundLeft = 0, boundRight = 0, boundTop = 0, boundBottom = 0;
      foreach (GraphControlBase node in GraphControls)
      {
        if (!first)
        {
          boundLeft = node.Extent.Left;
          boundRight = node.Extent.Right;
          boundTop = node.Extent.Top;
          boundBottom = node.Extent.Bottom;
          first = true;
        }
        else
        {
          if (node.Extent.X < boundLeft) boundLeft= node.Extent.Left;
          if (node.Extent.Right > boundRight) boundRight= node.Extent.Right;
          if (node.Extent.Y < boundTop) boundTop = node.Extent.Top;
          if (node.Extent.Bottom > boundBottom) boundBottom = node.Extent.Bottom;
        }
      }
      margin = DpiHelper.MultiplyByScaleFactor(100);
      width = (boundRight - boundLeft) + margin;
      height = (boundBottom - boundTop) + margin;
      scaleX = (float)ClientRectangle.Width / (float)width;
      scaleY = (float)ClientRectangle.Height / (float)height;
      scale = Math.Min(scaleX, scaleY);
      ZoomCenter = new PointF(boundLeft, boundTop);
      ZoomFactor = Math.Max(scale, minScaleFactor);
      MoveMatrix = new Matrix();
      MoveMatrix.Translate(-boundLeft + margin / 2, -boundTop + margin / 2);
      BuildMatrices();
      Invalidate();
    }

    /// <summary>
    /// Recreates ScaleMatrix from ZoomFactor and composes ViewMatrix as MoveMatrix followed by
    /// ScaleMatrix, so the pan is applied in unscaled graph units. It must run after ZoomFactor or
    /// MoveMatrix changes.
    /// </summary>
    private void BuildMatrices()
    {
      ScaleMatrix = new Matrix();
      ScaleMatrix.Scale(ZoomFactor, ZoomFactor, MatrixOrder.Append);
      ViewMatrix = new Matrix();
      ViewMatrix.Multiply(MoveMatrix, MatrixOrder.Append);
      ViewMatrix.Multiply(ScaleMatrix, MatrixOrder.Append);
    }

    /// <summary>
    /// After a pan, a movement of more than 5 inverse-scaled units counts as a drag, and the
    /// release ends there without reaching the elements or opening the menu. A shorter movement
    /// only clears the pan state and continues below, where a right release with IsMouseDown still
    /// set opens the context menu.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (IsPanning)
      {
        var mousePosition = ConvertLocationByInvScale(MousePosition);
        double length = Math.Sqrt(Math.Pow(mousePosition.X - dragPt.X, 2) + Math.Pow(mousePosition.Y - dragPt.Y, 2));
        const float treshold = 5;// px
        bool isDrag = length > treshold;
        if (isDrag)
          IsMouseDown = false;

        dragPt = Point.Empty;
        mouseDownPositionDelta = Point.Empty;
        IsPanning = false;
        Invalidate();

        if (isDrag)
          return;
      }

      foreach (GraphControlBase graphControl in GraphControls)
        graphControl.MouseUp(e);

      if (e.Button == MouseButtons.Right && IsMouseDown)
        ShowContextMenu();

      IsMouseDown = false;
      Invalidate();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      
      foreach (GraphControlBase graphControl in GraphControls)
        graphControl.MouseClick(e);

      Invalidate();
    }

    /// <summary>
    /// Zooms by 0.05 per 120-unit wheel step, rounded to three decimals and passed through Fit with
    /// the zoom bounds. The graph point under the cursor is measured before and after the change,
    /// and their difference, added to the pan on the next paint, keeps that point under the cursor.
    /// For example, zooming from 1 to 2 with the cursor at client (100, 0) and no pan moves the
    /// graph point there from 100 to 50, so the pan gains -50.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      
      PointF prevLocation = ConvertLocationByView(MousePosition);
      
      float stepFactor = e.Delta/120.0f*5/100;
      ZoomFactor = ZoomFactor + stepFactor;
      ZoomFactor = ZalsaNia.Kernel.SX.Math.Fit(minScaleFactor, maxScaleFactor, (float)Math.Round(ZoomFactor, 3));
      BuildMatrices();

      PointF afterLocation = ConvertLocationByView(MousePosition);

      mouseDownPositionDelta = new PointF(afterLocation.X - prevLocation.X, afterLocation.Y - prevLocation.Y);
      IsMouseWheel = true;
      Invalidate();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Delete removes the selected node and clears the selection.
      if (e.KeyCode == Keys.Delete && dataGraphView.SelectedNode != null)
      {
        dataGraphView.RemoveNode(dataGraphView.SelectedNode);
        dataGraphView.SelectedNode = null;
        Invalidate();
      }
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }
  }
}
