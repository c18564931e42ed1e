using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.ToolStrips;

using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Base class of a node of a data graph, describing one or more actions.
    /// The action code has to be implemented in the Resolve method.
    /// </summary>
    public abstract class DataGraphNode : GraphControlBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// Occurs when <see cref="DataGraphNode"/> is being selected.
        /// </summary>
        public event DataGraphNodeEventHandler NodeSelected;

        /// <summary>
        /// Name of the node to be shown in the <see cref="DataGraphNode"/>.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Description to be shown in the tooltip as next to the name.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// <see cref="DataGraphNodeCategoryType"/> of the Node
        /// </summary>
        public abstract DataGraphNodeCategoryType CategoryType { get; }

        /// <summary>
        /// Category that will be shown in the <see cref="DataGraphNodeTreeView"/>
        /// </summary>
        public abstract string Category { get; }

        /// <summary>
        /// Priority of the <see cref="Category"/>
        /// </summary>
        [Browsable(false)]
        public abstract int CategoryPriority { get; }

        #region Colors

        /// <summary>
        /// Each colour is looked up by key in the current theme when the node is created, with the
        /// given fallback, and converted to a System.Drawing colour. Later theme changes do not
        /// reach nodes that already exist.
        /// </summary>
        private Color backTopColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_backtop", new Kernel.SX.Drawing.Color(190, 190, 190));
        /// <summary>
        /// Upper <see cref="Color"/> of the background gradient
        /// </summary>
        [Browsable(false)]
        public Color BackTopColor
        {
            get => backTopColor;
            set => backTopColor = value;
        }

        private Color backBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_backbottom", new Kernel.SX.Drawing.Color(190, 190, 190));
        /// <summary>
        /// Lower <see cref="Color"/> of the background gradient
        /// </summary>
        [Browsable(false)]
        public Color BackBottomColor
        {
            get => backBottomColor;
            set => backBottomColor = value;
        }

        private Color titleTopColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Upper <see cref="Color"/> of the titles' background gradient
        /// </summary>
        [Browsable(false)]
        public Color TitleTopColor
        {
            get => titleTopColor;
            set => titleTopColor = value;
        }

        private Color titleBottomColor = Color.FromArgb(211, 211, 211);
        /// <summary>
        /// Lower <see cref="Color"/> of the titles' background gradient
        /// </summary>
        [Browsable(false)]
        public Color TitleBottomColor
        {
            get => titleBottomColor;
            set => titleBottomColor = value;
        }

        private Color borderColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_border", Kernel.SX.Drawing.Color.Black);

        /// <summary>
        /// <see cref="Color"/> of the Nodes' border
        /// </summary>
        [Browsable(false)]
        public Color BorderColor
        {
            get => borderColor;
            set => borderColor = value;
        }

        private Color hotBorderColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_hotborder", Kernel.SX.Drawing.Color.Red);
        private Color selectedBorderColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_selectedborder", Kernel.SX.Drawing.Color.Blue);
        private Color titleColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_title", Kernel.SX.Drawing.Color.Black);
        private Color valueColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_node_value", Kernel.SX.Drawing.Color.Black);
        #endregion

        #region drawingMeasures

        /// <summary>
        /// Layout sizes are multiplied by the DPI scale factor once, when the field is initialised.
        /// </summary>
        private Size minimumBodySize = DpiHelper.MultiplyByScaleFactor(new Size(50, 50));
        private Size maximumBodySize = DpiHelper.MultiplyByScaleFactor(new Size(100, 1000));
        private Font titleFont = new Font(Application.Font, FontStyle.Bold);
        private Point titlePosition = DpiHelper.MultiplyByScaleFactor(new Point(2, 0));
        private int previewMargin = DpiHelper.MultiplyByScaleFactor(12);
        private int footerMargin = DpiHelper.MultiplyByScaleFactor(5);

        private Size footerImageSize = DpiHelper.MultiplyByScaleFactor(new Size(20, 20));
        #endregion

        #region Properties and fields

        /// <summary>
        /// Extent of the node
        /// </summary>
        [Browsable(false)]
        public override Rectangle Extent => extent; private Rectangle extent = new Rectangle();

        /// <summary>
        /// The <see cref="ConnectionBase"/> objects to be shown in the <see cref="DataGraphNode"/>
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<ConnectionBase> Connections
        {
            get
            {
                foreach (var input in Inputs)
                {
                    yield return input;
                }
                foreach (var output in Outputs)
                {
                    yield return output;
                }
            }
        }

        /// <summary>
        /// The <see cref="DataGraphView"/> to which the <see cref="DataGraphNode"/> belongs to
        /// </summary>
        [Browsable(false)]
        public DataGraphView DataGraphView { get => dataGraphView; }
        private readonly DataGraphView dataGraphView;

        /// <summary>
        /// The current <see cref="Type"/> held
        /// </summary>
        public virtual Type ValueType => typeof(object);


        private Rectangle headerRect;
        private Rectangle bodyRect;

        private bool isSelected = false;
        private Point startDragPos = Point.Empty;
        private Point mouseDownPositionDelta = Point.Empty;
        private int connectionMargin = DpiHelper.MultiplyByScaleFactor(20);
        private SizeF titleSize;
        private int titleMargin;
        private Rectangle previewRect;
        private Rectangle footerRect;

        private List<InputConnection> inputs = new List<InputConnection>();
        private List<OutputConnection> outputs = new List<OutputConnection>();
        private PropertyDescriptorCollection localizedProperties = null;
        protected DataGraphNodeToolTip toolTip = null;

        /// <summary>
        /// The <see cref="InputConnection"/>s belonging to this <see cref="DataGraphNode"/>
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<InputConnection> Inputs => inputs;

        /// <summary>
        /// The <see cref="OutputConnection"/>s belonging to this <see cref="DataGraphNode"/>
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<OutputConnection> Outputs => outputs;

        /// <summary>
        /// The amount of <see cref="InputConnection"/>s belonging to this <see cref="DataGraphNode"/>
        /// </summary>
        [Browsable(false)]
        public int InputCount => inputs.Count - inputs.FindAll(input => input.isGraphInternal).Count;

        /// <summary>
        /// The amount of <see cref="OutputConnection"/>s belonging to this <see cref="DataGraphNode"/>
        /// </summary>
        [Browsable(false)]
        public int OutputCount => outputs.Count;

        /// <summary>
        /// The currently held value
        /// </summary>
        /// <returns>The currently held value</returns>
        protected object value = null;

        /// <summary>
        /// How the preview is to be displayed in the node body
        /// </summary>
        [Browsable(false)]
        public virtual DataGraphNodePreviewType PreviewType => DataGraphNodePreviewType.Text;

        /// <summary>
        /// Should the footer with the preview and error button be visible or not
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowsFooter => false;

        /// <summary>
        /// Is the node deletable or not
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDeletable => true;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor leaves dataGraphView null and clientRectangle empty. Paint returns
        /// early while the size is zero.
        /// </summary>
        public DataGraphNode() : base(false) { }

        public DataGraphNode(DataGraphView inDataGraphView, Point inPt) : base(false)
        {
            dataGraphView = inDataGraphView;

            // Provisional size only. CalculateSizesAndPositions replaces it and keeps just the
            // location.
            clientRectangle = new Rectangle(inPt, DpiHelper.MultiplyByScaleFactor(new Size(100, 150)));

            // CategoryType is abstract and is read here inside the base constructor. A derived
            // override therefore runs before the derived constructor body and must not depend on
            // that class's own fields. Categories not listed keep the default title gradient.
            switch (CategoryType)
            {
                case DataGraphNodeCategoryType.Input:
                    titleTopColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_input_backtop", new Kernel.SX.Drawing.Color(220, 255, 220));
                    titleBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_input_backbottom", Kernel.SX.Drawing.Color.Green);
                    break;
                case DataGraphNodeCategoryType.Output:
                    titleTopColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_output_backtop", new Kernel.SX.Drawing.Color(255, 220, 220));
                    titleBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_output_backbottom", Kernel.SX.Drawing.Color.Red);
                    break;
                case DataGraphNodeCategoryType.Operator:
                    titleTopColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_operator_backtop", new Kernel.SX.Drawing.Color(220, 220, 255));
                    titleBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("graph_operator_backbottom", Kernel.SX.Drawing.Color.Blue);
                    break;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Logic when the <see cref="DataGraph"/> is resolved from this node
        /// </summary>
        public abstract void Resolve();

        /// <summary> 
        /// <see cref="DataGraphNode"/> initialisation
        /// </summary>
        public override void Initialize()
        {
            // When no input counts toward InputCount, an input built with an empty name and the
            // flag true is added. This happens before the loop below, so that input also receives
            // its owning node.
            if (InputCount == 0)
            {
                AddInput(new InputConnection(string.Empty, true));
            }

            // Every connection, including any added just above, gets this node as its owner.
            // Inputs or outputs added after Initialize are not wired here.
            foreach (var connection in Connections)
            {
                connection.DataGraphNode = this;
            }

            // titleSize and titleMargin must be set before layout, because
            // CalculateSizesAndPositions sizes the header from them. Example: a title 18 high
            // gives a margin of 3 plus the scaled 5.
            titleSize = MeasureString(Title, titleFont);
            titleMargin = (int)(titleSize.Height / 6) + DpiHelper.MultiplyByScaleFactor(5);

            CalculateSizesAndPositions();
        }

        /// <summary>
        /// Gets the held value
        /// </summary>
        /// <returns>The held value</returns>
        public object GetValue() => value;

        /// <summary>
        /// Sets the value to be hold and resolves the <see cref="DataGraph"/> starting from this node
        /// </summary>
        /// <param name="inValue">The value to be hold</param>
        public void SetValue(object inValue)
        {
            value = inValue;

            // After storing the value, resolution starts from the view's selected node, which need
            // not be this one.
            DataGraphView.ResolveFromSelectedNode();
        }

        /// <summary>
        /// Removes all <see cref="InputConnection"/>s
        /// </summary>
        public void ClearInputs()
        {
            inputs.Clear();
        }

        /// <summary>
        /// Adds a <see cref="InputConnection"/> of this <see cref="DataGraphNode"/>
        /// </summary>
        /// <param name="inInput"></param>
        public void AddInput(InputConnection inInput)
        {
            inputs.Add(inInput);
        }

        /// <summary>
        /// Gets the <see cref="InputConnection"/> at the specified index
        /// </summary>
        /// <param name="inIndex">The index of the <see cref="InputConnection"/></param>
        /// <returns></returns>
        public InputConnection GetInput(int inIndex)
        {
            // The index counts every input, graph-internal ones included. An out-of-range index
            // throws from the list.
            return inputs[inIndex];
        }

        /// <summary>
        /// Clears all <see cref="OutputConnection"/>s
        /// </summary>
        public void ClearOutputs()
        {
            outputs.Clear();
        }

        /// <summary>
        /// Adds a <see cref="OutputConnection"/> to this <see cref="DataGraphNode"/>
        /// </summary>
        /// <param name="inOutput"></param>
        public void AddOutput(OutputConnection inOutput)
        {
            outputs.Add(inOutput);
        }

        /// <summary>
        /// Gets the <see cref="OutputConnection"/> at the passed index
        /// </summary>
        /// <param name="inIndex">The index of the <see cref="OutputConnection"/></param>
        public OutputConnection GetOutput(int inIndex)
        {
            return outputs[inIndex];
        }

        /// <summary>
        /// Lays out the visible connectors in two passes. The first pass sums connector heights
        /// plus connectionMargin gaps to find the height both columns need, and raises ioHeight to
        /// at least that. The second pass spreads each column evenly over ioHeight. Graph-internal
        /// connections are skipped in every pass.
        /// </summary>
        private void CalculateConnectionPositions(ref int ioHeight)
        {
            var padding = 2 * previewMargin;

            var inputY = headerRect.Left;
            var currentY = headerRect.Bottom + connectionMargin;

            var connectionHeight = 0;
            foreach (var input in Inputs)
            {
                if (input.isGraphInternal)
                {
                    continue;
                }

                // Only the height of the last visible input is kept, and the second pass uses that
                // one value for every input. Inputs are therefore assumed to share one height.
                connectionHeight = input.ClientRectangle.Height;
                currentY += connectionHeight + connectionMargin;
            }
            var inputsHeight = currentY - headerRect.Bottom;

            var outputX = headerRect.Right;
            currentY = headerRect.Bottom + connectionMargin;

            var outputHeight = 0;
            foreach (var output in Outputs)
            {
                if (output.isGraphInternal)
                {
                    continue;
                }

                outputHeight = output.ClientRectangle.Height;
                currentY += outputHeight + connectionMargin;
            }
            var outputsHeight = currentY - headerRect.Bottom;

            // The taller of the two columns decides the minimum body height.
            padding = System.Math.Max(inputsHeight, outputsHeight);

            // ioHeight is a ref parameter, so the caller's body height grows to fit the connectors
            // and never shrinks below what it passed in.
            ioHeight = System.Math.Max(padding, ioHeight);

            // Example: ioHeight 100 with two inputs 10 high gives available 80 and padding1 26.
            // The inputs land at Bottom+26 and Bottom+62, leaving 28 below the last one.
            if (InputCount > 0)
            {
                var available = ioHeight - InputCount * connectionHeight;
                var padding1 = available / (InputCount + 1);
                currentY = headerRect.Bottom + padding1;

                foreach (var input in Inputs)
                {
                    if (input.isGraphInternal)
                    {
                        continue;
                    }

                    // Each connector is centred horizontally on the left edge of the header, so it
                    // sticks half outside the node.
                    input.SetLocation(new Point(inputY - connectionHeight / 2, currentY));

                    currentY += connectionHeight + padding1;

                    // Connectors reach past the node's rectangle, so extent grows to cover them.
                    // Hit tests for the mouse use extent, not clientRectangle.
                    extent = Rectangle.Union(extent, input.ClientRectangle);
                }
            }

            if (OutputCount > 0)
            {
                var available2 = ioHeight - OutputCount * outputHeight;
                var padding2 = available2 / (OutputCount + 1);
                currentY = headerRect.Bottom + padding2;

                foreach (var output in Outputs)
                {
                    if (output.isGraphInternal)
                    {
                        continue;
                    }

                    // Output connectors are centred on the right edge, the same way the inputs are
                    // on the left.
                    output.SetLocation(new Point(outputX - outputHeight / 2, currentY));

                    currentY += outputHeight + padding2;

                    extent = Rectangle.Union(extent, output.ClientRectangle);
                }
            }
        }

        /// <summary>
        /// Recomputes every rectangle from clientRectangle.Location, titleSize, the value and the
        /// connectors. Call it after moving the node or changing the value. Initialize must have
        /// run first so that titleSize and titleMargin are set.
        /// </summary>
        protected void CalculateSizesAndPositions()
        {
            titlePosition.X = titleMargin;

            // extent restarts as an empty rectangle at the node's corner and is rebuilt by the
            // unions below. Stale connector bounds from an earlier position are thereby dropped.
            extent = new Rectangle(clientRectangle.Location, new Size(0, 0));

            var headerWidth = (int)titleSize.Width + 2 * titleMargin;
            // A bitmap value may widen the header so the image fits with previewMargin on each
            // side. The result is then passed to Fit together with the minimum and maximum body
            // widths.
            if (PreviewType == DataGraphNodePreviewType.Bitmap && value != null && value is Bitmap bmp)
            {
                headerWidth = System.Math.Max(headerWidth, bmp.Width + 2 * previewMargin);
            }
            headerWidth = Kernel.SX.Math.Fit(minimumBodySize.Width, maximumBodySize.Width, headerWidth);
            headerRect = new Rectangle(clientRectangle.Location, new Size(headerWidth, titleMargin + (int)titleSize.Height + titleMargin));

            var bodyHeight = 2 * previewMargin;
            var bitmapHeight = bodyHeight;
            if (PreviewType == DataGraphNodePreviewType.Bitmap && value != null && value is Bitmap image)
            {
                // An image wider than the space inside the margins is scaled down, keeping its
                // aspect ratio. Example: width 200, header 100 and margin 12 give factor 76/200 =
                // 0.38, so an image 150 high gets a preview height of 57.
                if (image.Width + 2 * previewMargin > headerWidth)
                {
                    double factor = (headerWidth - 2 * previewMargin) / (double)image.Width;
                    bitmapHeight = (int)(image.Height * factor);
                    bodyHeight += bitmapHeight;
                }
                else
                {
                    bitmapHeight = image.Height;
                    bodyHeight += bitmapHeight;
                }
            }
            // The body height, including both preview margins, is passed to Fit with the minimum
            // and maximum body heights before the connectors may enlarge it further.
            bodyHeight = Kernel.SX.Math.Fit(minimumBodySize.Height, maximumBodySize.Height, bodyHeight);

            CalculateConnectionPositions(ref bodyHeight);

            // The body starts one scaled pixel below the header, leaving room for the header's
            // separator line.
            bodyRect = new Rectangle(headerRect.Left, headerRect.Bottom + DpiHelper.MultiplyByScaleFactor(1), headerRect.Width, bodyHeight);

            // A colour preview fills the whole body inside the margins. Any other value uses
            // bitmapHeight, which stays at 2 * previewMargin when there is no bitmap.
            previewRect = new Rectangle(
                bodyRect.Left + previewMargin,
                bodyRect.Top + previewMargin,
                bodyRect.Width - 2 * previewMargin,
                value != null && value is Kernel.SX.Drawing.Color ? bodyHeight - 2 * previewMargin : bitmapHeight);

            // footerRect is always computed, but its height counts toward the node size only when
            // ShowsFooter is true.
            var footerHeight = footerImageSize.Height + 2 * footerMargin;
            footerRect = new Rectangle(bodyRect.Left, bodyRect.Bottom + DpiHelper.MultiplyByScaleFactor(1), bodyRect.Width, footerHeight);

            // The node's final size replaces the provisional size set in the constructor. Only the
            // location is kept from before.
            clientRectangle.Size = new Size(headerWidth, headerRect.Height + bodyHeight + (ShowsFooter ? footerHeight : 0));
            extent = Rectangle.Union(extent, clientRectangle);
        }


        /// <summary>
        /// If the passed extent is on the node area
        /// </summary>
        /// <param name="inExtent">The <see cref="Rectangle"/> to be checked</param>
        /// <returns>True if in extent, otherwise False</returns>
        public bool IsExtentOnNode(Rectangle inExtent)
        {
            var r1 = extent;
            var r2 = inExtent;
            return r2.IntersectsWith(r1);
        }

        /// <summary>
        /// Logic to paint the node on the passed <see cref="Graphics"/> object
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object to be drawn on</param>
        public override void Paint(Graphics g)
        {
            // Skips painting until the node has a size, as with nodes made through the
            // parameterless constructor.
            if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
            {
                return;
            }

            // Order matters. Background, header and body come first. The border is drawn over
            // their edges, and the connectors are drawn last so they appear on top of the border.
            PaintBackground(g);
            PaintHeader(g);
            PaintBody(g);
            if (ShowsFooter)
            {
                PaintFooter(g);
            }
            PaintBorder(g);
            PaintIO(g);
        }

        private void PaintBackground(Graphics g)
        {
            using (var backBrush = new LinearGradientBrush(clientRectangle, backTopColor, backBottomColor, 90))
            {
                g.FillRectangle(backBrush, clientRectangle);
            }
        }

        private void PaintBorder(Graphics g)
        {
            Pen pen;
            if (DataGraphView.SelectedNode != this)
            {
                // The border of an unselected node is one pixel thinner than a selected one. The
                // hover colour overrides both the normal and the selected colour.
                pen = new Pen(isMouseEntered ? hotBorderColor : borderColor, DpiHelper.MultiplyByScaleFactor(2) - 1);
            }
            else
            {
                pen = new Pen(isMouseEntered ? hotBorderColor : selectedBorderColor, DpiHelper.MultiplyByScaleFactor(2));
            }

            g.DrawRectangle(pen, clientRectangle);

            pen.Dispose();
        }

        private void PaintHeader(Graphics g)
        {
            using (var titleBrush = new LinearGradientBrush(headerRect, titleTopColor, titleBottomColor, 90))
            {
                g.FillRectangle(titleBrush, headerRect);
            }
            using (var titleFont = new Font(Application.Window.Font, FontStyle.Bold))
            {
                using (Brush titleBrush = new SolidBrush(titleColor))
                {
                    g.DrawString(Title, titleFont, titleBrush, new Rectangle(
                        new Point(headerRect.X + titlePosition.X, headerRect.Y + titlePosition.Y + titleMargin),
                        new Size(headerRect.Width - 2 * titleMargin, (int)titleSize.Height)));
                }
            }

            Pen pen;
            if (DataGraphView.SelectedNode != this)
            {
                pen = new Pen(isMouseEntered ? hotBorderColor : borderColor, DpiHelper.MultiplyByScaleFactor(2) - 1);
            }
            else
            {
                pen = new Pen(isMouseEntered ? hotBorderColor : selectedBorderColor, DpiHelper.MultiplyByScaleFactor(2));
            }

            // The separator line under the header uses the same pen rules as the border.
            g.DrawLine(pen, new Point(headerRect.X, headerRect.Bottom), new Point(headerRect.X + headerRect.Width, headerRect.Bottom));

            pen.Dispose();
        }

        private void PaintBody(Graphics g)
        {
            if (PreviewType == DataGraphNodePreviewType.Text)
            {
                using (var valueFont = new Font(Application.Window.Font, FontStyle.Bold))
                {
                    using (Brush valueBrush = new SolidBrush(valueColor))
                    {
                        if (value != null)
                        {
                            g.DrawString(value.ToString(), valueFont, valueBrush, new Point(bodyRect.X + titlePosition.X, bodyRect.Y + titleMargin));
                        }
                    }
                }
            }
            else
            if (PreviewType == DataGraphNodePreviewType.Bitmap)
            {
                // A colour value takes precedence over a bitmap. It is drawn whenever ValueType is
                // the colour type or the value is a colour. A null value then shows black.
                if (ValueType.Equals(typeof(Kernel.SX.Drawing.Color)) || (value is Kernel.SX.Drawing.Color))
                {
                    var color = Kernel.SX.Drawing.Color.Black;

                    if (value != null)
                    {
                        color = (Kernel.SX.Drawing.Color)value;
                    }
                    using (var brush = new SolidBrush((Color)color))
                    {
                        g.FillRectangle(brush, previewRect);
                    }

                    using (var pen = new Pen(Color.Black))
                    {
                        g.DrawRectangle(pen, previewRect);
                    }
                }
                else
                if (ValueType.Equals(typeof(System.Drawing.Bitmap)) && value != null && value is Bitmap image)
                {
                    g.DrawImage(image, previewRect);
                }
            }
        }

        private void PaintFooter(Graphics g)
        {
            Pen pen;
            if (DataGraphView.SelectedNode != this)
            {
                pen = new Pen(isMouseEntered ? hotBorderColor : borderColor, DpiHelper.MultiplyByScaleFactor(2) - 1);
            }
            else
            {
                pen = new Pen(isMouseEntered ? hotBorderColor : selectedBorderColor, DpiHelper.MultiplyByScaleFactor(2));
            }

            g.DrawLine(pen, footerRect.Location, new Point(footerRect.X + footerRect.Width, footerRect.Y));

            pen.Dispose();
        }

        private void PaintIO(Graphics g)
        {
            foreach (var connection in Connections)
            {
                connection.Paint(g);
            }
        }

        /// <summary>
        /// Logic that is triggered when the <see cref="Control"/> is moved
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool MouseMove(MouseEventArgs e)
        {
            // Mouse positions are converted into view coordinates before being tested against
            // extent.
            var isMouseOnPos = extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));

            // The event is ignored unless the node is hovered, the pointer is over it, or a link
            // is being dragged. In the last case the connectors must still see the move to show
            // link targets.
            if (!isMouseEntered && !isMouseOnPos && DataGraphControl.DraggedLinkSource == null)
            {
                return false;
            }

            foreach (var connection in Connections)
            {
                connection.MouseMove(e);
            }

            if (DataGraphControl.DraggedLinkSource != null)
            {
                // If a link is dragged we don't want to hover the node
                return true;
            }

            // Dispatch order matters. A drag ends when the button is released, continues while
            // dragging, and starts only when the button is down and no other node or link is being
            // dragged. Otherwise the hover state is refreshed.
            if (!DataGraphControl.IsMouseDown && isDragging)
            {
                DragLeave(e);
                return true;
            }
            else if (isDragging)
            {
                DragOver(e);
                return true;
            }
            else if (DataGraphControl.IsMouseDown && !isDragging && DataGraphControl.DraggedNode == null && DataGraphControl.DraggedLinkSource == null)
            {
                DragEnter(e);
                return true;
            }
            else
            {
                // Leave runs before Enter, so the hover flag is first cleared if the pointer has
                // left and then set again if it is back inside.
                MouseLeave(e);
                MouseEnter(e);
                return true;
            }
        }

        /// <summary>
        /// Logic that is triggered when the mouse enters the node area
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool MouseEnter(MouseEventArgs e)
        {
            var isOnPos = extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
            // While another node is being dragged, this node does not take hover.
            if (DataGraphControl.DraggedNode != null)
            {
                return false;
            }

            if (!isMouseEntered && isOnPos)
            {
                isMouseEntered = true;
            }

            foreach (var connection in Connections)
            {
                // Connector labels are shown only while the node is hovered.
                connection.ShowText = isMouseEntered;
                connection.MouseEnter(e);
            }

            return true;
        }

        private void DisposeToolTip()
        {
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
        }

        /// <summary>
        /// Logic that is triggered when the mouse leaves the node area
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool MouseLeave(MouseEventArgs e)
        {
            var isOnPos = extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
            if (isMouseEntered && !isOnPos)
            {
                isMouseEntered = false;
                // The tooltip is disposed only when the hover state actually ends.
                DisposeToolTip();
            }

            foreach (var connection in Connections)
            {
                connection.ShowText = isMouseEntered;
                connection.MouseLeave(e);
            }

            return true;
        }

        /// <summary>
        /// Logic that is triggered when the mouse is clicked over the node
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        public override void MouseClick(MouseEventArgs e)
        {
            // NodeSelected is raised only on the first click. isSelected is never reset in this
            // class.
            if (!isSelected)
            {
                isSelected = true;
                NodeSelected?.Invoke(this, new DataGraphNodeEventArgs(e.Button, this));
            }
        }

        /// <summary>
        /// Logic that is triggered when the mouse is downed on the node
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool MouseDown(MouseEventArgs e)
        {
            // A press already being handled is reported as consumed, so only one node reacts to
            // it.
            if (DataGraphControl.IsMouseDown)
            {
                return true;
            }

            var isOnPos = extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
            if (!isOnPos)
            {
                return false;
            }

            // Only the left button selects the node and marks the press as started. The connectors
            // see the press first.
            if (e.Button == MouseButtons.Left)
            {
                foreach (var connection in Connections)
                {
                    connection.MouseDown(e);
                }

                DataGraphView.SelectedNode = this;
                DataGraphControl.IsMouseDown = true;
            }

            return true;
        }

        private void removeMenuItem_Clicked(object inSender)
        {
            // The node is removed from the view before the selection is cleared, and the tooltip
            // is then disposed.
            DataGraphView.RemoveNode(this);
            DataGraphView.SelectedNode = null;
            DisposeToolTip();
        }

        private void previewMenuItem_Clicked(object inSender)
        {
            // A preview is offered only for bitmap previews. A colour value is rendered into a
            // bitmap by GetBitmapValue.
            if (PreviewType != DataGraphNodePreviewType.Bitmap)
            {
                return;
            }

            var dialog = new DataGraphNodePreviewDialog(Application.ActiveCommand, GetBitmapValue());
            dialog.ShowDialog(FormStartPosition.CenterParent);
        }

        /// <summary>
        /// Logic that is triggered when the mouse key is up on the node
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool MouseUp(MouseEventArgs e)
        {
            // Without a recorded press the release is ignored.
            if (!DataGraphControl.IsMouseDown)
            {
                return false;
            }

            if (e.Button == MouseButtons.Right)
            {
                var isOnPos = extent.Contains(DataGraphControl.ConvertLocationByView(e.Location));
                if (!isOnPos)
                {
                    return false;
                }

                // The tooltip is removed before the menu opens so the two do not overlap.
                DisposeToolTip();

                var popup = new ToolStrips.ContextMenuStrip();
                {
                    if (IsDeletable)
                    {
                        popup.AddMenuItem(Resources.Manager.GetString("Remove"), null, removeMenuItem_Clicked);
                    }

                    if (PreviewType == DataGraphNodePreviewType.Bitmap)
                    {
                        popup.AddMenuItem("-");
                        popup.AddMenuItem(Resources.Manager.GetString("Preview"), null, previewMenuItem_Clicked);
                    }

                    // The menu opens only if it has at least one item. A node that cannot be
                    // deleted and has no bitmap preview shows nothing.
                    if (popup.Items.Count > 0)
                    {
                        // Put the popup menu slightly to the right of the mouse position
                        Point TRP = Cursor.Position;
                        TRP.X += 2;

                        popup.Show(TRP.X, TRP.Y);
                    }
                }
            }
            // The press flag is cleared on every handled release, whichever button it is.
            DataGraphControl.IsMouseDown = false;
            return true;
        }

        /// <summary>
        /// Logic that is triggered when the node is dragged and the dragging enters the node area
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        /// <returns>True if all is ok</returns>
        public override bool DragEnter(MouseEventArgs e)
        {
            if (DataGraphControl.DraggedNode != null)
            {
                return false;
            }

            // Connectors get the first chance at a drag, so pressing on a connector starts a link
            // instead of moving the node.
            foreach (var connection in Connections)
            {
                if (connection.DragEnter(e))
                {
                    return true;
                }
            }

            isDragging = true;
            DataGraphControl.DraggedNode = this;
            Point loc = DataGraphControl.ConvertLocationByView(e.Location);
            // The offset between the pointer and the node's corner is kept so the node does not
            // jump under the cursor. Example: pointer at (130,80) on a node at (100,50) gives the
            // offset (30,30).
            mouseDownPositionDelta = new Point(loc.X - clientRectangle.Location.X,
            loc.Y - clientRectangle.Location.Y);
            // The start position is kept so a drop that is not allowed can put the node back.
            startDragPos = clientRectangle.Location;

            DisposeToolTip();

            return true;
        }

        /// <summary>
        /// Logic that is triggered when the node is over the node area
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        public override void DragOver(MouseEventArgs e)
        {
            if (!isDragging)
            {
                return;
            }

            Point loc = DataGraphControl.ConvertLocationByView(e.Location);
            Point trueLoc = new Point(loc.X - mouseDownPositionDelta.X, loc.Y - mouseDownPositionDelta.Y);
            clientRectangle.Location = trueLoc;

            // The layout is recomputed on every move, because connector positions and extent are
            // absolute.
            CalculateSizesAndPositions();
        }

        /// <summary>
        /// Logic that is triggered when the node is dragged and the mouse button is released in the node area
        /// </summary>
        /// <param name="e">The arguments of the mouse event</param>
        public override void DragLeave(MouseEventArgs e)
        {
            if (!isDragging)
            {
                return;
            }

            isDragging = false;
            DataGraphControl.DraggedNode = null;
            // A node dropped onto another node goes back to where the drag started.
            if (DataGraphView.IsOnNode(this))
            {
                clientRectangle.Location = startDragPos;

                CalculateSizesAndPositions();
            }

            // The drag state is reset so that the next DragEnter starts fresh.
            mouseDownPositionDelta = Point.Empty;
            startDragPos = Point.Empty;
        }

        /// <summary>
        /// Can be used to show a tooltip over the node
        /// <see cref="DataGraphView.ShowToolTip(Point)"/> calls this method
        /// </summary>
        /// <param name="inPoint">The <see cref="Point"/> to display the tooltip</param>
        public virtual void ShowToolTip(Point inPoint)
        {
            // Only Text and Bitmap previews create a tooltip. The node's own toolTip field keeps
            // the latest one so it can be disposed when the mouse leaves.
            if (PreviewType == DataGraphNodePreviewType.Text)
            {
                toolTip = new DataGraphNodeToolTip(Title, Description, value?.ToString());
            }
            else
            if (PreviewType == DataGraphNodePreviewType.Bitmap)
            {
                toolTip = new DataGraphNodeToolTip(Title, Description, GetBitmapValue());
            }

            toolTip.Start(Application.ActiveDialog, inPoint);
        }

        private Bitmap GetBitmapValue()
        {
            Bitmap bmp;

            // A null value yields a blank 200 by 200 bitmap instead of null, so the dialog and
            // tooltip always receive an image.
            if (value == null)
            {
                return new Bitmap(200, 200);
            }

            // A colour value is painted into a new 200 by 200 bitmap, and this check comes before
            // the bitmap case.
            if (ValueType == typeof(Kernel.SX.Drawing.Color) || value is Kernel.SX.Drawing.Color)
            {
                bmp = new Bitmap(200, 200);
                var systemColor = (System.Drawing.Color)(Kernel.SX.Drawing.Color)value;
                using (var g = Graphics.FromImage(bmp))
                {
                    using (var brush = new SolidBrush(systemColor))
                    {
                        g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                    }
                }
            }
            else
            if (ValueType == typeof(Bitmap))
            {
                // The held bitmap itself is returned here, so a caller that disposes the result
                // disposes the node's value.
                return (Bitmap)value;
            }
            else
            {
                bmp = new Bitmap(200, 200);
            }

            return bmp;
        }

        #endregion

        #region ICustomTypeDescriptor

        public string GetClassName()
        {
            // Passing true for noCustomTypeDesc makes TypeDescriptor use reflection and not call
            // back into this descriptor, which would recurse.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }


        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The localized collection is built once and cached. The attribute filter of the first
        /// call decides its content for all later calls, and both overloads share the same cache.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] inAttributes)
        {
            // Return the localized versions of the properties.
            if (localizedProperties == null)
            {
                localizedProperties = new PropertyDescriptorCollection(null);
                var properties = TypeDescriptor.GetProperties(this, inAttributes, true);

                foreach (PropertyDescriptor prop in properties)
                {
                    localizedProperties.Add(new LocalizedPropertyDescriptor(prop));
                }
            }

            return localizedProperties;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Return the localized versions of the properties.
            if (localizedProperties == null)
            {
                localizedProperties = new PropertyDescriptorCollection(null);
                var properties = TypeDescriptor.GetProperties(this, true);

                foreach (PropertyDescriptor prop in properties)
                {
                    localizedProperties.Add(new LocalizedPropertyDescriptor(prop));
                }
            }

            return localizedProperties;
        }

        /// <summary>
        /// Property edits always go to this node itself.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor inPropertyDescriptor)
        {
            return this;
        }

        #endregion
    }
}
