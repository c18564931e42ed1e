/*
 * Draws and drives a tab strip in the dialog style. The constructor turns on user painting, so
 * OnPaint fills the area around the tabs, frames the page area and draws each tab as a gradient
 * button with an optional image, check box and error icon. Pages of this namespace's TabPage type
 * can carry a check box: mouse moves track which box is hot, clicks toggle it, and OnDeselecting
 * keeps a click on a box from switching tabs in most cases. UpdateBaseTexts raises
 * IsUpdatingTabPage, which stops all painting while page texts are refreshed. With AutoLayout on,
 * UpdateLayout lays out every page through UserPane and resizes the control to the tallest page;
 * selecting a page, or the first idle moment after a multiline resize, runs it again. IsShown
 * replaces Visible, and the selected index serves as the preset value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Designers;
using ZalsaNia.Kernel.WX.EnhancedContainers;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents a ZalsaNia tabbed control.
	/// </summary>
	[Designer(typeof(TabControlDesigner))]
	public class TabControl : System.Windows.Forms.TabControl, IPresettableContainerControl, IPresettableControl, IControl, IKeyForHelpControl, IContainerLayoutControl, ILayoutControl
  {
    #region Constants

    /// <summary>
    /// Vertical offset of the tab container compared to the page content.
    /// </summary>
    private const int VerticalMargin = 8;
    #endregion

    #region Fields

    private bool presetsValue;
    /// <summary>
    /// Starts false, so the constructor's IsShown = true passes the setter's equality check and
    /// really sets base.Visible.
    /// </summary>
    private bool isShown;
    private bool autoLayout;
    private PaneTitle paneTitle;
    private string controlKeyForHelp;
    /// <summary>
    /// Page whose check box is currently drawn hot. OnMouseMove and OnMouseLeave redraw it in its
    /// normal state once the mouse leaves it, then clear this field.
    /// </summary>
    private TabPage hotCheckBoxPage;
    /// <summary>
    /// While true, OnPaint and DrawTabItem draw nothing. UpdateBaseTexts sets it for the length of
    /// the text refresh of all pages.
    /// </summary>
    private bool isUpdatingTabPage;
    /// <summary>
    /// Read only by WndProc, and only outside design mode.
    /// </summary>
    private bool hidesTabPagesHeader;

    /// <summary>
    /// Holds the RowCount seen at the end of the last UpdateLayout run.
    /// </summary>
    private int currentTabRowCount = 1;

    /// <summary>
    /// Guard read by InvalidateLayout: while true, layout requests are dropped. Its setter is
    /// public, and nothing in this class sets it.
    /// </summary>
    private bool isUpdatingLayout;

    /// <summary>
    /// Pen for the frame that OnPaint draws under the tabs. It is created once and disposed in
    /// Dispose(bool).
    /// </summary>
    private Pen borderPen = new Pen(Color.FromArgb(137, 140, 149));
    #endregion

    /// <summary>
    /// Builds a ZalsaNia tabbed control.
    /// </summary>
    public TabControl()
    {
      // Button appearance together with UserPaint sends painting through OnPaint rather than the
      // native tab drawing.
      Appearance = TabAppearance.Buttons;
      DrawMode = TabDrawMode.Normal;
      SetStyle(ControlStyles.UserPaint, true);
      SizeMode = TabSizeMode.FillToRight;
      BackColor = Drawing.Colors.DialogBackColor;
      ForeColor = Drawing.Colors.DialogTextColor;
      DoubleBuffered = true;
      // Because isShown starts false, this assignment runs the whole setter and sets base.Visible
      // to true outside design time.
      IsShown = true;
    }

    #region Properties

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool HidesTabPagesHeader
    {
      get { return hidesTabPagesHeader; }
      set { hidesTabPagesHeader = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string ControlKeyForHelp
    {
      get { return controlKeyForHelp; }
      set { controlKeyForHelp = value; }
    }

    [DefaultValue(TabSizeMode.FillToRight)]
    public new TabSizeMode SizeMode
    {
      get { return base.SizeMode; }
      set { base.SizeMode = value; }
    }

    /// <summary>
    /// Gates OnResize, OnSelectedIndexChanged, InvalidateLayout, both UpdateLayout methods and
    /// ManagesLayout. With it off, pages are never laid out by this control.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("Tells or sets whether the layout of the pages is automatically computed.")]
    [DefaultValue(false)]
    public bool AutoLayout
    {
      get { return autoLayout; }
      set { autoLayout = value; }
    }
    #region internal

    /// <summary>
    /// Internal, so other code in this assembly can read or set the same painting guard that
    /// UpdateBaseTexts uses.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool IsUpdatingTabPage
    {
      get { return isUpdatingTabPage; }
      set { isUpdatingTabPage = value; }
    }

    #endregion

    #region hidden props
    /// <summary>
    /// This property should never be used in a ZalsaNia Dialog.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     EditorBrowsable(EditorBrowsableState.Never)]
    public new TabAppearance Appearance
    {
      get { return base.Appearance; }
      set { base.Appearance = value; }
    }

    /// <summary>
    /// This property should never be used in a ZalsaNia Dialog.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     EditorBrowsable(EditorBrowsableState.Never)]
    public new TabDrawMode DrawMode
    {
      get { return base.DrawMode; }
      set { base.DrawMode = value; }
    }

    /// <summary>
    /// Localizable(false) on these re-declared layout members makes designer serialization write
    /// their values into code rather than into resource files.
    /// </summary>
    [Localizable(false)]
    public new int TabIndex
    {
      get { return base.TabIndex; }
      set { base.TabIndex = value; }
    }

    [Localizable(false)]
    public new Padding Margin
    {
      get { return base.Margin; }
      set { base.Margin = value; }
    }

    [Localizable(false)]
    public new Point Padding
    {
      get { return base.Padding; }
      set { base.Padding = value; }
    }

    [Localizable(false)]
    public new AnchorStyles Anchor
    {
      get { return base.Anchor; }
      set { base.Anchor = value; }
    }

    [Localizable(false)]
    public override DockStyle Dock
    {
      get { return base.Dock; }
      set { base.Dock = value; }
    }

    [Localizable(false)]
    public new bool Enabled
    {
      get { return base.Enabled; }
      set { base.Enabled = value; }
    }

    /// <summary>
    /// Sealed and fixed to false, so no subclass can turn on keyboard-cue underlines.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected sealed override bool ShowKeyboardCues
    {
      get { return false; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get { return base.Font; }
      set { base.Font = value; }
    }

    /// <summary>
    /// Use the property IsShown instead
    /// </summary>
    [Obsolete("Visible property cannot be used, use IsShown.", true)]
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     EditorBrowsable(EditorBrowsableState.Never)]
    public new bool Visible
    {
      get { return base.Visible; }
      set { base.Visible = value; }
    }

    /// <summary>
    /// Use the event IsShownChanged instead
    /// </summary>
    [Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     EditorBrowsable(EditorBrowsableState.Never)]
    new public event EventHandler VisibleChanged;

    /// <summary>
    /// Throws as soon as visibility changes if any handler is attached to the hidden VisibleChanged
    /// event. Callers must use IsShownChanged instead.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      if (VisibleChanged != null)
      {
        throw new System.NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
      }

      base.OnVisibleChanged(e);
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new string AccessibleDescription
    {
      get { return base.AccessibleDescription; }
      set { base.AccessibleDescription = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new string AccessibleName
    {
      get { return base.AccessibleName; }
      set { base.AccessibleName = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new AccessibleRole AccessibleRole
    {
      get { return base.AccessibleRole; }
      set { base.AccessibleRole = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AutoSize
    {
      get { return base.AutoSize; }
      set { base.AutoSize = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Image BackgroundImage
    {
      get { return base.BackgroundImage; }
      set { base.BackgroundImage = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ImageLayout BackgroundImageLayout
    {
      get { return base.BackgroundImageLayout; }
      set { base.BackgroundImageLayout = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool CausesValidation
    {
      get { return base.CausesValidation; }
      set { base.CausesValidation = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ContextMenuStrip ContextMenuStrip
    {
      get { return base.ContextMenuStrip; }
      set { base.ContextMenuStrip = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Cursor Cursor
    {
      get { return base.Cursor; }
      set { base.Cursor = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get { return base.ForeColor; }
      set { base.ForeColor = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ImeMode ImeMode
    {
      get { return base.ImeMode; }
      set { base.ImeMode = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override RightToLeft RightToLeft
    {
      get { return base.RightToLeft; }
      set { base.RightToLeft = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new object Tag
    {
      get { return base.Tag; }
      set { base.Tag = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool UseWaitCursor
    {
      get { return base.UseWaitCursor; }
      set { base.UseWaitCursor = value; }
    }

    /// <summary>
    /// This property should never be used in a ZalsaNia Dialog.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected override bool DoubleBuffered
    {
      // The constructor sets this to true. OnPaintBackground is empty, so every pixel comes from
      // OnPaint.
      get { return base.DoubleBuffered; }
      set { base.DoubleBuffered = value; }
    }
    #endregion

    #endregion

    #region Events
    protected override void OnCreateControl()
    {
      // In the designer, the item size and page texts are left as they are.
      if (IsDesigned)
      {
        base.OnCreateControl();
        return;
      }

      // Measures the unchecked check box glyph once, with a temporary Graphics that is disposed
      // right after.
      Size glyphSize = Size.Empty;
      using (Graphics graphics = CreateGraphics())
      {
        glyphSize = CheckBoxRenderer.GetGlyphSize(
          graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
      }

      // The item height fits the tallest of a line of text, a check box glyph and an ImageList
      // image, plus 4 pixels. For example, text 15, glyph 13 and 16-pixel images give 16 + 4 = 20.
      int width = 16;
      int heightA = Math.Max(TextRenderer.MeasureText("A", this.Font).Height, glyphSize.Height);
      int heightB = ImageList?.ImageSize.Height ?? 0;
      this.ItemSize = new Size(width, Math.Max(heightA, heightB) + 4);

      // Page texts are refreshed once the control exists. UpdateBaseTexts returns early if the
      // handle is not there yet, which is why OnHandleCreated calls it too.
      UpdateBaseTexts();

      base.OnCreateControl();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      UpdateBaseTexts();

      base.OnHandleCreated(e);
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      // Texts are refreshed after base scaling, so they are rebuilt against the scaled control.
      base.ScaleControl(factor, specified);
      UpdateBaseTexts();
    }

    /// <summary>
    /// Asks every page to rebuild its text through UpdateBaseText. It needs both Created and a
    /// handle, and does nothing when there are no pages. The foreach casts each page to this
    /// namespace's TabPage, so a plain WinForms page here raises InvalidCastException. Painting is
    /// blocked and layout suspended meanwhile; ResumeLayout(false) resumes without forcing an
    /// immediate layout pass.
    /// </summary>
    internal void UpdateBaseTexts()
    {
      if (!Created || !IsHandleCreated)
      {
        return;
      }

      if (TabPages.Count == 0)
      {
        return;
      }

      IsUpdatingTabPage = true;
      this.SuspendLayout();
      foreach (TabPage tabPage in TabPages)
      {
        tabPage.UpdateBaseText();
      }
      IsUpdatingTabPage = false;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// The help-key handler sees the key first. Only keys it does not consume reach the base tab
    /// navigation.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData))
        return true;

      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // With no pages, or while page texts are being updated, nothing is painted, not even the
      // background.
      if (TabPages.Count == 0 || IsUpdatingTabPage)
      {
        return;
      }

      // The background is filled only outside the tabs. Each tab rectangle, grown by one pixel in
      // width and height to cover its border, is cut out of the client area, so the fill does not
      // paint over the tabs drawn later.
      Region region = new Region(this.ClientRectangle);

      for (int index = 0; index < TabCount; index++)
      {
        Rectangle tabRect = GetTabRect(index);
        tabRect.Width += 1;
        tabRect.Height += 1;
        region.Exclude(tabRect);
      }

      e.Graphics.FillRegion(Renderer.DialogBackBrush, region);

      region.Dispose();

      // The frame starts 2 pixels below the last tab and reaches the bottom edge. For a last tab
      // ending at y 20 in a 300 by 200 control, it is (0, 22, 299, 177). Width and height are one
      // less because DrawRectangle covers one extra pixel on the right and bottom.
      Rectangle lastTabRectangle = GetTabRect(TabCount - 1);
      Rectangle backgroundRectangle = new Rectangle(0, lastTabRectangle.Bottom + 2, Width - 1, Height - lastTabRectangle.Bottom - 3);
      e.Graphics.DrawRectangle(borderPen, backgroundRectangle);


      // Tabs are drawn after, and so on top of, the background fill and the frame.
      DrawTabItems(e.Graphics);

      // base.OnPaint is not called, so Paint subscribers are notified here directly.
      this.RaisePaintEvent(this, e);
    }

    /// <summary>
    /// Left empty because OnPaint fills the area around the tabs itself.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);

      // Designer resizes neither refresh texts nor repaint the children.
      if (IsDesigned)
      {
        return;
      }

      UpdateBaseTexts();
      // Invalidate(true) repaints the pages as well as the tab strip.
      Invalidate(true);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      // With multiline tabs, the row count depends on the width. The layout update is therefore
      // deferred to the next idle moment instead of running inside the resize.
      if (AutoLayout)
        if (Multiline)
          System.Windows.Forms.Application.Idle += Application_Idle;
    }

    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);
    }

    void Application_Idle(object sender, EventArgs e)
    {
      // Unsubscribes first, so each subscription runs the update once.
      System.Windows.Forms.Application.Idle -= Application_Idle;
      if (Multiline)
      {
        // Only a DialogPane owner is laid out again; under any other dialog, or none, the idle
        // pass does nothing.
        DialogPane dialogPane = Dialog as DialogPane;
        if (dialogPane != null)
        {
          this.UpdateLayout();
          dialogPane.InvalidateLayout();
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The selected tab is drawn last, so its fill and border stay on top where its rectangle meets
    /// its neighbours.
    /// </summary>
    private void DrawTabItems(Graphics graphics)
    {
      foreach (System.Windows.Forms.TabPage tabPage in TabPages)
      {
        if (tabPage != SelectedTab)
        {
          DrawTabItem(tabPage, graphics);
        }
      }

      if (SelectedTab != null)
      {
        DrawTabItem(SelectedTab, graphics);
      }
    }

    /// <summary>
    /// Draws one tab: a vertical gradient, a border on three sides, centred text, then an optional
    /// image, check box and error icon. Pages that are not this namespace's TabPage get only the
    /// fill, border, text and ImageList image.
    /// </summary>
    internal void DrawTabItem(System.Windows.Forms.TabPage inPage, Graphics inGraphics)
    {
      if (inPage == null || IsUpdatingTabPage)
      {
        return;
      }

      TabPage page = inPage as TabPage;

      // A page that is not in this control's collection gives index -1 and is skipped.
      var currentIndex = TabPages.IndexOf(inPage);

      if (currentIndex == -1)
      {
        return;
      }

      Rectangle rect = this.GetTabRect(currentIndex);
      // The tab is drawn 2 pixels taller than GetTabRect, reaching the gap above the frame that
      // OnPaint starts 2 pixels below the last tab.
      rect.Height += 2;
      Rectangle tabRect = new Rectangle(rect.Location, rect.Size);

      if (tabRect.Width == 0 || tabRect.Height == 0)
      {
        return;
      }

      Color normalColorUp = Color.Empty;
      Color normalColorDown = Color.Empty;
      Color borderColor = Color.Empty;

      // Colours come from the current theme by key for three cases: disabled control, selected tab
      // and other tabs. Each lookup also passes a built-in colour.
      if (Enabled)
      {
        if (inPage == SelectedTab)
        {
          normalColorUp = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_active_up", new ZalsaNia.Kernel.SX.Drawing.Color(235, 247, 254));
          normalColorDown = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_active_down", new ZalsaNia.Kernel.SX.Drawing.Color(159, 209, 237));
          borderColor = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_active_border", new ZalsaNia.Kernel.SX.Drawing.Color(43, 110, 160));
        }
        else
        {
          normalColorUp = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_up", new ZalsaNia.Kernel.SX.Drawing.Color(252, 252, 252));
          normalColorDown = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_down", new ZalsaNia.Kernel.SX.Drawing.Color(217, 217, 217));
          borderColor = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_border", new ZalsaNia.Kernel.SX.Drawing.Color(137, 140, 149));
        }
      }
      else
      {
        normalColorUp = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_disabledup", new ZalsaNia.Kernel.SX.Drawing.Color(222, 222, 222));
        normalColorDown = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_disableddown", new ZalsaNia.Kernel.SX.Drawing.Color(197, 197, 197));
        borderColor = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("tabcontrol_disabledborder", new ZalsaNia.Kernel.SX.Drawing.Color(137, 140, 149));
      }

      using (var linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                  tabRect,
                  normalColorUp,
                  normalColorDown,
                  System.Drawing.Drawing2D.LinearGradientMode.Vertical))
      {
        inGraphics.FillRectangle(linearGradientBrush, tabRect);
      }

      // The border is one pixel shorter than the fill. The bottom edge gets no line and the corner
      // pixels are skipped, so only the left, top and right sides show.
      tabRect.Height -= 1;
      using (Pen borderPen = new Pen(new SolidBrush(borderColor)))
      {
        inGraphics.DrawLine(borderPen, tabRect.Left, tabRect.Bottom, tabRect.Left, tabRect.Top + 1);
        inGraphics.DrawLine(borderPen, tabRect.Left + 1, tabRect.Top, tabRect.Right - 1, tabRect.Top);
        inGraphics.DrawLine(borderPen, tabRect.Right, tabRect.Bottom, tabRect.Right, tabRect.Top + 1);
      }

      Size textSize = inGraphics.MeasureString(inPage.Text, this.Font).ToSize();
      // The text is centred in the tab width minus the space kept for an image, a check box and an
      // error icon.
      int textAreaWidth = tabRect.Width;
      Size checkBoxGlyphSize = Size.Empty;
      using (Graphics graphics = CreateGraphics())
      {
        checkBoxGlyphSize = CheckBoxRenderer.GetGlyphSize(
          graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
      }

      if (page != null)
      {
        if ((page.ImageIndex != -1) && (ImageList != null))
        {
          textAreaWidth -= ImageList.ImageSize.Width;
        }

        if (page.IsCheckable)
        {
          textAreaWidth -= checkBoxGlyphSize.Width;
        }

        if (page.CurrentError != null)
        {
          textAreaWidth -= CurrentErrorControlManager.ErrorIconWidth;
        }
      }

      // Example: a 100-pixel tab with a 13-pixel glyph and 40-pixel text gives textAreaWidth 87
      // and x = Left + (87 - 40) / 2 + 2 = Left + 25; the glyph shift then makes it Left + 38. The
      // error icon only narrows the area, because it sits at the right edge.
      int x = tabRect.Left + ((textAreaWidth - textSize.Width) / 2) + 2;
      int y = tabRect.Top + ((tabRect.Height - textSize.Height) / 2);

      if (page != null)
      {
        if ((page.ImageIndex != -1) && (ImageList != null))
        {
          x += ImageList.ImageSize.Width;
        }

        if (page.IsCheckable)
        {
          x += checkBoxGlyphSize.Width;
        }
      }
      inGraphics.DrawString(inPage.Text, Font, Renderer.DialogTextBrush, x, y);

      // The image is drawn only for an index inside the list. The text offset above applies
      // whenever the index is not -1, even when the index is past the end.
      if ((ImageList != null) && (inPage.ImageIndex != -1) && (inPage.ImageIndex < ImageList.Images.Count))
      {
        Image img = ImageList.Images[inPage.ImageIndex];
        if (img == null)
        {
          throw new Exception("Cannot retrieve the image of the TabPage.");
        }
        // The image sits 2 pixels in from the left, at its own size, not scaled to the tab.
        inGraphics.DrawImage(img, new Rectangle(rect.Left + 2, tabRect.Top + 2, img.Width, img.Height));
      }

      if (page != null && page.IsCheckable)
      {
        DrawCheckBox(page, inGraphics);
      }

      if (page != null && page.CurrentError != null)
      {
        Icon icon = null;
        // The required-value message gets its own icon; any other error text uses the
        // error-provider icon. Both are square, ErrorIconWidth pixels on a side.
        if (page.CurrentError == CurrentErrorControlManager.RequiredValueMessage)
        {
          icon = CurrentErrorControlManager.GetRequiredControlIcon(new Size(CurrentErrorControlManager.ErrorIconWidth, CurrentErrorControlManager.ErrorIconWidth));
        }
        else
        {
          icon = CurrentErrorControlManager.GetErrorProviderIcon(new Size(CurrentErrorControlManager.ErrorIconWidth, CurrentErrorControlManager.ErrorIconWidth));
        }
        if (icon != null)
        {
          // The icon is aligned to the right edge of the tab, 3 pixels below its top.
          inGraphics.DrawIcon(icon, rect.Right - icon.Width, tabRect.Top + 3);
        }
      }
    }

    /// <summary>
    /// Picks one of six check box states from the page's Enabled and Checked values and from
    /// whether the mouse is over the glyph. The mouse position is read live, so OnMouseMove and
    /// OnMouseLeave get the right state just by calling this again.
    /// </summary>
    internal void DrawCheckBox(TabPage inTabPage, Graphics inGraphics)
    {
      Point mousePosition = Control.MousePosition;
      Rectangle glyphRectangle = inTabPage.GetCheckBoxRect();

      var currentState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
      if (inTabPage.Enabled)
      {
        // GetCheckBoxRect is compared in client coordinates elsewhere, so here it is converted to
        // screen coordinates to match Control.MousePosition.
        if (this.RectangleToScreen(glyphRectangle).Contains(mousePosition))
        {
          if (inTabPage.Checked)
          {
            currentState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot;
          }
          else
          {
            currentState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot;
          }
        }
        else
        {
          if (inTabPage.Checked)
          {
            currentState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
          }
          else
          {
            currentState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
          }
        }
      }
      else
      {
        if (inTabPage.Checked)
        {
          currentState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled;
        }
        else
        {
          currentState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
        }
      }

      Tools.DrawCheckBox(inGraphics, glyphRectangle.Location, currentState);
    }
    #endregion

    /// <summary>
    /// Runs before the current tab is left. If the mouse is over any checkable page's check box,
    /// the switch is cancelled, unless that page activates on check and is still unchecked. A click
    /// on a check box therefore normally only toggles it. The loop checks every page, not just the
    /// one being left.
    /// </summary>
    protected override void OnDeselecting(TabControlCancelEventArgs e)
    {
      base.OnDeselecting(e);
      Point mousePosition = Control.MousePosition;
      foreach (System.Windows.Forms.TabPage tabPage in TabPages)
      {
        TabPage page = tabPage as TabPage;
        if (page != null)
        {
          Rectangle checkBoxRect = RectangleToScreen(page.GetCheckBoxRect());
          if (page.IsCheckable && checkBoxRect.Contains(mousePosition))
          {
            if (!page.IsActivatedOnCheck || page.Checked)
            {
              e.Cancel = true;
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Pages are laid out lazily. UpdateLayout flags every page but the selected one as stale, and
    /// selecting a stale page lays it out once and marks it current.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);

      if (AutoLayout)
      {
        TabPage tabPage = SelectedTab as TabPage;
        if (tabPage != null && !tabPage.IsLayoutUptodate)
        {
          UserPane.UpdatePaneLayout(tabPage);
          tabPage.IsLayoutUptodate = true;
        }
      }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      HandleMouseClick(e.Location);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);
      // Double clicks go through the same toggle as single clicks.
      HandleMouseClick(e.Location);
    }

    /// <summary>
    /// Toggles the check box of the first page that is checkable, enabled and has its box under the
    /// client point, then stops. A click anywhere else changes nothing here.
    /// </summary>
    private void HandleMouseClick(Point inMouseLocation)
    {
      foreach (System.Windows.Forms.TabPage tabPage in TabPages)
      {
        TabPage page = tabPage as TabPage;
        if (page != null)
        {
          Rectangle rect = page.GetCheckBoxRect();
          if (page.IsCheckable && page.Enabled && rect.Contains(inMouseLocation))
          {
            page.Checked = !page.Checked;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Tracks the hot check box. On entering a page's box, the previous hot box is redrawn, now
    /// normal since DrawCheckBox reads the mouse live, and the new one is drawn hot. Over no box,
    /// the last hot box is redrawn and cleared. A Graphics is created only when something must be
    /// drawn, and it is disposed in finally.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      Graphics graphics = null;
      try
      {
        foreach (System.Windows.Forms.TabPage tabPage in TabPages)
        {
          TabPage page = tabPage as TabPage;
          if (page != null)
          {
            bool internalCheckHot = false;
            var rect = page.GetCheckBoxRect();
            if (page.IsCheckable && rect.Contains(e.Location))
            {
              // Staying on the same box skips the redraw here. Since continue never reaches the
              // return below, the code after the loop then redraws that box and clears the field,
              // and the next move sets it again.
              if (hotCheckBoxPage == page)
              {
                continue;
              }
              if (graphics == null)
              {
                graphics = CreateGraphics();
              }

              if (hotCheckBoxPage != null)
              {
                DrawCheckBox(hotCheckBoxPage, graphics);
              }

              hotCheckBoxPage = page;
              DrawCheckBox(hotCheckBoxPage, graphics);
              internalCheckHot = true;
            }

            if (internalCheckHot)
            {
              return;
            }
          }
        }
        if (hotCheckBoxPage != null)
        {
          if (graphics == null)
          {
            graphics = CreateGraphics();
          }
          DrawCheckBox(hotCheckBoxPage, graphics);
          hotCheckBoxPage = null;
        }
      }
      finally
      {
        if (graphics != null)
        {
          graphics.Dispose();
        }
      }
    }

    /// <summary>
    /// Redraws the hot box in its normal state, since the mouse is no longer over it, and clears
    /// the field.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      if (hotCheckBoxPage != null)
      {
        using (var graphics = CreateGraphics())
        {
          DrawCheckBox(hotCheckBoxPage, graphics);
        }
        hotCheckBoxPage = null;
      }
    }

    protected override void WndProc(ref Message m)
    {
      // With HidesTabPagesHeader set outside design mode, message number 4904 gets the result 1
      // and never reaches the base handler.
      if (hidesTabPagesHeader && m.Msg == 4904 && !DesignMode)
      {
        // Do nothing (in order not to see the top of tab pages)
        m.Result = new IntPtr(1);
        return;
      }

      base.WndProc(ref m);
    }

    #region IDisposable Members

    /// <summary>
    /// Disposes the context menu strip and the frame pen and clears them, so a repeated call skips
    /// both. When its checking is on, the instance is then passed to
    /// ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (ContextMenuStrip != null)
        {
          ContextMenuStrip.Dispose();
          ContextMenuStrip = null;
        }

        if (borderPen != null)
        {
          borderPen.Dispose();
          borderPen = null;
        }

        if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
        {
          ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
        }
      }

      base.Dispose(disposing);
    }
    #endregion

    #region IPresettableContainerControl Membres

    /// <summary>
    /// Presetting this control applies to its child controls too.
    /// </summary>
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool AreChildrenAlsoPreset
    {
      get { return true; }
    }

    [Category("ZalsaNia")]
    [Description("Tells or sets whether the value is automatically preset with the last edited value.")]
    [DefaultValue(false)]
    public bool PresetsValue
    {
      get { return presetsValue; }
      set { presetsValue = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Type PresetValueType
    {
      // Preset values are boxed int indexes, matching GetPresetValue and the cast in
      // SetPresetValue.
      get { return typeof(int); }
    }

    public virtual object GetPresetValue()
    {
      return this.SelectedIndex;
    }

    /// <summary>
    /// The unboxing cast throws InvalidCastException for anything but a boxed int, and
    /// NullReferenceException for null. The method returns true only if a tab is selected
    /// afterwards, so -1 reports failure.
    /// </summary>
    public virtual bool SetPresetValue(object inValue)
    {
      this.SelectedIndex = (int)inValue;
      return (this.SelectedIndex != -1);
    }

    #endregion

    #region IControl Membres

    [Category("ZalsaNia")]
    [Description("Tells or sets whether the control is displayed.")]
    [DefaultValue(true)]
    public bool IsShown
    {
      get { return isShown; }
      set
      {
        // Setting the same value does nothing and raises no event. In design mode only the field
        // changes and base.Visible is left alone; otherwise Visible follows the value and
        // IsShownChanged is raised.
        if (isShown == value)
        {
          return;
        }
        isShown = value;
        if (this.IsDesigned)
        {
          return;
        }
        base.Visible = value;
        OnIsShownChanged(new EventArgs());
      }
    }

    [Category("ZalsaNia")]
    [Description("This event is raised when the IsShown property has changed.")]
    public event EventHandler IsShownChanged;

    protected virtual void OnIsShownChanged(EventArgs e)
    {
      if (IsShownChanged != null)
        IsShownChanged(this, e);
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dialog Dialog
    {
      // Computed on every read through Dialogs.Tools.SearchParentDialog and not cached.
      get { return Dialogs.Tools.SearchParentDialog(this); }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PaneTitle PaneTitle
    {
      get { return paneTitle; }
      set { paneTitle = value; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDesigned
    {
      get
      {
        // Falls back to Tools.IsDesigned whenever DesignMode is false.
        if (this.DesignMode)
        {
          return true;
        }
        return Tools.IsDesigned(this);
      }
    }
    #endregion

    #region IContainerLayoutControl Members
    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ManagesLayout
    {
      // The control manages its pages' layout exactly when AutoLayout is on.
      get { return AutoLayout; }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsUpdatingLayout
    {
      get { return isUpdatingLayout; }
      set { isUpdatingLayout = value; }
    }

    /// <summary>
    /// Lays out again and repaints only when the owning dialog is loaded, no layout update is
    /// flagged as in progress, and AutoLayout is on. Otherwise the request is dropped, not queued.
    /// </summary>
    public virtual void InvalidateLayout()
    {
      if (this.Dialog != null && this.Dialog.IsLoaded && !IsUpdatingLayout && AutoLayout)
      {
        this.UpdateLayout();
        this.Invalidate();
      }
    }
    /// <summary>
    /// Lays out every page and sets Height so the tallest page fits below the tabs. It needs an
    /// owning dialog and AutoLayout.
    /// </summary>
    protected virtual void UpdateLayout()
    {
      if (this.Dialog == null)
      {
        return;
      }
      if (!AutoLayout)
      {
        return;
      }
      var rowCount = 0;
      var minTop = Int32.MaxValue;
      var maxTop = 0;
      var maxRowHeight = 0;

      foreach (System.Windows.Forms.TabPage tabPage in TabPages)
      {
        var page = tabPage as TabPage;
        if (page != null)
        {
          // Every page except the selected one is flagged stale, so OnSelectedIndexChanged lays it
          // out again when it is next selected.
          page.IsLayoutUptodate = tabPage == SelectedTab;
        }
      }

      // Then update them all (to correctly update their height)
      foreach (System.Windows.Forms.TabPage tabPage in TabPages)
      {
        var page = tabPage as TabPage;
        int rowHeight = -1;
        if (page != null)
        {
          // UserPane.UpdatePaneLayout returns the height the page used. Pages of other types keep
          // -1 and are left out of the maximum.
          rowHeight = UserPane.UpdatePaneLayout(page);
        }
        // The loop counter doubles as the tab index for GetTabRect.
        var rect = this.GetTabRect(rowCount);
        minTop = Math.Min(minTop, rect.Top);
        // This value is the same for every page. Example: Height 300 and a selected page 260 high
        // give maxTop = 300 - 260 + 8 - 6 = 42; with minTop 2 and a tallest page of 200, the new
        // Height is 42 + 200 - 2 + 8 = 248.
        maxTop = Math.Max(maxTop, Height - SelectedTab.Height + VerticalMargin - 6);
        if (rowHeight > 0)
        {
          maxRowHeight = Math.Max(maxRowHeight, rowHeight);
        }
        rowCount++;
      }
      // With no pages, the height is left unchanged.
      if (rowCount > 0)
      {
        Height = maxTop + maxRowHeight - minTop + VerticalMargin;
      }
      currentTabRowCount = RowCount;
    }

    /// <summary>
    /// The caller's width is applied only for multiline tabs, where it decides how tabs wrap into
    /// rows; single-line tabs keep their width. The request then passes through the checks in
    /// InvalidateLayout.
    /// </summary>
    void IContainerLayoutControl.UpdateLayout(int inWidth)
    {
      if (AutoLayout)
      {
        if (Multiline)
        {
          Width = inWidth;
        }
        InvalidateLayout();
      }
    }
    #endregion
  }
}
