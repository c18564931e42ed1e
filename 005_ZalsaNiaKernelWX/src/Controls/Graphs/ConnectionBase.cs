/*
 * Draws a node's round connection handle and its label, and turns mouse events into dragging a
 * link from one handle and dropping it on another. The drag state has three parts: per-instance
 * fields (isDragging, mousePos, isMouseEntered), the static isConnectionDragging shared by every
 * connection, and DataGraphControl's DraggedLinkSource and DraggedLinkHoverDestination. DragEnter
 * records the source. MouseEnter and MouseLeave on other handles set or clear the hover
 * destination. MouseMove forwards to DragOver while IsMouseDown is true and to DragLeave once it
 * is false. DragLeave asks the control to create the link when the destination's value type
 * matches the source's, then resets the drag state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.Drawing;

using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
  public abstract class ConnectionBase : GraphControlBase, IEquatable<ConnectionBase>
  {
    #region Rendering constant
    /// <summary>
    /// Static, so one flag covers every connection: while it is true, Paint hides handles that
    /// cannot accept the dragged source and shows every label.
    /// </summary>
    private static bool isConnectionDragging = false;
    #endregion

    #region Properties

    private DataGraphNode dataGraphNode;
    private string text = null;
    protected Font textFont = new Font(Application.Window.Font, FontStyle.Regular);
    protected SizeF textSize;
    /// <summary>
    /// Used as both the width and the height of the client rectangle and of the ellipse, so it is
    /// the handle's diameter in DPI-scaled pixels.
    /// </summary>
    private int radius = DpiHelper.MultiplyByScaleFactor(12);

    //These are set when mouse is being dragged.
    private Point mousePos;

    #region Abstract Properties
    public abstract Color HandleColor { get; }
    public abstract Color HotHandleColor { get; }
    public abstract Point TextLocation { get; }
    public abstract Color TextColor { get; }
    public abstract Color HotTextColor { get; }
    /// <summary>
    /// The type of the values carried: that of the values of the node (a color, a bitmap, else a number).
    /// </summary>
    public virtual DataGraphNodeConnectionValueType ValueType => dataGraphNode == null ? DataGraphNodeConnectionValueType.Numerical : dataGraphNode.ValueType == typeof(ZalsaNia.Kernel.SX.Drawing.Color) ? DataGraphNodeConnectionValueType.Color : dataGraphNode.ValueType == typeof(System.Drawing.Bitmap) ? DataGraphNodeConnectionValueType.Bitmap : DataGraphNodeConnectionValueType.Numerical;

    #endregion

    #endregion

    #region Abstract Methods

    /// <summary>
    /// Gets the value carried by this connection.
    /// </summary>
    /// <returns>The value.</returns>
    public abstract object GetValue();

    #endregion

    #region Constructor & Dispose


    public ConnectionBase(string inText) : this(inText, false)
    {
    }

    /// <summary>
    /// The label is measured once here with textFont; Text has no setter, so textSize stays valid
    /// for the object's lifetime.
    /// </summary>
    internal ConnectionBase(string inText, bool inIsGraphInternal) : base(inIsGraphInternal)
    {
      text = inText;
      clientRectangle.Size = new Size(radius, radius);
      textSize = MeasureString(text, textFont);

    }
    #endregion

    #region Publics

    /// <summary>
    /// The rectangle of this connection
    /// </summary>
    public Rectangle ClientRectangle
    {
      get
      {
        return clientRectangle;
      }
    }

    /// <summary>
    /// The Host DataGraphNode
    /// </summary>
    public DataGraphNode DataGraphNode
    {
      get
      {
        return dataGraphNode;
      }
      set
      {
        dataGraphNode = value;
      }
    }

    /// <summary>
    /// The text of this connection
    /// </summary>
    public string Text
    {
      get { return text; }
    }

    /// <summary>
    /// Determines whether <see cref="Text"/> is visible or not.
    /// </summary>
    public bool ShowText { get; set; }

    public override Rectangle Extent
    {
      get { return clientRectangle; }
    }

    /// <summary>
    /// The center point of the connection
    /// </summary>
    public Point Center
    {
      // Integer division truncates: X = 10 and Width = 12 give a center X of 16.
      get { return new Point(clientRectangle.X + clientRectangle.Width / 2, clientRectangle.Y + clientRectangle.Height / 2); }
    }

    /// <summary>
    /// Radius of the connection
    /// </summary>
    public int Radius
    {
      get
      {
        return radius;
      }
    }
    #endregion

    #region Virtual Methods

    /// <summary>
    /// Determines whether the connection is compatible with another one.
    /// </summary>
    /// <param name="inConnection">The other connection to compare to.</param>
    /// <returns>True if compatible.</returns>
    public virtual bool IsTypeCompatible(ConnectionBase inConnection)
    {
      // A null argument makes the lifted comparison false, so nothing is compatible with null.
      return this.ValueType == inConnection?.ValueType;
    }
    #endregion


    public override void Paint(Graphics g)
    {
      // Graph-internal connections are never drawn and ignore every mouse handler below.
      if (isGraphInternal)
      {
        return;
      }

      // While any link is being dragged, every handle except the source disappears unless its
      // value type matches the source's.
      if (isConnectionDragging && this != DataGraphControl.DraggedLinkSource && !IsTypeCompatible(DataGraphControl.DraggedLinkSource))
      {
        return;
      }

      //Paint background
      using (Brush backBrush = new SolidBrush((Color)ThemeManager.CurrentTheme.GetColor("graph_handleback", ZalsaNia.Kernel.SX.Drawing.Color.White)))
      {
        g.FillEllipse(backBrush, clientRectangle.Location.X, clientRectangle.Location.Y, radius, radius);
      }

      //Paint Border
      using (Pen borderPen = new Pen(isMouseEntered ? HotHandleColor : HandleColor, DpiHelper.MultiplyByScaleFactor(2)))
      {
        g.DrawEllipse(borderPen, clientRectangle.Location.X, clientRectangle.Location.Y, radius, radius);
      }

      //Paint connections
      if (isDragging)
      {
        using (Pen backBrush = new Pen((Color)ThemeManager.CurrentTheme.GetColor("graph_link", ZalsaNia.Kernel.SX.Drawing.Color.Black), DpiHelper.MultiplyByScaleFactor(2)))
        {
          PaintLink(g, backBrush, Center, mousePos);
        }
      }

      // Labels are forced on during a drag so the user can pick a target.
      if (ShowText || isConnectionDragging)
      {
        //Paint Text
        using (Brush textBrush = new SolidBrush(isMouseEntered ? HotTextColor : TextColor))
        {
          g.DrawString(Text, textFont, textBrush, TextLocation);
        }
      }
    }

    internal static void PaintLink(Graphics g, Pen inPen, Point inStartPt, Point inEndPt)
    {
      //Given two points, draw a bezier from the first to the second.
      //The second point is allowed to be behind the first
      int dist = (int)((inEndPt.X - inStartPt.X) * .85);
      g.DrawBezier(inPen, inStartPt, new Point(inStartPt.X + dist, inStartPt.Y), new Point(inEndPt.X - dist, inEndPt.Y), inEndPt);
    }

    public override bool MouseDown(MouseEventArgs e)
    {
      if (isGraphInternal)
      {
        return false;
      }

      // e.Location is mapped through the view before hit-testing, because the extent is in graph
      // coordinates.
      if (!Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
      {
        return false;
      }

      // MouseMove reads this shared flag to decide whether a drag is still in progress.
      DataGraphControl.IsMouseDown = true;
      return true;
    }

    public override bool MouseUp(MouseEventArgs e)
    {
      if (isGraphInternal)
      {
        return false;
      }

      // Only a press that began on a connection is consumed here.
      if (!DataGraphControl.IsMouseDown)
      {
        return false;
      }

      DataGraphControl.IsMouseDown = false;
      return true;
    }

    public override bool MouseMove(MouseEventArgs e)
    {
      if (isGraphInternal)
      {
        return false;
      }

      //Check to see if the mouse is over our bounds
      if (!isDragging)
      {
        // Hover tracking runs only when this connection is not the drag source.
        bool containsCoords = Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
        if (!isMouseEntered && !containsCoords)
          return false;

        if (isMouseEntered && !containsCoords)
        {
          this.MouseLeave(e);
        }

        if (!isMouseEntered && containsCoords)
        {
          this.MouseEnter(e);
        }
      }
      else
      {
        // Releasing the button ends the drag on the next move, which is when DragLeave tries to
        // make the link.
        if (!DataGraphControl.IsMouseDown)
          this.DragLeave(e);
        else
          this.DragOver(e);
      }
      return true;
    }

    public override bool MouseEnter(MouseEventArgs e)
    {
      // The guard stops a second enter from reassigning the hover destination.
      if (isMouseEntered || !Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
        return false;

      isMouseEntered = true;

      //If another connection is being dragged and this is
      //a compat connection, set it as the hovered connection
      if (DataGraphControl.DraggedLinkSource != null && DataGraphControl.DraggedLinkSource != this)
      {
        // Any other handle entered during a drag becomes the candidate target; compatibility is
        // checked later in DragLeave.
        DataGraphControl.DraggedLinkHoverDestination = this;
      }

      return true;
    }

    public override bool MouseLeave(MouseEventArgs e)
    {
      if (!isMouseEntered || Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
        return false;

      isMouseEntered = false;

      //Clear our hover connection info if not performing a drag.
      if (DataGraphControl.DraggedLinkSource != null && DataGraphControl.DraggedLinkSource != this)
      {
        // Leaving a candidate target clears it, so releasing over empty space creates no link.
        DataGraphControl.DraggedLinkHoverDestination = null;
      }

      return true;
    }

    public override bool DragEnter(MouseEventArgs e)
    {
      if (!Extent.Contains(DataGraphControl.ConvertLocationByView(e.Location)))
      {
        return false;
      }

      // Dragging from an input that is already linked detaches that link: the far end becomes the
      // source and continues the drag, and the link is removed. This input stays the hover
      // destination until the cursor leaves it.
      if (this is InputConnection)
      {
        if (dataGraphNode.DataGraphView.HasLink(this) is DataGraphLink cnn)
        {
          ConnectionBase entering = cnn.Input == this ? cnn.Output : cnn.Input;

          entering.isDragging = true;
          entering.mousePos = DataGraphControl.ConvertLocationByView(e.Location);

          isConnectionDragging = true;
          DataGraphControl.DraggedLinkSource = entering;
          dataGraphNode.DataGraphView.RemoveLink(cnn);
          DataGraphControl.DraggedLinkHoverDestination = this;
          return true;
        }
      }
      // A repeated DragEnter during a drag keeps the existing source and cursor position.
      if (isDragging)
      {
        return true;
      }

      isDragging = true;
      mousePos = DataGraphControl.ConvertLocationByView(e.Location);

      isConnectionDragging = true;
      DataGraphControl.DraggedLinkSource = this;
      return true;
    }

    public override void DragOver(MouseEventArgs e)
    {
      if (!isDragging)
        return;

      mousePos = DataGraphControl.ConvertLocationByView(e.Location);
    }

    public override void DragLeave(MouseEventArgs e)
    {
      if (!isDragging)
        return;

      #region Make Connection Code

      // All three conditions must hold; otherwise the drag simply ends without a link.
      if (DataGraphControl.DraggedLinkSource != null && DataGraphControl.DraggedLinkHoverDestination != null && DataGraphControl.DraggedLinkHoverDestination.IsTypeCompatible(DataGraphControl.DraggedLinkSource))
      {
        // This runs before DraggedLinkSource is cleared below.
        dataGraphNode.DataGraphView.DataGraphControl.CreateLink();
      }

      #endregion

      mousePos = DataGraphControl.ConvertLocationByView(e.Location);

      //End of Drag
      isDragging = false;
      isConnectionDragging = false;
      // DraggedLinkHoverDestination is not reset here; it is cleared only by MouseLeave or
      // overwritten by the next MouseEnter or DragEnter.
      DataGraphControl.DraggedLinkSource = null;
    }

    /// <summary>
    /// Equality is delegated to the inherited object Equals and does not compare Text or ValueType.
    /// </summary>
    public bool Equals(ConnectionBase other) => base.Equals(other);


  }
}
