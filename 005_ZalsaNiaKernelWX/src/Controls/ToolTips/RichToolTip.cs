/*
 * Renders a tooltip as a bitmap built from a tree of items: title parts, an optional image from
 * the base class, and content rows. Callers fill titleItem and contents through the SetTitle, Add*
 * and AddLine methods. Create then nests them under one root, main, and PerformLayout sizes the
 * root and places every child through RichToolTipGroupItem.UpdateBounds. DrawToGraphics paints the
 * background, the frame and the items; SetToolTip prerenders into cacheBitmap and builds a filler
 * string sized to it. The IsUpToDate flag gates every rebuild, so changes made after a build show
 * only once it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Controls.ToolTips;
using ZalsaNia.Kernel.WX.Drawing;
using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Icon = System.Drawing.Icon;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
    /// <summary>
    /// Only subclasses can create instances, since the constructor is protected, and they can
    /// refresh their data in UpdateData before each rebuild. The tooltip itself is assigned as the
    /// Parent of its title and contents groups.
    /// </summary>
    public class RichToolTip : ToolTipBitmap, IToolTipItemContainer
    {
        /// <summary>
        /// Columns group that wraps the title parts, created by CreateTitleColumn and extended by
        /// AddTitleItem. Its gradient colors are copied from the title color properties when it is
        /// created, so those properties must be set before a title is set.
        /// </summary>
        private RichToolTipGroupItem titleItem;

        /// <summary>
        /// Lines group of content rows, created by the first AddItem call.
        /// </summary>
        private RichToolTipGroupItem contents;

        /// <summary>
        /// Root of the item tree that Create assembles. It is null before a successful build or
        /// when there is nothing to show, and ClearItems disposes it before each rebuild.
        /// </summary>
        private RichToolTipItem main;

        /// <summary>
        /// The body gradient colors are read by DrawToGraphics. A change made after the cache was
        /// rendered stays invisible until IsUpToDate is cleared and PreCreate runs again.
        /// </summary>
        private Color backGroundGradientTopColor;

        private Color backGroundGradientBottomColor;

        private Color titleGradientTopColor;

        private Color titleGradientBottomColor;

        /// <summary>
        /// Prerendered image of the whole tooltip. It is reallocated only when the laid-out size
        /// changes and is disposed with the tooltip.
        /// </summary>
        private Bitmap cacheBitmap;

        /// <summary>
        /// The status font and its metrics are measured once, for all instances, in the static
        /// constructor, and are used only to size the filler text.
        /// </summary>
        private static Font tooltipFont;

        private static int avgCharWidth;

        private static int lineHeight;

        /// <summary>
        /// Text handed to the base SetToolTip; UpdateToolTipFillText sizes it to roughly cover the
        /// rendered bitmap.
        /// </summary>
        private string tooltipFillText;

        /// <summary>
        /// Yields the root item when one exists, so it enumerates zero or one item.
        /// </summary>
        public IEnumerable<RichToolTipItem> Items
        {
            get
            {
                if (main != null)
                {
                    yield return main;
                }
            }
        }

        /// <summary>
        /// The getter returns the wrapping group, not the item passed to the setter. Setting null
        /// is ignored; any other value replaces the title group with a new one that holds only that
        /// item.
        /// </summary>
        public RichToolTipItem Title
        {
            get
            {
                return titleItem;
            }
            set
            {
                if (value != null)
                {
                    CreateTitleColumn(value);
                }
            }
        }

        public Color BackGroundGradientTopColor
        {
            get
            {
                return backGroundGradientTopColor;
            }
            set
            {
                backGroundGradientTopColor = value;
            }
        }

        public Color BackGroundGradientBottomColor
        {
            get
            {
                return backGroundGradientBottomColor;
            }
            set
            {
                backGroundGradientBottomColor = value;
            }
        }

        public Color TitleGradientTopColor
        {
            get
            {
                return titleGradientTopColor;
            }
            set
            {
                titleGradientTopColor = value;
            }
        }

        public Color TitleGradientBottomColor
        {
            get
            {
                return titleGradientBottomColor;
            }
            set
            {
                titleGradientBottomColor = value;
            }
        }

        /// <summary>
        /// Size of the laid-out root, placed at the origin (0, 0) and set only by PerformLayout.
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// False makes the next PreCreate or Create rebuild the tree; Create sets it to true only
        /// when UpdateData returns true.
        /// </summary>
        public bool IsUpToDate { get; set; }

        /// <summary>
        /// Default look: white fading to the renderer's bottom color for the body, and the
        /// renderer's dark gradient for the title. The filler text starts as a single space rather
        /// than an empty string.
        /// </summary>
        protected RichToolTip()
        {
            backGroundGradientTopColor = Color.White;
            backGroundGradientBottomColor = Renderer.GradientBottomColor;
            titleGradientTopColor = Renderer.DarkGradientTopColor;
            titleGradientBottomColor = Renderer.DarkGradientBottomColor;
            tooltipFillText = " ";
        }

        static RichToolTip()
        {
            // Reads the system's non-client metrics into a NONCLIENTMETRICS structure; cbSize must
            // hold the structure size before the call.
            Gdi.NONCLIENTMETRICS metrics = default(Gdi.NONCLIENTMETRICS);
            metrics.cbSize = Marshal.SizeOf<Gdi.NONCLIENTMETRICS>();
            Gdi.SystemParametersInfo(41, metrics.cbSize, ref metrics, 0);
            Gdi.LOGFONT logFont = metrics.lfStatusFont;
            // The status font the metrics describe. Font.FromLogFont(logFont) cannot be used: under Mono it
            // takes only the LOGFONT of System.Drawing, and the metrics' status font is the system one.
            tooltipFont = SystemFonts.StatusFont;
            // Measures the font on the screen DC. The font handle is selected in and the metrics
            // are read, then the previous font is selected back before the handle is deleted, and
            // the DC is released.
            Gdi.TEXTMETRIC textMetric = default(Gdi.TEXTMETRIC);
            IntPtr dc = Gdi.GetDC(IntPtr.Zero);
            IntPtr hFont = tooltipFont.ToHfont();
            IntPtr oldFont = Gdi.SelectObject(dc, hFont);
            Gdi.GetTextMetrics(dc, ref textMetric);
            Gdi.SelectObject(dc, oldFont);
            Gdi.DeleteObject(hFont);
            Gdi.ReleaseDC(IntPtr.Zero, dc);
            avgCharWidth = textMetric.tmAveCharWidth;
            // The line height includes external leading, the extra spacing the font specifies
            // between rows, so the filler lines follow the text line pitch.
            lineHeight = textMetric.tmHeight + textMetric.tmExternalLeading;
        }

        /// <summary>
        /// Hook run before each rebuild, where subclasses refresh their items. Returning false
        /// leaves IsUpToDate false, which skips the rebuild and makes the popup handler cancel the
        /// display.
        /// </summary>
        protected virtual bool UpdateData()
        {
            return true;
        }

        /// <summary>
        /// PreCreate has to run first because the filler text passed to the base depends on the
        /// size from the fresh layout.
        /// </summary>
        public override void SetToolTip(Control inControl)
        {
            PreCreate();
            base.SetToolTip(inControl, tooltipFillText);
        }

        /// <summary>
        /// Does nothing when the tree is up to date. Otherwise it records the old Bounds size,
        /// rebuilds, and redraws into cacheBitmap. The filler text is recomputed only when the
        /// laid-out size differs from the old one.
        /// </summary>
        private void PreCreate()
        {
            if (!IsUpToDate)
            {
                Size size = Bounds.Size;
                Create();
                Size size2 = Bounds.Size;
                // A bitmap whose size already matches is kept and redrawn in place, which avoids
                // an allocation on each rebuild.
                if (cacheBitmap == null || cacheBitmap.Size != size2)
                {
                    if (cacheBitmap != null)
                    {
                        cacheBitmap.Dispose();
                    }
                    cacheBitmap = new Bitmap(size2.Width, size2.Height);
                }
                using (Graphics graphics = Graphics.FromImage(cacheBitmap))
                {
                    DrawToGraphics(graphics);
                }
                if (size2 != size)
                {
                    UpdateToolTipFillText(size2);
                }
            }
        }

        /// <summary>
        /// Calls UpdateData and, when that succeeds, discards the old tree and nests the title, the
        /// base class Bitmap and contents, each inside the one before. The container variable
        /// tracks the innermost group, so the next part is added inside it. With a title, a bitmap
        /// and contents the result is Lines[title group, Columns[image, contents]]; with only
        /// contents, main is contents itself.
        /// </summary>
        private void Create()
        {
            if (!IsUpToDate)
            {
                IsUpToDate = UpdateData();
                if (IsUpToDate)
                {
                    // ClearItems disposes the old root, and RichToolTipGroupItem.Dispose carries
                    // this down to every child, including titleItem and contents when they were
                    // attached to it.
                    ClearItems();
                    IToolTipItemContainer toolTipItemContainer = null;
                    if (titleItem != null)
                    {
                        RichToolTipGroupItem richToolTipGroupItem = new RichToolTipGroupItem();
                        richToolTipGroupItem.ItemsLayout = RichToolTipGroupItem.Layout.Lines;
                        richToolTipGroupItem.AddItem(titleItem);
                        main = richToolTipGroupItem;
                        toolTipItemContainer = richToolTipGroupItem;
                    }
                    // The image sits in a bordered Columns group, centered vertically, with four
                    // pixels of padding around the group and four more to the image's right.
                    if (base.Bitmap != null)
                    {
                        RichToolTipGroupItem richToolTipGroupItem2 = new RichToolTipGroupItem();
                        richToolTipGroupItem2.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
                        richToolTipGroupItem2.BorderStyle = ToolTipItemBorderStyle.Single;
                        richToolTipGroupItem2.VerticalAlignement = RichToolTipGroupItem.Align.Center;
                        richToolTipGroupItem2.Margins = new Padding(0, -1, 0, 0);
                        richToolTipGroupItem2.Padding = new Padding(4);
                        richToolTipGroupItem2.AddItem(new RichToolTipImageItem(base.Bitmap)
                        {
                            Padding = new Padding(0, 0, 4, 0)
                        });
                        // Each part becomes the root only if no earlier part did.
                        if (main == null)
                        {
                            main = richToolTipGroupItem2;
                        }
                        toolTipItemContainer?.AddItem(richToolTipGroupItem2);
                        toolTipItemContainer = richToolTipGroupItem2;
                    }
                    // Empty contents are left out, so a tooltip with only a title or an image gets
                    // no blank row.
                    if (contents != null && !contents.IsEmpty)
                    {
                        if (main == null)
                        {
                            main = contents;
                        }
                        toolTipItemContainer?.AddItem(contents);
                    }
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Sizes the root to its minimum size at the origin, then UpdateBounds places every
        /// descendant inside it. With no root, Bounds keeps its previous value.
        /// </summary>
        private void PerformLayout()
        {
            if (main != null)
            {
                Bounds = new Rectangle(new Point(0, 0), main.GetMinSize());
                main.UpdateBounds(Bounds);
            }
        }

        /// <summary>
        /// Disposes the current root tree and clears main; the titleItem and contents fields still
        /// point at their groups.
        /// </summary>
        protected void ClearItems()
        {
            if (main != null)
            {
                main.Dispose();
                main = null;
            }
        }

        /// <summary>
        /// Disposes titleItem and the cache, then the root tree through ClearItems.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (titleItem != null)
                {
                    titleItem.Dispose();
                }
                if (cacheBitmap != null)
                {
                    cacheBitmap.Dispose();
                }
                ClearItems();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wraps the item in a new centered, bordered Columns group that takes the current title
        /// colors, and replaces titleItem with it.
        /// </summary>
        private void CreateTitleColumn(RichToolTipItem inTitleItem)
        {
            titleItem = new RichToolTipGroupItem();
            titleItem.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
            titleItem.HorizontalAlignement = RichToolTipGroupItem.Align.Center;
            titleItem.Parent = this;
            titleItem.TopColor = TitleGradientTopColor;
            titleItem.BottomColor = TitleGradientBottomColor;
            titleItem.BorderStyle = ToolTipItemBorderStyle.Single;
            titleItem.Padding = new Padding(2, 4, 2, 4);
            titleItem.AddItem(inTitleItem);
        }

        /// <summary>
        /// Appends another column to the current title, or starts a new title when there is none.
        /// </summary>
        private void AddTitleItem(RichToolTipItem inTitleItem)
        {
            if (titleItem == null)
            {
                CreateTitleColumn(inTitleItem);
            }
            else
            {
                titleItem.AddItem(inTitleItem);
            }
        }

        /// <summary>
        /// Default title text: menu font, bold and underlined, in white smoke. Null or empty text
        /// is ignored and leaves any existing title in place.
        /// </summary>
        public void SetTitle(string inText)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                CreateTitleColumn(new RichToolTipTextItem(inText)
                {
                    Font = SystemInformation.MenuFont,
                    Brush = Brushes.WhiteSmoke,
                    FontStyle = (FontStyle.Bold | FontStyle.Underline)
                });
            }
        }

        /// <summary>
        /// Same defaults as SetTitle(string), with the caller's brush.
        /// </summary>
        public void SetTitle(string inText, Brush inBrush)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                CreateTitleColumn(new RichToolTipTextItem(inText, inBrush)
                {
                    Font = SystemInformation.MenuFont,
                    FontStyle = (FontStyle.Bold | FontStyle.Underline)
                });
            }
        }

        /// <summary>
        /// With a caller font no bold or underline style is applied; only the brush gets a default.
        /// </summary>
        public void SetTitle(string inText, Font inFont)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                CreateTitleColumn(new RichToolTipTextItem(inText, inFont)
                {
                    Brush = Brushes.WhiteSmoke
                });
            }
        }

        public void SetTitle(string inText, Brush inBrush, Font inFont)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                CreateTitleColumn(new RichToolTipTextItem(inText, inBrush, inFont));
            }
        }

        /// <summary>
        /// Unlike SetTitle, this appends to an existing title instead of replacing it, using the
        /// default title styling.
        /// </summary>
        public void AddTextTitle(string inText)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                AddTitleItem(new RichToolTipTextItem(inText)
                {
                    Font = SystemInformation.MenuFont,
                    Brush = Brushes.WhiteSmoke,
                    FontStyle = (FontStyle.Bold | FontStyle.Underline)
                });
            }
        }

        /// <summary>
        /// Replaces the title with an image; the image item disposes the image along with the
        /// tooltip.
        /// </summary>
        public void SetTitle(Image inImage)
        {
            if (inImage != null)
            {
                CreateTitleColumn(new RichToolTipImageItem(inImage));
            }
        }

        public void AddImageTitle(Image inImage)
        {
            if (inImage != null)
            {
                AddTitleItem(new RichToolTipImageItem(inImage));
            }
        }

        /// <summary>
        /// Every content row passes through here. It throws on null and creates contents as a Lines
        /// group on first use, so rows stack downwards in call order.
        /// </summary>
        public void AddItem(RichToolTipItem inItem)
        {
            if (inItem == null)
            {
                throw new ArgumentNullException();
            }
            if (contents == null)
            {
                contents = new RichToolTipGroupItem();
                contents.ItemsLayout = RichToolTipGroupItem.Layout.Lines;
                contents.Parent = this;
            }
            contents.AddItem(inItem);
        }

        /// <summary>
        /// The text line overloads skip null or empty text without throwing.
        /// </summary>
        public void AddTextLine(string inText)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                AddItem(new RichToolTipTextItem(inText));
            }
        }

        public void AddTextLine(string inText, Brush inBrush)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                AddItem(new RichToolTipTextItem(inText, inBrush));
            }
        }

        public void AddTextLine(string inText, Font inFont)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                AddItem(new RichToolTipTextItem(inText, inFont));
            }
        }

        public void AddTextLine(string inText, Brush inBrush, Font inFont)
        {
            if (!string.IsNullOrEmpty(inText))
            {
                AddItem(new RichToolTipTextItem(inText, inBrush, inFont));
            }
        }

        /// <summary>
        /// The image overloads throw on null instead of skipping it. The image is disposed together
        /// with the tooltip.
        /// </summary>
        public void AddImageLine(Image inImage)
        {
            if (inImage == null)
            {
                throw new ArgumentNullException("inImage", "Image specified is null.");
            }
            AddItem(new RichToolTipImageItem(inImage));
        }

        public void AddImageLine(Image inImage, bool inDrawBorder)
        {
            if (inImage == null)
            {
                throw new ArgumentNullException("inImage", "Image specified is null.");
            }
            AddItem(new RichToolTipImageItem(inImage));
        }

        public void AddImageLine(Image inImage, bool inDrawBorder, Pen inBorderPen)
        {
            if (inImage == null)
            {
                throw new ArgumentNullException("inImage", "Image specified is null.");
            }
            AddItem(new RichToolTipImageItem(inImage));
        }

        /// <summary>
        /// The separator is wrapped in its own group: as a group child of the Lines contents,
        /// UpdateBounds gives that group the full content width instead of its minimum width.
        /// </summary>
        public void AddSeparator()
        {
            RichToolTipGroupItem richToolTipGroupItem = new RichToolTipGroupItem();
            richToolTipGroupItem.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
            richToolTipGroupItem.TopColor = Color.Empty;
            richToolTipGroupItem.BottomColor = Color.Empty;
            richToolTipGroupItem.AddItem(new RichToolTipSeparatorItem());
            AddItem(richToolTipGroupItem);
        }

        /// <summary>
        /// Builds one content row from a mixed argument list. Strings, images, icons and ready
        /// items each start a new item. Size, Font, FontStyle, Brush, Color and border style
        /// arguments change the item created last. Align, and any Color or border style given
        /// before the first item, apply to the row's group. Other non-null objects become text
        /// through ToString, and null arguments are ignored.
        /// </summary>
        public void AddLine(params object[] inArgs)
        {
            if (inArgs != null && inArgs.Length != 0)
            {
                RichToolTipItem richToolTipItem = null;
                ZalsaNia.Kernel.SX.Collections.Generic.List<RichToolTipItem> list = new ZalsaNia.Kernel.SX.Collections.Generic.List<RichToolTipItem>(inArgs.Length);
                ToolTipItemBorderStyle borderStyle = ToolTipItemBorderStyle.None;
                Color color = Color.Empty;
                Color color2 = Color.Empty;
                RichToolTipGroupItem.Align horizontalAlignment = RichToolTipGroupItem.Align.Near;
                object[] array = inArgs;
                foreach (object obj in array)
                {
                    if (obj is RichToolTipItem)
                    {
                        richToolTipItem = (RichToolTipItem)obj;
                        list.Add(richToolTipItem);
                        continue;
                    }
                    if (obj is string)
                    {
                        richToolTipItem = new RichToolTipTextItem((string)obj);
                        list.Add(richToolTipItem);
                        continue;
                    }
                    if (obj is Image)
                    {
                        richToolTipItem = new RichToolTipImageItem((Image)obj);
                        list.Add(richToolTipItem);
                        continue;
                    }
                    // A Size rescales only an image item that came just before it, replacing its
                    // image with a new Bitmap of that size; after any other kind of item it is
                    // ignored.
                    if (obj is Size)
                    {
                        if (richToolTipItem is RichToolTipImageItem)
                        {
                            RichToolTipImageItem richToolTipImageItem = (RichToolTipImageItem)richToolTipItem;
                            if (richToolTipImageItem.ItemImage != null)
                            {
                                richToolTipImageItem.ItemImage = new Bitmap(richToolTipImageItem.ItemImage, (Size)obj);
                            }
                        }
                        continue;
                    }
                    if (obj is Icon)
                    {
                        // The icon is turned into a new bitmap, which the image item then owns.
                        richToolTipItem = new RichToolTipImageItem(((Icon)obj).ToBitmap());
                        list.Add(richToolTipItem);
                        continue;
                    }
                    if (obj is Font)
                    {
                        if (richToolTipItem is RichToolTipTextItem)
                        {
                            ((RichToolTipTextItem)richToolTipItem).Font = (Font)obj;
                        }
                        continue;
                    }
                    if (obj is FontStyle)
                    {
                        if (richToolTipItem is RichToolTipTextItem)
                        {
                            ((RichToolTipTextItem)richToolTipItem).FontStyle = (FontStyle)obj;
                        }
                        continue;
                    }
                    // A Color after a text item sets its text color; after another item it fills
                    // TopColor, then BottomColor. Before any item it fills the group's top color,
                    // then its bottom color, and a third color is ignored. For example,
                    // AddLine(Color.White, Color.Gray, "A", "B") gives a group fading from white
                    // to gray.
                    if (obj is Color)
                    {
                        Color color3 = (Color)obj;
                        if (!(richToolTipItem is RichToolTipTextItem))
                        {
                            if (richToolTipItem != null)
                            {
                                if (richToolTipItem.TopColor.IsEmpty)
                                {
                                    richToolTipItem.TopColor = color3;
                                }
                                else if (richToolTipItem.BottomColor.IsEmpty)
                                {
                                    richToolTipItem.BottomColor = color3;
                                }
                            }
                            else if (color.IsEmpty)
                            {
                                color = color3;
                            }
                            else if (color2.IsEmpty)
                            {
                                color2 = color3;
                            }
                        }
                        else
                        {
                            ((RichToolTipTextItem)richToolTipItem).TextColor = color3;
                        }
                        continue;
                    }
                    if (obj is Brush)
                    {
                        if (richToolTipItem is RichToolTipTextItem)
                        {
                            ((RichToolTipTextItem)richToolTipItem).Brush = (Brush)obj;
                        }
                        continue;
                    }
                    // A border style before any item goes to the row group; after an item it
                    // applies to that item.
                    if (obj is ToolTipItemBorderStyle)
                    {
                        if (richToolTipItem != null)
                        {
                            richToolTipItem.BorderStyle = (ToolTipItemBorderStyle)obj;
                        }
                        else
                        {
                            borderStyle = (ToolTipItemBorderStyle)obj;
                        }
                        continue;
                    }
                    if (obj is RichToolTipGroupItem.Align)
                    {
                        // The alignment always goes to the row group, whatever comes before it.
                        horizontalAlignment = (RichToolTipGroupItem.Align)obj;
                        continue;
                    }
                    if (obj != null)
                    {
                        string text = obj.ToString();
                        if (!string.IsNullOrEmpty(text))
                        {
                            richToolTipItem = new RichToolTipTextItem(text);
                            list.Add(richToolTipItem);
                        }
                    }
                }
                // A single item is added directly, and the group colors, border and alignment are
                // not applied. Two or more items are wrapped in a Columns group that carries them.
                // For example, AddLine(image, new Size(16, 16), "Name", FontStyle.Bold) adds
                // Columns[16x16 image, bold text].
                if (list.Count != 0)
                {
                    if (list.Count == 1)
                    {
                        richToolTipItem = (richToolTipItem ?? list[0]);
                    }
                    else
                    {
                        RichToolTipGroupItem richToolTipGroupItem = new RichToolTipGroupItem();
                        richToolTipGroupItem.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
                        richToolTipGroupItem.TopColor = color;
                        richToolTipGroupItem.BottomColor = color2;
                        richToolTipGroupItem.BorderStyle = borderStyle;
                        richToolTipGroupItem.HorizontalAlignement = horizontalAlignment;
                        richToolTipItem = richToolTipGroupItem;
                        RichToolTipGroupItem richToolTipGroupItem2 = richToolTipGroupItem;
                        for (int j = 0; j < list.Count; j++)
                        {
                            richToolTipGroupItem2.AddItem(list[j]);
                        }
                    }
                    AddItem(richToolTipItem);
                }
            }
        }

        /// <summary>
        /// Builds if needed, then cancels the popup when the data is not up to date or the layout
        /// has zero width or height. For a nonzero layout the window size is set to Bounds.Size,
        /// whatever size the filler text would give.
        /// </summary>
        protected override void ToolTipBitmapPopup(object sender, PopupEventArgs e)
        {
            Create();
            if (!IsUpToDate)
            {
                e.Cancel = true;
            }
            if (Bounds.Width == 0 || Bounds.Height == 0)
            {
                e.Cancel = true;
            }
            else
            {
                e.ToolTipSize = Bounds.Size;
            }
        }

        /// <summary>
        /// Copies the prerendered cache when it exists and paints live otherwise; nothing is drawn
        /// without a root. Bounds.Location is the origin, as PerformLayout sets it.
        /// </summary>
        protected override void ToolTipBitmapDraw(object sender, DrawToolTipEventArgs e)
        {
            if (main != null)
            {
                if (cacheBitmap != null)
                {
                    e.Graphics.DrawImage(cacheBitmap, Bounds.Location);
                }
                else
                {
                    DrawToGraphics(e.Graphics);
                }
            }
        }

        /// <summary>
        /// Paints the body gradient over the whole bounds, then a one-pixel black frame, then the
        /// item tree. The frame uses Width - 1 and Height - 1 because DrawRectangle with a
        /// one-pixel pen covers one pixel more than the size given, so a 100x40 tooltip is framed
        /// from (0,0) to (99,39).
        /// </summary>
        private void DrawToGraphics(Graphics inGraphics)
        {
            if (main != null)
            {
                Rectangle bounds = Bounds;
                using (LinearGradientBrush brush = new LinearGradientBrush(bounds, backGroundGradientTopColor, backGroundGradientBottomColor, LinearGradientMode.Vertical))
                {
                    inGraphics.FillRectangle(brush, bounds);
                }
                inGraphics.DrawRectangle(Pens.Black, 0, 0, bounds.Width - 1, bounds.Height - 1);
                main.DrawItem(inGraphics);
            }
        }

        /// <summary>
        /// Builds filler text whose extent in the status font approximates the bitmap: a row of 'x'
        /// as many average characters wide as the width, rounded up, and as many lines as the
        /// height, rounded up. For 100x40 pixels, with a 6-pixel character width and a 15-pixel
        /// line height, 105 / 6 = 17 characters and 54 / 15 = 3 lines give seventeen x, two line
        /// breaks and a final x. A zero size yields an empty string, which is replaced by a single
        /// space.
        /// </summary>
        private void UpdateToolTipFillText(Size inSize)
        {
            int num = (inSize.Width + avgCharWidth - 1) / avgCharWidth;
            int num2 = (inSize.Height + lineHeight - 1) / lineHeight;
            // The capacity allows two characters for each line break.
            StringBuilder stringBuilder = new StringBuilder(num + 2 * num2);
            stringBuilder.Append('x', num);
            if (num2 > 1)
            {
                for (int i = 1; i < num2; i++)
                {
                    stringBuilder.AppendLine();
                }
                // Gives the last line a character, so the text ends on it and not on a bare line
                // break.
                stringBuilder.Append('x');
            }
            tooltipFillText = stringBuilder.ToString();
            if (string.IsNullOrEmpty(tooltipFillText))
            {
                tooltipFillText = " ";
            }
        }
    }
    /// <summary>
    /// Item that holds children in a row (Columns) or in a stack (Lines), reports their combined
    /// minimum size and places them inside its content rectangle. AddItem makes the group the
    /// Parent of each child.
    /// </summary>
    internal sealed class RichToolTipGroupItem : RichToolTipItem, IToolTipItemContainer
    {
        public enum Align
        {
            Near,
            Center,
            Far
        }

        public enum Layout
        {
            Lines,
            Columns
        }

        private Align horizontalAlignment;

        private Align verticalAlignment;

        private readonly ZalsaNia.Kernel.SX.Collections.Generic.List<RichToolTipItem> items;

        private Layout itemsLayout;

        public IEnumerable<RichToolTipItem> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// True when there are no children, or when each child is null or reports itself empty,
        /// which recurses through nested groups.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                if (items == null || items.IsEmpty)
                {
                    return true;
                }
                for (int i = 0; i < items.Count; i++)
                {
                    RichToolTipItem richToolTipItem = items[i];
                    if (richToolTipItem != null && !richToolTipItem.IsEmpty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Layout ItemsLayout
        {
            get
            {
                return itemsLayout;
            }
            set
            {
                itemsLayout = value;
            }
        }

        public Align HorizontalAlignement
        {
            get
            {
                return horizontalAlignment;
            }
            set
            {
                horizontalAlignment = value;
            }
        }

        public Align VerticalAlignement
        {
            get
            {
                return verticalAlignment;
            }
            set
            {
                verticalAlignment = value;
            }
        }

        /// <summary>
        /// Lines: the widest child's width by the summed heights. Columns: the summed widths by the
        /// tallest child's height. Children of 30x10 and 20x15 give 30x25 as lines and 50x15 as
        /// columns.
        /// </summary>
        protected override Size ContentSize
        {
            get
            {
                Size size = new Size(0, 0);
                int num;
                if (itemsLayout == Layout.Lines)
                {
                    for (num = 0; num < items.Count; num++)
                    {
                        Size minSize = items[num].GetMinSize();
                        if (minSize.Width > size.Width)
                        {
                            size.Width = minSize.Width;
                        }
                        size.Height += minSize.Height;
                    }
                    return size;
                }
                for (num = 0; num < items.Count; num++)
                {
                    Size minSize2 = items[num].GetMinSize();
                    if (minSize2.Height > size.Height)
                    {
                        size.Height = minSize2.Height;
                    }
                    size.Width += minSize2.Width;
                }
                return size;
            }
        }

        public int ItemCount
        {
            get
            {
                return items.Count;
            }
        }

        public RichToolTipItem this[int inId]
        {
            get
            {
                return items[inId];
            }
        }

        /// <summary>
        /// Defaults to Columns, with zero margins and padding.
        /// </summary>
        public RichToolTipGroupItem()
        {
            items = new ZalsaNia.Kernel.SX.Collections.Generic.List<RichToolTipItem>();
            itemsLayout = Layout.Columns;
            margins = new Padding(0);
            padding = new Padding(0);
        }

        /// <summary>
        /// The + operators append to the same group and return it, so g += item changes g itself.
        /// </summary>
        public static RichToolTipGroupItem operator +(RichToolTipGroupItem inGroup, RichToolTipItem inItem)
        {
            inGroup.AddItem(inItem);
            return inGroup;
        }

        /// <summary>
        /// Null or empty text throws here, unlike RichToolTip.AddTextLine, which skips it.
        /// </summary>
        public static RichToolTipGroupItem operator +(RichToolTipGroupItem inGroup, string inText)
        {
            if (string.IsNullOrEmpty(inText))
            {
                throw new ArgumentNullException();
            }
            inGroup.AddItem(new RichToolTipTextItem(inText));
            return inGroup;
        }

        /// <summary>
        /// A null image throws from the image item's ItemImage setter.
        /// </summary>
        public static RichToolTipGroupItem operator +(RichToolTipGroupItem inGroup, Image inImage)
        {
            inGroup.AddItem(new RichToolTipImageItem(inImage));
            return inGroup;
        }

        /// <summary>
        /// Null items are skipped, and each added item gets this group as its Parent.
        /// </summary>
        public void AddItem(RichToolTipItem inItem)
        {
            if (inItem != null)
            {
                items.Add(inItem);
                inItem.Parent = this;
            }
        }

        /// <summary>
        /// Offers disposal under the name Clear.
        /// </summary>
        public void Clear()
        {
            Dispose();
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries not yet visited. Nested groups
        /// are pruned first, so a group left empty by pruning is then removed as well.
        /// </summary>
        internal void RemoveEmptyItems()
        {
            for (int num = items.Count - 1; num >= 0; num--)
            {
                RichToolTipItem richToolTipItem = items[num];
                if (richToolTipItem == null)
                {
                    items.RemoveAt(num);
                    continue;
                }
                if (richToolTipItem is RichToolTipGroupItem)
                {
                    ((RichToolTipGroupItem)richToolTipItem).RemoveEmptyItems();
                }
                if (richToolTipItem.IsEmpty)
                {
                    items.RemoveAt(num);
                }
            }
        }

        /// <summary>
        /// Children draw themselves, in list order, at the bounds UpdateBounds gave them.
        /// </summary>
        protected override void DrawItemContent(Graphics inGfx)
        {
            for (int i = 0; i < items.Count; i++)
            {
                RichToolTipItem richToolTipItem = items[i];
                if (richToolTipItem != null)
                {
                    richToolTipItem.DrawItem(inGfx);
                }
            }
        }

        /// <summary>
        /// Offset that places a length inSubtract inside inValue: 0 for Near, the whole difference
        /// for Far, and half of it for Center, truncated toward zero. For 100 and 30 this gives
        /// Near 0, Center 35 and Far 70.
        /// </summary>
        private static int GetAlignOffset(int inValue, int inSubtract, Align inAlignment)
        {
            double num = 0.0;
            if (inAlignment != Align.Near)
            {
                num = (double)(inValue - inSubtract);
                if (inAlignment == Align.Center)
                {
                    num *= 0.5;
                }
            }
            return (int)num;
        }

        /// <summary>
        /// Places the children inside the content rectangle after the base has set this item's own
        /// bounds. Children get their minimum sizes, except that group children are stretched
        /// across the other axis and share the spare length along the main axis. Leaf children are
        /// aligned across the other axis by the matching alignment.
        /// </summary>
        protected internal override void UpdateBounds(Rectangle inBounds)
        {
            base.UpdateBounds(inBounds);
            if (items.Count != 0)
            {
                int num = 0;
                int num2 = 0;
                int num3 = 0;
                int num4 = 0;
                Rectangle contentRectangle = ContentRectangle;
                Point location = contentRectangle.Location;
                // Minimum sizes are measured once here and reused in the placement loop.
                List<Size> list = new List<Size>(items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    RichToolTipItem richToolTipItem = items[i];
                    Size minSize = richToolTipItem.GetMinSize();
                    list.Add(minSize);
                    num += minSize.Width;
                    num2 += minSize.Height;
                    if (richToolTipItem is RichToolTipGroupItem)
                    {
                        num3++;
                    }
                }
                if (ItemsLayout == Layout.Columns)
                {
                    location.X += GetAlignOffset(contentRectangle.Width, num, horizontalAlignment);
                    // The spare length is shared between the group children by integer division,
                    // so any remainder pixels stay unused. For example, Width 200 with a 20-wide
                    // image and a 100-wide group leaves 80 pixels, which widen the group to 180.
                    if (num3 != 0 && num < Width)
                    {
                        num4 = (Width - num) / num3;
                    }
                    for (int j = 0; j < items.Count; j++)
                    {
                        RichToolTipItem richToolTipItem2 = items[j];
                        Size minSize2 = list[j];
                        if (richToolTipItem2 is RichToolTipGroupItem)
                        {
                            // Group children start at the top of the content area and fill its
                            // height.
                            location.Y = contentRectangle.Y;
                            minSize2.Height = contentRectangle.Height;
                            minSize2.Width += num4;
                        }
                        else
                        {
                            location.Y = contentRectangle.Y + GetAlignOffset(contentRectangle.Height, minSize2.Height, verticalAlignment);
                        }
                        richToolTipItem2.UpdateBounds(new Rectangle(location, minSize2));
                        location.X += minSize2.Width;
                    }
                }
                else
                {
                    // The same scheme turned on its side: rows stack downwards, and group children
                    // fill the content width and share the spare height.
                    location.Y += GetAlignOffset(contentRectangle.Height, num2, verticalAlignment);
                    if (num3 != 0 && num2 < Height)
                    {
                        num4 = (Height - num2) / num3;
                    }
                    for (int k = 0; k < items.Count; k++)
                    {
                        RichToolTipItem richToolTipItem3 = items[k];
                        Size minSize3 = list[k];
                        if (richToolTipItem3 is RichToolTipGroupItem)
                        {
                            location.X = contentRectangle.X;
                            minSize3.Width = contentRectangle.Width;
                            minSize3.Height += num4;
                        }
                        else
                        {
                            location.X = contentRectangle.X + GetAlignOffset(contentRectangle.Width, minSize3.Width, horizontalAlignment);
                        }
                        richToolTipItem3.UpdateBounds(new Rectangle(location, minSize3));
                        location.Y += minSize3.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Debug text that lists each child after the layout kind, for example "Group lines: a, b,
        /// " with a trailing separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder($"Group {((itemsLayout == Layout.Columns) ? "columns" : "lines")}: ");
            for (int i = 0; i < items.Count; i++)
            {
                stringBuilder.Append($"{items[i]}, ");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Disposes each child and empties the list, so disposal goes down the whole tree; the
        /// group can still be used afterwards.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < ItemCount; i++)
            {
                RichToolTipItem richToolTipItem = this[i];
                if (richToolTipItem != null)
                {
                    richToolTipItem.Dispose();
                }
            }
            items.Clear();
        }

        internal override void SealedInternal()
        {
        }
    }
    /// <summary>
    /// Leaf item that draws one image scaled into its content rectangle; the debugger proxy shows
    /// only the image. The item owns the image and disposes it in Dispose.
    /// </summary>
    [DebuggerTypeProxy(typeof(RichToolTipImageItem.RichToolTipImageItemProxy))]
    internal sealed class RichToolTipImageItem : RichToolTipItem
    {
        private class RichToolTipImageItemProxy
        {
            private Image image;

            public Image Image
            {
                get
                {
                    return image;
                }
            }

            public RichToolTipImageItemProxy(RichToolTipImageItem inItem)
            {
                image = inItem.ItemImage;
            }
        }

        private Image image;

        /// <summary>
        /// Becomes true only after Dispose releases the image, since the setter rejects null.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return image == null;
            }
        }

        public Image ItemImage
        {
            get
            {
                return image;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                image = value;
            }
        }

        protected override Size ContentSize
        {
            get
            {
                // Once the image is disposed, a 16x16 size is reported instead.
                if (image != null)
                {
                    return image.Size;
                }
                return new Size(16, 16);
            }
        }

        protected override Point BorderLocation
        {
            // The border starts one pixel up and to the left of the content, and the rectangle
            // below also grows by one. An outline drawn there with DrawRectangle encloses the
            // image instead of covering its edge pixels: for a 16x16 image at (10,10) it runs from
            // (9,9) to (26,26).
            get
            {
                Point contentLocation = ContentLocation;
                return new Point(contentLocation.X - 1, contentLocation.Y - 1);
            }
        }

        protected override Rectangle BorderRectangle
        {
            get
            {
                Rectangle contentRectangle = ContentRectangle;
                return new Rectangle(contentRectangle.X - 1, contentRectangle.Y - 1, contentRectangle.Width + 1, contentRectangle.Height + 1);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null image, through the ItemImage setter.
        /// </summary>
        public RichToolTipImageItem(Image inImage)
        {
            ItemImage = inImage;
        }

        /// <summary>
        /// Base cleanup runs first. The image is then disposed and cleared, so IsEmpty becomes true
        /// and a second call has no image left to dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }

        /// <summary>
        /// Draws the image scaled into ContentRectangle.
        /// </summary>
        protected override void DrawItemContent(Graphics inGfx)
        {
            if (image != null)
            {
                inGfx.DrawImage(image, ContentRectangle);
            }
        }

        internal override void SealedInternal()
        {
        }
    }
}
