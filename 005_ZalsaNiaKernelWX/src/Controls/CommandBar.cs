/*
 * A borderless popup form lets the user type part of a command name and run a matching menu
 * command from a filtered list. When it is built, it fills a cache of CommandPanel rows from
 * MenuCommandStore.Commands in parallel, keeping only commands that pass a chain of filters. Each
 * text change filters that cache by substring, sorts the matches and loads them into the table
 * layout panel. Navigation keys pressed in the text box are stored in lastKey and focus moves to
 * the panel, whose GotFocus handler replays the key to move the highlight or launch a command. The
 * static currentSearch is shared with CommandPanel painting so the matched text is highlighted,
 * and Escape or losing activation closes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.SX.Drawing;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using ZalsaNia.Kernel.WX.Drawing;
using SX = ZalsaNia.Kernel.SX;
using WX = ZalsaNia.Kernel.WX;

namespace ZalsaNia.Kernel.WX.Controls
{
  internal class CommandBar : Form
  {
    /// <summary>
    /// Inset used by every CommandPanel for its highlight, icon and text, and part of each row's
    /// height.
    /// </summary>
    internal static int ItemMargin = 2.MultiplyByScaleFactor();
    /// <summary>
    /// Written on every text change and read by each CommandPanel.OnPaint to find the span to
    /// highlight.
    /// </summary>
    internal static string currentSearch;
    private bool isLaunchedByClick;
    /// <summary>
    /// Height of the form while results are shown; OnCreateControl also checks screen fit against
    /// it, not against the current collapsed height.
    /// </summary>
    private int formHeight = 330.MultiplyByScaleFactor();
    private TextBox textBox;
    private TableLayoutPanel tableLayoutPanel;
    /// <summary>
    /// Divisor for the form width in OnLayout; a 1200-pixel main window with ratio 3 gives a
    /// 400-pixel form.
    /// </summary>
    private int sizeRatio = 3;
    private int controlMargin = 2.MultiplyByScaleFactor();
    private int bottomTextBoxSpace = 10.MultiplyByScaleFactor();
    private int bottomTableLayoutSpace = 50.MultiplyByScaleFactor();
    private int iconSize = 24.MultiplyByScaleFactor();
    /// <summary>
    /// Carries a key from the text box to the table panel's focus handler; reset to None once it
    /// has been handled.
    /// </summary>
    private Keys lastKey;

    /// <summary>
    /// Concurrent because it is filled from Parallel.ForEach; the key is a prepared row and the
    /// value is the text that searches match against.
    /// </summary>
    private System.Collections.Concurrent.ConcurrentDictionary<CommandPanel, string> commands;

    /// <summary>
    /// When isLaunchedByClick is true, OnLayout places the form near the bottom of the main window;
    /// otherwise OnCreateControl places it at the mouse.
    /// </summary>
    public CommandBar(bool isLaunchedByClick)
		{
      this.AutoScaleMode = AutoScaleMode.None;

      this.isLaunchedByClick = isLaunchedByClick;
			this.FormBorderStyle = FormBorderStyle.None;

			// Transparency
			this.BackColor = System.Drawing.Color.Turquoise;
      // Any part of the form painted in the back color becomes see-through, so only the controls
      // and their borders show.
      this.TransparencyKey = this.BackColor;
			this.ShowInTaskbar = false;
			this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font(Application.Font.FontFamily, Application.Font.Size);
      this.Padding = new Padding(2);
      this.Height = formHeight;

      this.SuspendLayout();

      // search field
      this.textBox = new TextBox();
      this.textBox.Name = "textBox";
      this.textBox.Dock = DockStyle.Top;
      this.textBox.Font = new System.Drawing.Font(Application.Font.FontFamily, Application.Font.Size, Application.Font.Unit);
      this.textBox.ShowClearTextButton = true;
      this.textBox.WaterMarkText = Resources.Manager.GetString("Search command");
      this.textBox.WaterMarkTextAlign = HorizontalAlignment.Left;
      this.textBox.ShowSearchBitmap = true;
      this.textBox.TextChanged += this.TextBox_TextChanged;
      this.textBox.PreviewKeyDown += this.TextBox_PreviewKeyDown;
      this.textBox.KeyDown += this.TextBox_KeyDown;
      this.Controls.Add(this.textBox);

      // layout field
      this.tableLayoutPanel = new TableLayoutPanel();
          this.tableLayoutPanel.Name = "tableLayoutPanel";
          this.tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
          this.tableLayoutPanel.Left = this.controlMargin;
          // Sized from the full formHeight, before the form collapses below, so the list area fits
          // under the search field when expanded.
          this.tableLayoutPanel.Height = this.Height - this.textBox.Height - this.bottomTextBoxSpace - 2 * this.controlMargin;
          // Caps AutoSize growth at this height, so a long list scrolls instead of growing the
          // panel.
          this.tableLayoutPanel.MaximumSize = new System.Drawing.Size(0, this.tableLayoutPanel.Height);
          this.tableLayoutPanel.ColumnCount = 1;
          this.tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
          this.tableLayoutPanel.AutoSize = true;
          this.tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
          this.tableLayoutPanel.AutoScroll = true;
          this.tableLayoutPanel.HorizontalScroll.Visible = false;
          this.tableLayoutPanel.PreviewKeyDown += this.TableLayoutPanel_PreviewKeyDown;
          this.tableLayoutPanel.GotFocus += this.TableLayoutPanel_GotFocus;
          this.Controls.Add(this.tableLayoutPanel);

      this.ResumeLayout(true);

      // Runs after the table panel exists because every row takes its width from it.
      InitializeCommandsCache();

      tableLayoutPanel.Hide();
      // Starts collapsed to the search field alone until at least two characters are typed.
      this.Height = this.textBox.Height + this.controlMargin;

      this.PerformLayout();
          }

        private void TableLayoutPanel_GotFocus(object sender, EventArgs e)
        {
            // Replays the key stored by TextBox_KeyDown, so keys pressed in the text box reach the
            // navigation logic; with lastKey None the handler changes nothing.
            TableLayoutPanel_PreviewKeyDown(sender, new PreviewKeyDownEventArgs(this.lastKey));
      }

    private void TableLayoutPanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Index of the row to highlight next; -1 means leave things as they are.
      int i = -1;
      // Up moves the highlight one row back and stays on the first row; with none highlighted it
      // jumps to the last. With 5 rows and row 2 highlighted it goes to 1, and with none it goes
      // to 4.
      if (e.KeyValue == (int)Keys.Up)
      {
        foreach (CommandPanel panel in this.tableLayoutPanel.Controls)
        {
          if (panel.IsHovered)
          {
            i = this.tableLayoutPanel.Controls.IndexOf(panel);
            if (i == 0)
              return;

            panel.IsHovered = false;
            panel.Invalidate();
            break;
          }
        }
        if (i == -1)
        {
          // With an empty list this gives -1, which the check below turns into no action.
          i = this.tableLayoutPanel.Controls.Count - 1;
        }
        else
        {
          --i;
        }
      }
      else if (e.KeyValue == (int)Keys.Down)
      {
        foreach (CommandPanel panel in this.tableLayoutPanel.Controls)
        {
          if (panel.IsHovered)
          {
            i = this.tableLayoutPanel.Controls.IndexOf(panel);
            if (i == this.tableLayoutPanel.Controls.Count - 1)
              return;

            panel.IsHovered = false;
            panel.Invalidate();
            break;
          }
        }
        i++;
      }
      else if (e.KeyValue == (int)Keys.PageUp)
      {
        // PageUp jumps to the first row, doing nothing if that row is already highlighted.
        if (((CommandPanel)this.tableLayoutPanel.Controls[0]).IsHovered)
          return;

        foreach (CommandPanel panel in this.tableLayoutPanel.Controls)
        {
          if (panel.IsHovered)
          {
            panel.IsHovered = false;
            panel.Invalidate();
            break;
          }
        }
        i = 0;
      }
      else if (e.KeyValue == (int)Keys.PageDown)
      {
        // PageDown jumps to the last row, doing nothing if that row is already highlighted.
        if (((CommandPanel)this.tableLayoutPanel.Controls[this.tableLayoutPanel.Controls.Count - 1]).IsHovered)
          return;

        foreach (CommandPanel panel in this.tableLayoutPanel.Controls)
        {
          if (panel.IsHovered)
          {
            panel.IsHovered = false;
            panel.Invalidate();
            break;
          }
        }
        i = this.tableLayoutPanel.Controls.Count - 1;
      }
      else if (e.KeyValue == (int)Keys.Return)
      {
        foreach (CommandPanel panel in this.tableLayoutPanel.Controls)
        {
          if (panel.IsHovered)
          {
            panel.LaunchCommand();
            this.lastKey = Keys.None;
            return;
          }
        }
        ((CommandPanel)this.tableLayoutPanel.Controls[0]).IsHovered = true;
        ((CommandPanel)this.tableLayoutPanel.Controls[0]).LaunchCommand();
        this.lastKey = Keys.None;
        return;
      }
      else
      {
        return;
      }

      if (i == -1)
        return;

      ((CommandPanel)this.tableLayoutPanel.Controls[i]).IsHovered = true;
      this.tableLayoutPanel.Controls[i].Invalidate();
      // Keeps the new highlight visible inside the scrolling panel.
      this.tableLayoutPanel.ScrollControlIntoView(this.tableLayoutPanel.Controls[i]);
      this.lastKey = Keys.None;
    }

    /// <summary>
    /// Positions a popup that was not opened by a click at the cursor and pulls it back inside the
    /// virtual screen when it would overflow on the right or bottom.
    /// </summary>
    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      if (this.isLaunchedByClick)
        return;

      Point mousePosition = Control.MousePosition;
      int margin = 32.MultiplyByScaleFactor();
      if (mousePosition.X + this.Width > SystemInformation.VirtualScreen.Right)
      {
        mousePosition.X = SystemInformation.VirtualScreen.Right - this.Width - margin;
      }
      // Tests against formHeight so the list still fits once it expands below the search field.
      if (mousePosition.Y + this.formHeight > SystemInformation.VirtualScreen.Bottom)
      {
        // Height of the part of the primary screen outside its working area, kept clear along with
        // the margin.
        int h = Screen.PrimaryScreen.Bounds.Height - Screen.PrimaryScreen.WorkingArea.Height;
        mousePosition.Y = SystemInformation.VirtualScreen.Bottom - this.formHeight - h - margin;
      }

      this.Location = mousePosition;
    }

    private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    { }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Only these five keys are handed to the list; all other keys stay in the text box for
      // typing.
      if (e.KeyValue == (int)Keys.Down ||
          e.KeyValue == (int)Keys.Up ||
          e.KeyValue == (int)Keys.PageDown ||
          e.KeyValue == (int)Keys.PageUp ||
          e.KeyValue == (int)Keys.Return)
      {
        this.lastKey = (Keys)e.KeyValue;
        this.tableLayoutPanel.Focus();
        // Marks the key handled so the text box does not act on it as well.
        e.Handled = true;
      }
    }

    protected override void OnPaint(PaintEventArgs e)
		{
      base.OnPaint(e);

			this.InvokePaintBackground(this, e);
      int d = 2;
      // The border rectangle is grown by the pen width so the line is drawn around the control;
      // with d = 2 it starts one pixel up and left and is two pixels larger.
      Rectangle rect = new Rectangle(this.textBox.Left - d + 1, this.textBox.Top - d + 1, this.textBox.Width + d, this.textBox.Height + d);
			using (Pen borderPen = new Pen(System.Drawing.Color.RoyalBlue, d))
			{
        e.Graphics.DrawRectangle(borderPen, rect);
        if (this.tableLayoutPanel.Controls.Count > 0)
        {
          rect = new Rectangle(this.tableLayoutPanel.Left - d + 1, this.tableLayoutPanel.Top - d + 1, this.tableLayoutPanel.Width + d, this.tableLayoutPanel.Height + d);
          e.Graphics.DrawRectangle(borderPen, rect);
        }
			}
		}

		/// <summary>
		/// Escape closes the popup only when the base class did not already consume the key.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (base.ProcessCmdKey(ref msg, keyData))
				return true;
			if (keyData == Keys.Escape)
			{
				this.Close();
				return true;
			}
			return false;
		}

    /// <summary>
    /// A command is left out if it is the search command itself, a debug-state command, advanced
    /// while the user is not, without an "ico" icon, without an invocation scope or with scope type
    /// 0, limited to document factories other than the active window's, without menu text or
    /// category, or not in the active window factory's menu.
    /// </summary>
    private void InitializeCommandsCache()
    {
      this.commands = new System.Collections.Concurrent.ConcurrentDictionary<CommandPanel, string>();

      // Commands are processed in parallel, so results are stored in the concurrent dictionary.
      System.Threading.Tasks.Parallel.ForEach(MenuCommandStore.Commands, command =>
      {
        try
        {
          if (command is SearchCommandCommand)
            return;

          if (command.DevelopmentState == CommandDevelopmentState.Debug)
            return;

          bool isAdvancedUser = SX.UserLevel.IsAdvanced;
          if (!isAdvancedUser && command.IsAdvanced)
            return;

          if (!SX.Drawing.Icon.Exists(command.GetType(), "ico"))
            return;

          if (command.InvokationScope == null || command.InvokationScope.Type == 0)
            return;

          if (command.InvokationScope.DocumentFactories != null && Application.ActiveDocumentWindow != null)
          {
            if (!command.InvokationScope.DocumentFactories.Contains(Application.ActiveDocumentWindow.Factory))
              return;
          }

          if (string.IsNullOrEmpty(command.MenuText))
            return;

          if (string.IsNullOrEmpty(command.Category))
            return;

          if (Application.ActiveDocumentWindow != null)
          {
            if (!Application.ActiveDocumentWindow.Factory.Menu.Contains(command.GetType()))
              return;
          }

          // Each row is as wide as the table panel and as tall as the icon plus two margins, for
          // example 24 + 2 × 2 = 28 at scale factor 1.
          var commandPanel = new CommandPanel(command, new System.Drawing.Size(this.tableLayoutPanel.Width, this.iconSize + 2 * ItemMargin));
          this.commands.TryAdd(commandPanel, commandPanel.CommandText);
        }
        catch
        {
        }
      });
    }

    /// <summary>
    /// Losing activation closes the popup and hands focus back to the main window's docking
    /// container.
    /// </summary>
    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);
      this.Close();
      Application.Window.DockingContainer.Focus();
    }

    private void TextBox_TextChanged(object sender, EventArgs e)
    {
      currentSearch = this.textBox.Text;
      FillCommands(this.textBox.Text);
    }

    /// <summary>
    /// Zero or one typed character collapses the form to the search field; longer text expands it
    /// and rebuilds the list. The graphics mouse-wheel flag is on while collapsed and off while the
    /// list is shown.
    /// </summary>
    private void FillCommands(string inSearch)
    {
      // Uses the text box length rather than inSearch to choose this case.
      if (this.textBox.TextLength <= 1)
      {
        this.tableLayoutPanel.Controls.Clear();
        this.tableLayoutPanel.Hide();
        this.Height = this.textBox.Height + 2 * this.controlMargin;
        ZalsaNia.Kernel.SX.UI.Application.IsMouseWheelInterceptedByGraphics = true;
        this.Invalidate();
        return;
      }

      this.Height = this.formHeight;

      var panels = new SX.Collections.Generic.Set<CommandPanel>();
      foreach (var item in commands)
      {
        try
        {
          // Case-insensitive substring match under the current culture; for example "ope" matches
          // "Open" and "Scope".
          if (item.Value.IndexOf(inSearch, StringComparison.CurrentCultureIgnoreCase) == -1)
            continue;

          if (item.Key == null)
            continue;

          // Checked on every search rather than cached, because whether a command can run depends
          // on the current state, such as an open document.
          if (!item.Key.CanCommandBeInvoked())
            continue;

          panels.Add(item.Key);
        }
        catch
        {
          // A failing row is traced by its command text and left out of the results.
          Kernel.SX.Diagnostics.Trace.WriteLine("==>" + item.Key.CommandText);
        }
      }

      var sortedPanels = new SX.Collections.Generic.List<CommandPanel>(panels, false);

      // Results are ordered by command text so the list order is stable between searches.
      sortedPanels.Sort((cmd1, cmd2) => cmd1.CommandText.CompareTo(cmd2.CommandText));

      this.tableLayoutPanel.SuspendLayout();
      this.tableLayoutPanel.Controls.Clear();
      // Clearing RowCount lets the AddRows grow style rebuild one row per added panel.
      this.tableLayoutPanel.RowCount = 0;

      if (sortedPanels.Count > 0)
      {
        this.tableLayoutPanel.Controls.AddRange(sortedPanels.ToArray());
        this.tableLayoutPanel.Show();
      }
      else
      {
        this.tableLayoutPanel.Hide();
      }

      this.tableLayoutPanel.ResumeLayout(true);
      this.tableLayoutPanel.AutoScroll = false;
      this.tableLayoutPanel.HorizontalScroll.Maximum = 0;
      this.tableLayoutPanel.AutoScroll = true;
      ZalsaNia.Kernel.SX.UI.Application.IsMouseWheelInterceptedByGraphics = false;
      this.Invalidate();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);
      if (!this.IsHandleCreated)
        return;
      // The width is recalculated on every layout so it follows the main window.
      this.Width = Application.Window.Width / this.sizeRatio;
      if (isLaunchedByClick)
      {
        this.Top = Application.Window.Bottom - this.Height - this.bottomTableLayoutSpace;
        this.Left = Application.Window.Left + Application.Window.Width / this.sizeRatio;
      }
      this.tableLayoutPanel.Width = this.Width - 2 * this.controlMargin;
      this.tableLayoutPanel.Top = this.textBox.Bottom + this.bottomTextBoxSpace;
      if (this.tableLayoutPanel.Controls.Count > 0)
      {
        // Snaps the list height down to whole rows: 250 pixels with 28-pixel rows gives 8.93,
        // floored to 8, so the height becomes 224.
        double oddNumber = (double)this.tableLayoutPanel.Height / this.tableLayoutPanel.Controls[0].Height;
        this.tableLayoutPanel.Height = (int)Math.Floor(oddNumber) * this.tableLayoutPanel.Controls[0].Height;
      }
    }

    /// <summary>
    /// One list row for a command, showing its icon, menu text and category. The hover flag drives
    /// both the highlight and whether a launch is allowed.
    /// </summary>
    internal class CommandPanel : UserControl
    {
      private MenuCommand command;
      private string name;
      private bool isHovered;

      internal CommandPanel(MenuCommand inCommand, System.Drawing.Size inSize)
      {
        if (inCommand == null)
          throw new ArgumentNullException("inCommand");
        this.command = inCommand;
        this.Size = inSize;
        this.isHovered = false;
        this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.Margin = new Padding(0);
        this.Padding = new Padding(0);

        this.name = this.command.MenuText;

        // A tooltip is set only when the command has a shortcut to show.
        var shortcutKey = this.command.GetRealShortcutKeyDisplayString();
        if (!string.IsNullOrEmpty(shortcutKey))
          this.ToolTipText = Kernel.SX.String.TranslateAndFormat(Resources.Manager, "Shortcut: {0}", shortcutKey);
      }

      internal string CommandText
      {
        // Never null, so sorting and searching on it do not need null checks.
        get { return this.command.MenuText ?? string.Empty; }
      }

      internal bool IsHovered
      {
        get { return this.isHovered; }
        set
        {
          this.isHovered = value;
        }
      }

      /// <summary>
      /// Rejects commands that cannot be invoked now, and commands that modify the current document
      /// when no document is open.
      /// </summary>
      public bool CanCommandBeInvoked()
      {
        if (!this.command.CanInvoke)
          return false;

        if (Application.CurrentDocument == null && this.command.ModifiesReallyCurrentDocument)
          return false;

        return true;
      }

      protected override void OnMouseEnter(EventArgs e)
      {
        base.OnMouseEnter(e);
        this.isHovered = true;
        this.Invalidate();
      }

      protected override void OnMouseLeave(EventArgs e)
      {
        base.OnMouseLeave(e);
        this.isHovered = false;
        this.Invalidate();
      }

      protected override void OnMouseMove(MouseEventArgs e)
      {
        base.OnMouseMove(e);
        this.Invalidate();
      }

      protected override void OnMouseClick(MouseEventArgs e)
      {
        base.OnMouseClick(e);
        this.LaunchCommand();
      }

      internal void LaunchCommand()
      {
        // Mouse clicks and the Return key both go through here, and only the hovered row runs.
        if (!this.isHovered)
          return;
        // The stored command is cloned and the clone is invoked, so the cached instance is never
        // run directly.
        MenuCommand result = this.command.Clone() as MenuCommand;
        result.DoInvoke();
      }

      /// <summary>
      /// Left empty because OnPaint fills the whole row itself.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      { }

      protected override void OnPaint(PaintEventArgs e)
      {
        base.OnPaint(e);

        // The icon cell is a square as wide as the row is tall; the name and category are drawn to
        // its right.
        int iconX = this.Height;

        var iconBackRect = new Rectangle(0, 0, iconX, iconX);
        using (LinearGradientBrush iconBrush = new LinearGradientBrush(iconBackRect, Renderer.GradientTopColor, System.Drawing.Color.FromArgb(185, 193, 216), LinearGradientMode.Horizontal))
        {
          e.Graphics.FillRectangle(iconBrush, iconBackRect);
        }
        e.Graphics.FillRectangle(Renderer.DialogBackBrush, new Rectangle(iconX, 0, this.Width - iconX, Height));

        if (isHovered)
        {
          using (Brush brush = new SolidBrush(System.Drawing.Color.LightSkyBlue))
          {
            e.Graphics.FillRectangle(brush, new Rectangle(CommandBar.ItemMargin, CommandBar.ItemMargin, (this.Width - CommandBar.ItemMargin * 2), (this.Height - CommandBar.ItemMargin * 2)));
          }
        }
        using (System.Drawing.Icon i = ZalsaNia.Kernel.SX.Drawing.Icon.GetIcon(this.command.GetType(), new System.Drawing.Size(iconX - CommandBar.ItemMargin, iconX - CommandBar.ItemMargin)))
        {
          if (i != null)
          {
            using (System.Drawing.Bitmap bitmap = i.ToBitmap())
            {
              e.Graphics.DrawImage(bitmap, new System.Drawing.Point(CommandBar.ItemMargin, CommandBar.ItemMargin));
            }
          }
        }

        var text = this.name;
        var textRect = new Rectangle(iconX + CommandBar.ItemMargin, CommandBar.ItemMargin, (this.Width - iconX + CommandBar.ItemMargin), this.Height);
        var textFont = StringFormat.GenericTypographic;
        // Trailing spaces are measured so a search ending in a space still gets a highlight of
        // full width.
        textFont.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.DisplayFormatControl;
        var textSize = e.Graphics.MeasureString(text, ZalsaNia.Kernel.WX.Application.Font, textRect.Width, textFont);

        // When the search text is not found in the name, no highlight is drawn and only the text
        // is rendered.
        int searchIndex = text.IndexOf(CommandBar.currentSearch, StringComparison.OrdinalIgnoreCase);
        if (searchIndex >= 0)
        {
          // measure part left of the searched text
          SizeF measuredText = new SizeF(0, 0);
          if (searchIndex >= 1)
          {
            var commandTextLeft = text.Substring(0, searchIndex);
            measuredText = e.Graphics.MeasureString(commandTextLeft, ZalsaNia.Kernel.WX.Application.Font, textRect.Width, textFont);
          }

          // draw searched text with background color
          var searchText = e.Graphics.MeasureString(text.Substring(searchIndex, CommandBar.currentSearch.Length), ZalsaNia.Kernel.WX.Application.Font, textRect.Width, textFont);

          var spaceWidth = 2;
          // The highlight starts after the measured width of the text before the match plus a
          // small gap; with textRect.Left 30 and a prefix 40.5 wide it starts at 72.5.
          float searchedTextX = textRect.Left + ((searchIndex > 0) ? measuredText.Width : 0) + spaceWidth;
          RectangleF rectNew = new RectangleF(searchedTextX, textRect.Top, searchText.Width, textRect.Height - 2 * spaceWidth);

          using (var searchBrush = new SolidBrush((System.Drawing.Color)ThemeManager.CurrentTheme.GetColor("global_searchtextbackground", SX.Drawing.Color.Yellow)))
          {
            e.Graphics.FillRectangle(searchBrush, rectNew);
          }
        }

        TextRenderer.DrawText(e.Graphics, text, ZalsaNia.Kernel.WX.Application.Font, textRect, (System.Drawing.Color)Colors.DialogTextColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

        // The category is drawn in gray right after the measured name width plus four margins, in
        // the width that is left.
        textRect = new Rectangle(textRect.Left + (int)textSize.Width + 4 * CommandBar.ItemMargin, CommandBar.ItemMargin, textRect.Width - (int)textSize.Width - CommandBar.ItemMargin, textRect.Height);

        TextRenderer.DrawText(e.Graphics, this.command.Category, ZalsaNia.Kernel.WX.Application.Font, textRect, (System.Drawing.Color)Colors.DarkGray, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
      }
    }
  }
}
