/*
 * Paints tool strips, menu strips, drop-downs, status strips, tool strip panels and their items by
 * overriding the render hooks of ToolStripSystemRenderer. Each OnRender method picks a drawing
 * path by the type of the strip or item. For strips of the ToolStrip type checked here, the path
 * also depends on its Style, and several unhandled kinds fall back to the base renderer. One
 * static Blend is shared by all instances, shapes most of the gradients, and is rebuilt each time
 * an instance is constructed. Highlight backgrounds go through DrawActiveItemBackground from the
 * statically imported Renderer, and colors come from Renderer, the Colors alias, the strip itself,
 * or lookups on ThemeManager.CurrentTheme with fallback values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using System.Drawing.Drawing2D;

using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNiaColors = ZalsaNia.Kernel.WX.Drawing.Colors;
using Color = System.Drawing.Color;
using static ZalsaNia.Kernel.WX.Drawing.Renderer;
using ZalsaNia.Kernel.SX.Drawing;
namespace ZalsaNia.Kernel.WX.ToolStrips
{
    /// <summary did="type" isPlural="false">
    /// A tool strip render.
    /// </summary>
    public class ToolStripRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// Called by OnRenderToolStripBackground for status strips. Graphics.Clear fills the
        /// graphics' whole clipping region with the dialog back color, so what gets painted is set
        /// by the clip rather than by the rectangle passed in.
        /// </summary>
        internal static void RenderStatusStripBackground(System.Drawing.Graphics inGraphics, System.Drawing.Rectangle inBounds)
        {
            inGraphics.Clear(ZalsaNiaColors.DialogBackColor);
        }

        /// <summary>
        /// Shared instance exposed through CurrentRenderer. Because this initializer runs the
        /// constructor during type initialization, the static blend is already built before any
        /// method reads it. Assigning a new instance through the setter runs the constructor again,
        /// which resets the shared Blend.
        /// </summary>
        private static ToolStripRenderer currentRenderer = new ToolStripRenderer();
        /// <summary dGenerated="true">
        /// The blend of this gradient.
        /// </summary>
        private static Blend blend;

        /// <summary dType="constructor" dGenerated="true">
        /// Creates _an simple renderer.
        /// </summary>
        public ToolStripRenderer()
        {
            // Rebuilds the static blend that every instance shares, so constructing any renderer
            // overwrites a Blend set earlier through the property. Each factor is the share of the
            // end color at that position. The gradient starts 10% toward the end color, goes back
            // to the pure start color at a quarter of the way, is 35% at the midpoint and 80% at
            // three quarters, and ends at the full end color.
            blend = new Blend(5);
            blend.Positions[0] = 0.0f;
            blend.Factors[0] = 0.1f;
            blend.Positions[1] = 0.25f;
            blend.Factors[1] = 0.0f;
            blend.Positions[2] = 0.5f;
            blend.Factors[2] = 0.35f;
            blend.Positions[3] = 0.75f;
            blend.Factors[3] = 0.8f;
            blend.Positions[4] = 1.0f;
            blend.Factors[4] = 1.0f;
            
        }

        /// <summary dGenerated="true">
        /// Gets or sets the selected renderer.
        /// </summary>
        /// <value>The current renderer to be used everywhere.
        /// </value>
        public static ToolStripRenderer CurrentRenderer
        {
            get
            {
                return currentRenderer;
            }
            set
            {
                currentRenderer = value;
            }
        }

        /// <summary dGenerated="true">
        /// Gets or sets the blend of this gradient.
        /// </summary>
        public static Blend Blend
        {
            // Returns the same static object that the background, panel and image-margin gradients
            // assign to their brushes, so a value set here changes how all of them look until
            // another instance is constructed.
            get
            {
                return blend;
            }
            set
            {
                blend = value;
            }
        }
        
        /// <summary dInherit="True">
        /// Raises the ToolStripRenderer.RenderToolStripBackground event.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {

            // AffectedBounds is the area to paint in the strip's own coordinates. Every branch
            // below builds its shapes from it.
            Rectangle bounds = e.AffectedBounds;
            Graphics g = e.Graphics;

            // if we have nothing to paint on - bail out.
            if (bounds.Width == 0 || bounds.Height == 0)
            {
                return;
            }
            // The order of the type tests matters. MenuStrip, ToolStripDropDown and StatusStrip
            // are checked before the general ToolStrip branch, so those strips never reach the
            // Style switch.
            if (e.ToolStrip is MenuStrip)
            {
                // Menu strips get a horizontal gradient from the middle color to the top gradient
                // color, shaped by the shared blend.
                using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, ZalsaNiaColors.MiddleColor, Renderer.GradientTopColor, LinearGradientMode.Horizontal))
                {
                    backgroundBrush.Blend = blend;
                    g.FillRectangle(backgroundBrush, bounds);
                }
            }
            else if (e.ToolStrip is ToolStripDropDown)
            {
                // Drop-downs get a flat dialog fill and then a one-pixel frame. The right and
                // bottom lines sit at Right-1 and Bottom-1 because Right and Bottom lie one past
                // the last pixel inside the bounds.
                e.Graphics.FillRectangle(Renderer.DialogBackBrush, bounds);
                using (Pen terPen = new Pen(DarkGradientBottomColor))
                {
                    e.Graphics.DrawLine(terPen, 0, bounds.Top, 0, bounds.Bottom);
                    e.Graphics.DrawLine(terPen, 0, bounds.Top, bounds.Right - 1, bounds.Top);
                    e.Graphics.DrawLine(terPen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    e.Graphics.DrawLine(terPen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                }
            }
            else if (e.ToolStrip is StatusStrip)
            {
                // Clears with the dialog back color and draws no border.
                RenderStatusStripBackground(g, bounds);
            }
            else if (e.ToolStrip is ToolStrip)
            {
                Color gradientTop;
                Color gradientBottom;
                Color gradientTopDark;
                Color gradientBottomDark;
                // UsesRendererColors picks between the renderer-wide palette and the four colors
                // the strip carries itself. All styles below except Dialog and DialogGradient use
                // these four colors.
                if (((ToolStrip)e.ToolStrip).UsesRendererColors)
                {
                    gradientTop = Renderer.GradientTopColor;
                    gradientBottom = Renderer.GradientBottomColor;
                    gradientTopDark = Renderer.DarkGradientTopColor;
                    gradientBottomDark = Renderer.DarkGradientBottomColor;
                }
                else
                {
                    gradientTop = ((ToolStrip)e.ToolStrip).GradientTopColor;
                    gradientBottom = ((ToolStrip)e.ToolStrip).GradientBottomColor;
                    gradientTopDark = ((ToolStrip)e.ToolStrip).DarkGradientTopColor;
                    gradientBottomDark = ((ToolStrip)e.ToolStrip).DarkGradientBottomColor;
                }
                // Builds a closed outline whose corners are clipped by 3 pixels for each corner
                // flag set in CornersStyle. For bounds (0,0,100,30) with all flags set, the points
                // are (3,29), (96,29), (99,26), (99,3), (96,0), (3,0), (0,3), (0,26) and back to
                // (3,29). The last point repeats the first, so DrawLines closes the border without
                // a separate call.
                ToolStripCornersStyle cornersStyle = ((ToolStrip)e.ToolStrip).CornersStyle;
                Point[] outBorder = new Point[] {
							// bottom
							((cornersStyle&ToolStripCornersStyle.LeftBottom)!=0)?new Point(bounds.Left +3, bounds.Bottom - 1):new Point(bounds.Left , bounds.Bottom - 1), 
							((cornersStyle&ToolStripCornersStyle.RightBottom)!=0)?new Point(bounds.Right - 4, bounds.Bottom - 1):new Point(bounds.Right - 1, bounds.Bottom - 1),
							((cornersStyle&ToolStripCornersStyle.RightBottom)!=0)?new Point(bounds.Right - 1, bounds.Bottom - 4):new Point(bounds.Right - 1, bounds.Bottom - 4),
							// right
							((cornersStyle&ToolStripCornersStyle.RightTop)!=0)?new Point(bounds.Right - 1, bounds.Top + 3):new Point(bounds.Right - 1, bounds.Top ), 
							((cornersStyle&ToolStripCornersStyle.RightTop)!=0)?new Point(bounds.Right - 4, bounds.Top ):new Point(bounds.Right - 1, bounds.Top ), 
							// top
							((cornersStyle&ToolStripCornersStyle.LeftTop)!=0)?new Point(bounds.Left +3, bounds.Top ):new Point(bounds.Left , bounds.Top), 
							((cornersStyle&ToolStripCornersStyle.LeftTop)!=0)?new Point(bounds.Left , bounds.Top +3):new Point(bounds.Left , bounds.Top), 
							// left
							((cornersStyle&ToolStripCornersStyle.LeftBottom)!=0)?new Point(bounds.Left , bounds.Bottom - 4):new Point(bounds.Left , bounds.Bottom - 1), 
							((cornersStyle&ToolStripCornersStyle.LeftBottom)!=0)?new Point(bounds.Left +3, bounds.Bottom - 1):new Point(bounds.Left , bounds.Bottom - 1)
						};
                Point[] innerBorder;

                // Styles not listed in the switch paint no background at all.
                switch (((ToolStrip)e.ToolStrip).Style)
                {
                    // Vertical gradient from the top color to the bottom color, shaped by the
                    // blend and clipped to the corner outline. The border is then stroked with a
                    // pen backed by a second vertical gradient built from the dark colors.
                    case ToolStripStyle.Gradient:
                        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, gradientTop, gradientBottom, LinearGradientMode.Vertical))
                        {
                            backgroundBrush.Blend = blend;
                            g.FillPolygon(backgroundBrush, outBorder);
                        }
                        using (LinearGradientBrush borderBrush = new LinearGradientBrush(bounds, gradientTopDark, gradientBottomDark, LinearGradientMode.Vertical))
                        using (Pen borderPen = new Pen(borderBrush))
                            g.DrawLines(borderPen, outBorder);
                        break;
                    // Same as Gradient but with the top and bottom colors swapped, and with the
                    // border in the solid dark-bottom color.
                    case ToolStripStyle.InvertedGradient:
                        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, gradientBottom, gradientTop, LinearGradientMode.Vertical))
                        {
                            backgroundBrush.Blend = blend;
                            g.FillPolygon(backgroundBrush, outBorder);
                        }
                        using (Pen borderPen = new Pen(gradientBottomDark))
                            g.DrawLines(borderPen, outBorder);
                        break;
                    case ToolStripStyle.Hatched:
                        HatchStyle hatchstyle;
                        // The hatch runs across the strip's length: vertical stripes on a
                        // horizontal strip, horizontal stripes on a vertical one. The top color is
                        // the foreground and the bottom color the background.
                        if (e.ToolStrip.Orientation == Orientation.Horizontal)
                            hatchstyle = HatchStyle.DarkVertical;
                        else
                            hatchstyle = HatchStyle.DarkHorizontal;
                        using (HatchBrush backgroundBrush = new HatchBrush(hatchstyle, gradientTop, gradientBottom))
                            g.FillRectangle(backgroundBrush, bounds);
                        break;
                    case ToolStripStyle.Flat:
                        // Replaces the corner outline with a plain rectangle that ignores
                        // CornersStyle, then fills it with the solid top color and strokes it with
                        // the dark-bottom color.
                        outBorder = new Point[] {
							// bottom	
							new Point(bounds.Left, bounds.Bottom - 1), 
							new Point(bounds.Right - 1, bounds.Bottom - 1), 
							new Point(bounds.Right - 1, bounds.Bottom - 1), 
							// right
							new Point(bounds.Right - 1, bounds.Top), 
							new Point(bounds.Right - 1, bounds.Top), 
							// top
							new Point(bounds.Left, bounds.Top), 
							// left
							new Point(bounds.Left, bounds.Top ), 
							new Point(bounds.Left, bounds.Bottom - 1), 
							new Point(bounds.Left, bounds.Bottom - 1)
						};
                        using (SolidBrush backgroundBrush = new SolidBrush(gradientTop))
                            g.FillPolygon(backgroundBrush, outBorder);
                        
                        using (Pen borderPen = new Pen(gradientBottomDark))
                            g.DrawLines(borderPen, outBorder);
                        break;
                    // Dialog ignores the strip's own colors and fills the whole bounds with the
                    // shared dialog brush, with no border.
                    case ToolStripStyle.Dialog:
                        g.FillRectangle(Renderer.DialogBackBrush, bounds);
                        break;
                    // Uses the same plain rectangle as Flat but fills it with the renderer-wide
                    // gradient colors even when the strip has its own colors, and draws no border.
                    case ToolStripStyle.DialogGradient:
                        outBorder = new Point[] {
							// bottom	
							new Point(bounds.Left, bounds.Bottom - 1), 
							new Point(bounds.Right - 1, bounds.Bottom - 1), 
							new Point(bounds.Right - 1, bounds.Bottom - 1), 
							// right
							new Point(bounds.Right - 1, bounds.Top), 
							new Point(bounds.Right - 1, bounds.Top), 
							// top
							new Point(bounds.Left, bounds.Top), 
							// left
							new Point(bounds.Left, bounds.Top ), 
							new Point(bounds.Left, bounds.Bottom - 1), 
							new Point(bounds.Left, bounds.Bottom - 1)
						};
                        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, Renderer.GradientTopColor, Renderer.GradientBottomColor, LinearGradientMode.Vertical))
                        {
                            backgroundBrush.Blend = blend;
                            g.FillPolygon(backgroundBrush, outBorder);
                        }
                        break;
                    case ToolStripStyle.DoubleGradient:
                        // Paints the clipped-corner background and gradient border first, as in
                        // Gradient, then adds an inner panel further down.
                        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, ZalsaNia.Kernel.SX.Drawing.Color.Darken(gradientTop, 0), ZalsaNia.Kernel.SX.Drawing.Color.Darken(gradientBottom, 0), LinearGradientMode.Vertical))
                        {
                            backgroundBrush.Blend = blend;
                            g.FillPolygon(backgroundBrush, outBorder);
                        }
                        using (LinearGradientBrush borderBrush = new LinearGradientBrush(bounds, gradientTopDark, gradientBottomDark, LinearGradientMode.Vertical))
                        using (Pen borderPen = new Pen(borderBrush))
                            g.DrawLines(borderPen, outBorder);

                        // Shrinks bounds past the grip and leaves a margin on the other sides.
                        // With a grip 4 pixels wide, X moves right by 10 and Width drops by 15, so
                        // the right edge moves in by 5. Y moves down by 3 and Height drops by 7,
                        // so the bottom edge moves up by 4.
                        bounds.X += e.ToolStrip.GripRectangle.Width + 6;
                        bounds.Y += 3;
                        bounds.Width -= (e.ToolStrip.GripRectangle.Width + 11);
                        bounds.Height -= 7;

                        // Rounds each corner of the shrunken area by one pixel. The point list
                        // starts and ends at the same spot so the polygon is closed.
                        innerBorder = new Point[] {
							// bottom	
							new Point(bounds.Left + 1, bounds.Bottom - 1), 
							new Point(bounds.Right - 2, bounds.Bottom - 1), 
							new Point(bounds.Right - 1, bounds.Bottom - 2), 
							// right
							new Point(bounds.Right -1, bounds.Top + 1), 
							new Point(bounds.Right - 2, bounds.Top), 
							new Point(bounds.Left + 1, bounds.Top), 
							new Point(bounds.Left, bounds.Top + 1), 
							new Point(bounds.Left, bounds.Bottom - 2), 
							new Point(bounds.Left + 1, bounds.Bottom - 1)
						};
                        // The inner panel uses the renderer colors from bottom to top with no
                        // blend, so it runs opposite to the outer fill.
                        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(bounds, Renderer.GradientBottomColor, Renderer.GradientTopColor, LinearGradientMode.Vertical))
                            g.FillPolygon(backgroundBrush, innerBorder);
                        break;
                    // Fills the whole bounds with the strip's BackColor and draws no border.
                    case ToolStripStyle.Filled:
                        using (SolidBrush backgroundBrush = new SolidBrush(e.ToolStrip.BackColor))
                            g.FillRectangle(backgroundBrush, bounds);
                        break;
                    default:
                        break;

                }
                // While the menu customizer is active, a Simple separator under the mouse gets a
                // hot highlight, except while a drag is in progress. This runs after the style
                // fill, so the highlight is drawn on top of it.
                if (MenuCustomizer.IsActive )
                {
                    // Converts the cursor from screen to strip client coordinates so it can be
                    // compared with item.Bounds, which is in the strip's coordinate space.
                    Point pt = e.ToolStrip.PointToClient(Cursor.Position);
                    foreach (System.Windows.Forms.ToolStripItem item in e.ToolStrip.Items)
                        if (item is ToolStripSeparator && ((ToolStripSeparator)item).SeparatorStyle==ToolStripSeparatorStyle.Simple
                            && !(MenuCustomizer.IsDragging))
                        {
                            if (item.Bounds.Contains(pt))
                                DrawActiveItemBackground(e.Graphics, item.Bounds, ItemState.Hot);
                        }
                }
            }
            else
                base.OnRenderToolStripBackground(e);
        }
        /// <summary dInherit="True">
        /// Raises the ToolStrip.RenderToolStripBorder event.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Only menu strips get the base border. Every other strip gets none here, because
            // their border, if any, is drawn by the background code above.
            if (e.ToolStrip is MenuStrip)
            {
                base.OnRenderToolStripBorder(e);
                return;
            }
        }
        
        /// <summary dInherit="True">
        /// Raises the ToolStripPanel.RenderToolStripPanelBackground event.
        /// </summary>
        protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
        {
            Rectangle rect = e.ToolStripPanel.ClientRectangle;
            // Handled is set before the empty-size check, so an empty panel is still marked
            // handled.
            e.Handled = true;
            if (rect.Height == 0 || rect.Width == 0)
            {
                return;
            }
            // The panel gets the horizontal gradient only when its parent's Name equals this exact
            // string and the panel is docked Top. Every other panel gets the flat dialog fill.
            bool IsDockBottom = e.ToolStripPanel.Parent.Name == "ApplicationWindowToolStripContainer";
            if (IsDockBottom && e.ToolStripPanel.Dock == DockStyle.Top)
            {
                // Matches the menu strip background: the same colors, direction and blend.
                using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(rect, ZalsaNiaColors.MiddleColor, Renderer.GradientTopColor, LinearGradientMode.Horizontal))
                {
                    backgroundBrush.Blend = Blend;
                    e.Graphics.FillRectangle(backgroundBrush, rect);
                }
            }
            else
                e.Graphics.FillRectangle(Renderer.DialogBackBrush, rect);
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripItem.DrawItemCheck event.
        /// </summary>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            // A check mark is drawn only for menu items. The base renderer handles all other
            // items.
            if (e.Item is ToolStripMenuItem)
            {
                if (e.Item.Image == null)
                {
                    Graphics g = e.Graphics;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // Derives a box for the check mark from the image rectangle. For a 16x16 image
                    // at (0,0), inflating by -1 gives (1,1,14,14), and checkRect becomes
                    // (4,5,8,6).
                    Rectangle canvasRectangle = new Rectangle(e.ImageRectangle.Location, e.ImageRectangle.Size);
                    canvasRectangle.Inflate(-1, -1);
                    Rectangle checkRect = canvasRectangle;
                    checkRect.Width = canvasRectangle.Width - 6;
                    checkRect.Height = canvasRectangle.Height - 8;
                    checkRect.X += 3;
                    checkRect.Y += 4;

                    using (Pen checkPen = new Pen(ZalsaNiaColors.DialogTextColor, 2.0f))
                    {
                        // Three points form the tick. With checkRect (4,5,8,6) they are (4,8),
                        // (6,11) and (12,5): half-way down the left edge, a third of the way
                        // across the bottom, then the top-right corner.
                        g.DrawLines(checkPen, new Point[] {
							new Point(checkRect.Left, checkRect.Bottom-checkRect.Height /2),
							new Point(checkRect.Left + checkRect.Width /3, checkRect.Bottom),
							new Point(checkRect.Right, checkRect.Top) });
                    }
                }
                else
                {
                    // A checked item with an image gets a hot highlight around its image instead
                    // of a tick. The rectangle grows by 4 in each dimension and is shifted 2 left
                    // and 3 up.
                    Rectangle r = new Rectangle(e.ImageRectangle.X - 2, e.ImageRectangle.Y - 3, e.ImageRectangle.Width + 4, e.ImageRectangle.Height + 4);
                    DrawActiveItemBackground(e.Graphics, r, ItemState.Hot);
                }
            }
            else
            {
                base.OnRenderItemCheck(e);
            }
            
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripItem.DrawSeparator event.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            // Items that are not separators, and separators whose style is None, draw nothing.
            ToolStripSeparator separator=e.Item as ToolStripSeparator;
            if (separator == null|| separator.SeparatorStyle==ToolStripSeparatorStyle.None)
                return;
            if ((e.ToolStrip is ToolStrip)&&(e.Vertical))
            {
                Rectangle bounds = e.Item.ContentRectangle;
                // When the image scaling height is not 16, the line starts 1 pixel higher and ends
                // 2 pixels lower, because Y drops by 1 while Height grows by 3.
                if (e.ToolStrip.ImageScalingSize.Height != 16)
                {
                    bounds.Y--;
                    bounds.Height += 3;
                }
                // The separator color comes from the theme key, with black as the fallback.
                using (Pen borderPen = new Pen(ThemeManager.CurrentTheme.GetColor("global_separator", ZalsaNia.Kernel.SX.Drawing.Color.Black)))
                {
                    int top = bounds.Top;
                    int bottom = bounds.Bottom;
                    switch (((ToolStrip)e.ToolStrip).Style)
                    {
                        // Gradient style shortens the line by 2 at the top and 4 at the bottom.
                        case ToolStripStyle.Gradient:
                            top += 2;
                            bottom -= 4;
                            // A Double separator draws a pair of lines at x 8 and 12. When the
                            // separator is wider than 30, it draws a second pair 9 and 5 pixels
                            // from its right edge. The x values are in the item's own coordinates.
                            if (separator.SeparatorStyle==ToolStripSeparatorStyle.Double)
                            {
                                
                                e.Graphics.DrawLine(borderPen, 8, top, 8, bottom);
                                e.Graphics.DrawLine(borderPen, 12, top, 12, bottom);
                                if (bounds.Width > 30)
                                {
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 9, top, bounds.Width - 9, bottom);
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 5, top, bounds.Width - 5, bottom);
                                }
                            }
                            else
                            {
                                // A single line sits one pixel right of centre. For a width of 6
                                // that is x = 4.
                                int lineX = bounds.Width / 2 + 1;
                                e.Graphics.DrawLine(borderPen, lineX, top, lineX, bottom);
                            }
                            break;
                        case ToolStripStyle.DoubleGradient:
                            if (separator.FillsRemainingSpace)
                            {
                                e.Graphics.DrawLine(borderPen, 7, top, 7, bottom);
                                e.Graphics.DrawLine(borderPen, 11, top, 11, bottom);
                                if (bounds.Width > 30)
                                {
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 10, top, bounds.Width - 10, bottom);
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 6, top, bounds.Width - 6, bottom);
                                }

                            }
                            else
                            {
                                int lineX = bounds.Width / 2;
                                e.Graphics.DrawLine(borderPen, lineX, top, lineX, bottom);
                            }
                            // Second pass, one pixel to the right of the first.
                            if (separator.FillsRemainingSpace)
                            {
                                e.Graphics.DrawLine(borderPen, 8, top, 8, bottom);
                                e.Graphics.DrawLine(borderPen, 12, top, 12, bottom);
                                if (bounds.Width > 30)
                                {
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 9, top, bounds.Width - 9, bottom);
                                    e.Graphics.DrawLine(borderPen, bounds.Width - 5, top, bounds.Width - 5, bottom);
                                }
                            }
                            else
                            {
                                int lineX = bounds.Width / 2 + 1;
                                e.Graphics.DrawLine(borderPen, lineX, top, lineX, bottom);
                            }
                            break;
                        // A separator that fills the remaining space draws nothing in Filled
                        // style. A Double separator draws lines at x 5 and 7.
                        case ToolStripStyle.Filled:
                            if (separator.FillsRemainingSpace)
                                return;
                            else if (separator.SeparatorStyle==ToolStripSeparatorStyle.Double)
                            {
                                e.Graphics.DrawLine(borderPen, 5, top, 5, bottom);
                                e.Graphics.DrawLine(borderPen, 7, top, 7, bottom);
                            }
                            else
                            {
                                int lineX = bounds.Width / 2 + 1;
                                e.Graphics.DrawLine(borderPen, lineX, top, lineX, bottom);
                            }
                            break;
                        // Vertical separators on strips with any other style fall back to the base
                        // renderer.
                        default:
                            base.OnRenderSeparator(e);
                            break;

                    }
                }
            }
            else if ((e.ToolStrip is ToolStripDropDownMenu) && (!e.Vertical))
            {
                Rectangle bounds = e.Item.ContentRectangle;
                // Horizontal separators in drop-down menus start past the image margin. With a
                // 16-wide scaling size, X moves by 28 and Width drops by 31, so the line stops 3
                // pixels before the right edge.
                bounds.X += e.ToolStrip.ImageScalingSize.Width + 12;
                bounds.Width -= (e.ToolStrip.ImageScalingSize.Width + 15);
                using (Pen borderPen = new Pen(ThemeManager.CurrentTheme.GetColor("global_separator", new ZalsaNia.Kernel.SX.Drawing.Color(0, 0, 0))))
                {
                    // The line is drawn at the vertical midpoint of the content rectangle.
                    e.Graphics.DrawLine(borderPen, bounds.Left, (bounds.Top + bounds.Bottom) / 2, bounds.Right - 1, (bounds.Top + bounds.Bottom) / 2);
                }
            }
            else
            {
                base.OnRenderSeparator(e);
            }
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripStrip.DrawImageMargin event.
        /// </summary>
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            // Skips drawing when the margin is empty.
            Rectangle rect = e.AffectedBounds;
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }
            // The fill is trimmed by one pixel at the top and bottom. The brush is still built on
            // the full AffectedBounds, so the gradient spans the whole margin.
            rect.Y += 1;
            rect.Height -= 2;
            
            // Both gradient colors come from theme keys. The left one falls back to the renderer
            // top color, the right one to a fixed RGB color.
            using (LinearGradientBrush background = new LinearGradientBrush(e.AffectedBounds, ThemeManager.CurrentTheme.GetColor("global_contextmenu_margin_left", (ZalsaNia.Kernel.SX.Drawing.Color)Renderer.GradientTopColor), ThemeManager.CurrentTheme.GetColor("global_contextmenu_margin_right", (ZalsaNia.Kernel.SX.Drawing.Color)Color.FromArgb(185, 193, 216)), LinearGradientMode.Horizontal))
            {
                background.Blend = blend;
                e.Graphics.FillRectangle(background, rect);
            }
            // Draws a line down the margin's left edge at x = 0, from the top to the trimmed
            // height.
            using (Pen terPen = new Pen(DarkGradientBottomColor))
                e.Graphics.DrawLine(terPen, 0, 0, 0, rect.Height);
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripStrip.DrawMenuBackground event.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripMenuItem item = e.Item as ToolStripMenuItem;
            // A hot highlight is drawn when the item is selected, or when its drop-down is open
            // and holds the focus.
            if (e.Item.Selected || (item != null && item.DropDown != null && item.DropDown.Visible&&item.DropDown.ContainsFocus))
            {
                Rectangle rect = e.Item.ContentRectangle;
                rect.Y--;
                rect.Height += 1;
                // Top-level items on a menu strip are narrowed by 2 on the left and 3 on the
                // right. The rectangle was already raised by one pixel and made one pixel taller
                // for every menu item.
                if (e.Item is ToolStripMenuItem && e.Item.Owner is MenuStrip)
                {
                    rect.X += 2;
                    rect.Width -= 5;
                }
                DrawActiveItemBackground(e.Graphics, rect, ItemState.Hot);
                return;
            }
            else if (item != null && item.DropDown != null && item.DropDown.Visible)
            {
                // When the drop-down is open but not focused, a top-level item is drawn as a
                // framed dialog-colored box, so it appears joined to its open drop-down. The width
                // is reduced by 1 so that the right edge of the frame stays inside the item.
                if (e.Item.Owner is MenuStrip)
                {
                    Rectangle rect = item.Bounds;
                    rect.Location = new Point(0, 0);
                    e.Graphics.FillRectangle(DialogBackBrush, rect);
                    using (Pen terPen = new Pen(DarkGradientBottomColor))
                    {
                        rect.Width -= 1;
                        e.Graphics.DrawRectangle(terPen, rect);
                    }
                }
                else
                {
                    // Inside a drop-down, the fill starts past the image margin. With a 16-wide
                    // scaling size the break point is 25, so the fill covers x from 25 to the
                    // item's right edge.
                    int breakPoint = item.Owner.ImageScalingSize.Width + 9;
                    Rectangle rect = item.Bounds;
                    rect.Location = new Point(breakPoint, 0);
                    rect.Width -= breakPoint;
                    e.Graphics.FillRectangle(DialogBackBrush, rect);
                }
            }
            else
                base.OnRenderMenuItemBackground(e);
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripItem.DrawArrow event.
        /// </summary>
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // The arrow color is taken from the theme before the base renderer draws it,
            // overriding whatever color the caller set.
            e.ArrowColor = ThemeManager.CurrentTheme.GetColor("systemcolors_graphic_foreground", ZalsaNia.Kernel.SX.Drawing.Color.Black);
            base.OnRenderArrow(e);
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripItem.RenderItemBackground event.
        /// </summary>
        protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
        {
            // No change from the base behaviour.
            base.OnRenderItemBackground(e);


        }

        /// <summary dInherit="True">
        /// Raises the ToolStripButton.DrawButtonBackground event.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            
            ToolStripButton item = e.Item as ToolStripButton;
            RegionedToolStrip regionedStrip = item.Owner as RegionedToolStrip;
            // The hover background is drawn only for a selected button that is not active. Checked
            // buttons get their highlight in OnRenderItemImage instead.
            if (!item.IsActive && (item.Selected))
            {
                // Buttons owned by a RegionedToolStrip whose IsRegioned is set get no hover
                // background here.
                if (!(regionedStrip != null && regionedStrip.IsRegioned))
                    DrawHoveringItemBackground(e.Graphics, new Rectangle(0, 0, item.Width - 1, item.Height - 1));
            }
        }

        /// <summary dInherit="True">
        /// Raises the ToolStripSplitButton.DrawSplitButtonBackground event.
        /// </summary>
        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Anything that is not a split button is passed to the base renderer.
            ToolStripSplitButton item = e.Item as ToolStripSplitButton;
            if (item==null)
            {
                base.OnRenderSplitButtonBackground(e);
                return;
            }
            // While the drop-down is open, the whole item gets a framed dialog-colored box and the
            // arrow is drawn in the part to the right of ButtonBounds.
            if (item.DropDown != null && item.DropDown.Visible)
            {
                Rectangle rect = e.Item.Bounds;
                rect.Location = new Point(0, 0);
                e.Graphics.FillRectangle(DialogBackBrush, rect);
                using (Pen terPen = new Pen(DarkGradientBottomColor))
                {
                    rect.Width -= 1;
                    e.Graphics.DrawRectangle(terPen, rect);
                }
                // The arrow area starts one pixel inside the button part. For an item 40 wide with
                // a 28-wide button, the rectangle starts at x 27 and is 12 wide.
                rect = new Rectangle(item.ButtonBounds.Width - 1, 0, item.Bounds.Width - item.ButtonBounds.Width, item.Bounds.Height - 1); 
                DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, item, rect, ZalsaNiaColors.DialogTextColor, ArrowDirection.Down));
            }
            else if (item.Selected)
            {
                // The button part gets a hover background only when the item is not active. The
                // arrow part is always highlighted while the item is selected.
                if (!item.IsActive)
                {
                    DrawHoveringItemBackground(e.Graphics, new Rectangle(0, 0, item.ButtonBounds.Width, item.ButtonBounds.Height- 1));
                }
                // Uses the same arrow area as the open-drop-down case.
                Rectangle rect = new Rectangle(item.ButtonBounds.Width - 1, 0, item.Bounds.Width - item.ButtonBounds.Width, item.Bounds.Height -1) ;
                DrawHoveringItemBackground(e.Graphics, rect);
                DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, item, rect, ZalsaNiaColors.DialogTextColor, ArrowDirection.Down));
            }
            else
            {
                Rectangle rect = new Rectangle(item.ButtonBounds.Width - 1, 0, item.Bounds.Width - item.ButtonBounds.Width, item.Bounds.Height - 1);
                DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, item, rect, ZalsaNiaColors.DialogTextColor, ArrowDirection.Down));
            }
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // While the drop-down is open, the item gets a white fill with a frame. Otherwise a
            // hover background is drawn only when the item is selected, and nothing is drawn when
            // it is neither.
            ToolStripDropDownButton item = e.Item as ToolStripDropDownButton;
            if (item.DropDown != null && item.DropDown.Visible)
            {
                Rectangle rect = e.Item.Bounds;
                rect.Location = new Point(0, 0);
                e.Graphics.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Brushes.White, rect);
                using (Pen terPen = new Pen(DarkGradientBottomColor))
                {
                    rect.Width -= 1;
                    e.Graphics.DrawRectangle(terPen, rect);
                }
            }
            else if (item.Selected)
                DrawHoveringItemBackground(e.Graphics, new Rectangle(0, 0, item.Width - 1, item.Height - 1));
        }
        /// <summary dInherit="True">
        /// Raises the ToolStripItem.RenderItemText event.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item is ToolStripMenuItem)
            {
                // A menu item uses the selected text color while it is selected or its drop-down
                // is open. The base renderer then draws the text with that color.
                if (e.Item.Selected || (((ToolStripMenuItem)e.Item).DropDown != null && ((ToolStripMenuItem)e.Item).DropDown.Visible))
                {
                    e.TextColor = ZalsaNiaColors.DialogSelectedTextColor;
                }
                base.OnRenderItemText(e);

            }
            else
            {
                base.OnRenderItemText(e);
            }
        }
        /// <summary dInherit="True">
        /// Raises the ToolStripItem.RenderItemImage event.
        /// </summary>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Menu items and items on a DialogToolStrip keep the base image drawing.
            if (e.Item is ToolStripMenuItem || e.Item.Owner is DialogToolStrip)
            {
                base.OnRenderItemImage(e);
            }
            else
            {
                if (e.Item is ToolStripButton)
                {
                    // A checked button gets an active background before its image is drawn, so the
                    // image appears on top of it.
                    if (((ToolStripButton)e.Item).Checked)
                    {
                        Rectangle activeArea;
                        // Strips of the ToolStrip type highlight the whole content rectangle.
                        // Other strips highlight only the image rectangle.
                        if (e.ToolStrip is ToolStrip)
                            activeArea = e.Item.ContentRectangle;
                        else
                            activeArea = e.ImageRectangle;
                        // The area grows 2 pixels up and to the left and 1 pixel past the right
                        // and bottom edges, because X and Y drop by 2 while Width and Height grow
                        // by 3.
                        activeArea.X -= 2;
                        activeArea.Y -= 2;
                        activeArea.Width += 3;
                        activeArea.Height += 3;

                        // The state is always Selected, and Hot is added while the cursor is
                        // inside the item. For example, the cursor at (5,5) in strip coordinates
                        // over an item at (0,0,23,22) gives Selected and Hot.
                        ItemState state = ItemState.Selected;
                        Point mousePosition = e.ToolStrip.PointToClient(Cursor.Position);
                        if (e.Item.Bounds.Contains(mousePosition))
                            state |= ItemState.Hot;
                        DrawActiveItemBackground(e.Graphics, activeArea, state);
                    }
                    if (e.Image != null)
                    {
                        // Enabled images are drawn at their rectangle. Disabled ones are drawn by
                        // ControlPaint in a greyed form against the middle color.
                        if (e.Item.Enabled)
                            e.Graphics.DrawImage(e.Image, e.ImageRectangle);
                        else
                            ControlPaint.DrawImageDisabled(e.Graphics, e.Image, e.ImageRectangle.X, e.ImageRectangle.Y, ZalsaNiaColors.MiddleColor);
                    }
                }
                else
                {
                    base.OnRenderItemImage(e);
                }
            }
        }

        #region Renders
        /// <summary>
        /// Shortcut for the hot state of DrawActiveItemBackground from the imported Renderer. The
        /// button, split-button and drop-down-button hover paths above use it.
        /// </summary>
        internal static void DrawHoveringItemBackground(Graphics inGraphics, System.Drawing.Rectangle inRectangle)
        {
            DrawActiveItemBackground(inGraphics, inRectangle, ItemState.Hot);
        }
        #endregion
    }




}
