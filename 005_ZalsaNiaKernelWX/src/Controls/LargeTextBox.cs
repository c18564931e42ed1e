/*
 * A scrollable, monospaced text view that keeps its text as a list of lines and paints every
 * character into its own fixed-size cell. Lines are changed only through InsertLine and
 * RemoveLine, and the other editing methods build on those two. Each change keeps the index of the
 * longest line up to date, then recomputes the scroll bars and repaints, unless a
 * BeginUpdate/EndUpdate batch is open. columnWidth and lineHeight come from OnFontChanged, and
 * every pixel-to-cell mapping divides by them. A caret is moved by mouse clicks and navigation
 * keys and blinks on a timer while the control has focus. An optional active line splits the lines
 * into before, active and after colours.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ZalsaNia.Kernel.WX.Drawing;


namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class LargeTextBox : UserControl
	{
		#region Fields

		/// <summary>
		/// The backing store for the text. InternalLines hands this same list to
		/// LargeTextBoxLineCollection.
		/// </summary>
		private List<string> lines = new List<string>();
		LargeTextBoxLineCollection collection;

		/// <summary>
		/// Inset in pixels between the control edge and the first text cell, applied on every side.
		/// </summary>
		private const int Border = 4;

		/// <summary>
		/// Each bar is shown if the view is already scrolled away from the origin or if the content
		/// is larger than the viewport. When inUpdateAll is false, the method returns as soon as a
		/// bar is made visible and leaves its range and Value alone. This lets the scroll handlers
		/// keep the position the user is dragging, but it also skips the later steps.
		/// </summary>
		private void UpdateScrollBarsFromText(bool inUpdateAll = true)
		{
			// horizontal bar
			if (longestLineIdx != -1)
			{
				// The text area width. For example, Width 400, a 17 px vertical bar and Border 4
				// give 400 - 17 - 8 = 375.
				int barWidth = Math.Max(Width - vScrollBar.Width - 2 * Border, 0);
				int longestWidth = GetLongestWidth();

				if ((FirstColumnIndex > 0) || (longestWidth > barWidth))
				{
					hScrollBar.Visible = true;

					if (!inUpdateAll)
						return;

					hScrollBar.Minimum = 0;
					hScrollBar.Maximum = longestWidth;
					hScrollBar.LargeChange = barWidth;
					hScrollBar.SmallChange = columnWidth;
					// The column offset is turned into pixels so that it matches the pixel range
					// set on the bar.
					hScrollBar.Value = ZalsaNia.Kernel.SX.Math.Fit(0, longestWidth, firstColumnIndex * columnWidth);
				}
				else
				{
					hScrollBar.Visible = false;
				}
			}
			else
			{
				hScrollBar.Visible = false;
			}

			// vertical bar
			int barHeight = Math.Max(Height - hScrollBar.Height - 1, 0);
			// Height of the content in pixels. For example, 100 lines at 17 px give 1700 - 8 =
			// 1692.
			int documentHeight = lines.Count * lineHeight - 2 * Border;

			if ((FirstLineIndex > 0) || (documentHeight > barHeight))
			{
				vScrollBar.Visible = true;

				if (!inUpdateAll)
					return;

				vScrollBar.Minimum = 0;
				vScrollBar.Maximum = documentHeight;
				vScrollBar.LargeChange = barHeight;
				vScrollBar.SmallChange = lineHeight;
				vScrollBar.Value = ZalsaNia.Kernel.SX.Math.Fit(0, documentHeight, firstLineIndex * lineHeight);
			}
			else
			{
				vScrollBar.Visible = false;
			}

			UpdateScrollBarsBounds();
		}

		/// <summary>
		/// Index of the longest line, or -1 when there are no lines. GetLongestWidth relies on it.
		/// </summary>
		private int longestLineIdx = -1;
		/// <summary>
		/// Cell size in pixels. Both values stay -1 until OnFontChanged measures the font.
		/// </summary>
		private int columnWidth = -1;
		private int lineHeight = -1;

		/// <summary>
		/// Index of the top visible line. The scroll handlers set this field directly, without
		/// going through the property.
		/// </summary>
		private int firstLineIndex = 0;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstLineIndex
		{
			get { return firstLineIndex; }
			set
			{
				if (firstLineIndex == value)
					return;

				// A value past the end is clamped to Count - 2, not to the last index. For
				// example, 10 lines and a value of 12 give 8. An empty list gives 0.
				if (value < 0)
					firstLineIndex = 0;
				else if (value > (lines.Count - 1))
					firstLineIndex = Math.Max(lines.Count - 2, 0);
				else
					firstLineIndex = value;

				UpdateScrollBarsFromText();
				InvalidateLines();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MiddleLineIndex
		{
			// For example, FirstLineIndex 40 with 20 visible lines gives 50. The setter reverses
			// this, so setting 50 gives a first line of 40, floored at 0.
			get { return FirstLineIndex + VisibleLineCount / 2; }
			set
			{
				if ((value < 0) || (value >= lines.Count))
					throw new ArgumentException("MiddleLineIndex must be in [0, lines.Count[");

				FirstLineIndex = Math.Max(value - VisibleLineCount / 2, 0);
			}
		}

		private int firstColumnIndex = 0;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstColumnIndex
		{
			get { return firstColumnIndex; }
			set
			{
				if (firstColumnIndex == value)
					return;

				if (value < 0)
					throw new ArgumentException("FirstColumnIndex cannot be negative.");

				int longestWidth = GetLongestWidth();

				// The offset is clamped to the longest line. For example, longestWidth 800,
				// columnWidth 8 and a value of 150 give 1200 > 800, so the column becomes 100.
				if ((value * columnWidth) > longestWidth)
					firstColumnIndex = longestWidth / columnWidth;
				else
					firstColumnIndex = value;

				UpdateScrollBarsFromText();
				InvalidateLines();
			}
		}

		private int caretLineIndex = 0;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CaretLineIndex
		{
			get { return caretLineIndex; }
			set
			{
				if (caretLineIndex == value)
					return;

				// The caret is erased at its old position before any index changes and drawn again
				// at the end. Without the erase, the old caret line would stay on screen.
				using (Graphics graphics = CreateGraphics())
				{
					DrawCaret(false, graphics);

					int lastLineIndex = lines.Count > 0 ? lines.Count - 1 : 0;

					if (value < 0)
					{
						caretLineIndex = 0;
					}
					else if (value > lastLineIndex)
					{
						caretLineIndex = lastLineIndex;
					}
					else
					{
						caretLineIndex = value;
					}

					// The column may equal the line length, which puts the caret after the last
					// character. Here the column is written to the field, so it does not wrap the
					// way the CaretColumnIndex setter does.
					int lastCardIndex = (caretLineIndex < lines.Count) ? lines[caretLineIndex].Length : 0;

					if (CaretColumnIndex > lastCardIndex)
						caretColumnIndex = lastCardIndex;

					if (caretLineIndex < firstLineIndex)
					{
						FirstLineIndex = caretLineIndex;
					}
					else if (caretLineIndex >= (firstLineIndex + VisibleLineCount))
					{
						FirstLineIndex = caretLineIndex - VisibleLineCount + 1;
					}

					if (caretColumnIndex < firstColumnIndex)
					{
						FirstColumnIndex = caretColumnIndex;
					}
					else if (caretColumnIndex > (firstColumnIndex + VisibleColumnCount))
					{
						FirstColumnIndex = caretColumnIndex - VisibleColumnCount;
					}

					DrawCaret(true, graphics);
				}
			}
		}

		private int caretColumnIndex = 0;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CaretColumnIndex
		{
			get { return caretColumnIndex; }
			set
			{
				if (caretColumnIndex == value)
					return;

				using (Graphics graphics = CreateGraphics())
				{
					DrawCaret(false, graphics);

					// Moving past the start of a line wraps the caret to the end of the previous
					// line. Moving past the end wraps it to column 0 of the next line. On the
					// first and last line the column is clamped instead.
					int lastCardIndex = (caretLineIndex < lines.Count) ? lines[caretLineIndex].Length : 0;

					if (value < 0)
					{
						if (CaretLineIndex > 0)
						{
							caretLineIndex--;
							caretColumnIndex = lines[caretLineIndex].Length;
						}
						else
						{
							caretColumnIndex = 0;
						}
					}
					else if (value > lastCardIndex)
					{
						if (CaretLineIndex < (lines.Count - 1))
						{
							caretLineIndex++;
							caretColumnIndex = 0;
						}
						else
						{
							caretColumnIndex = lastCardIndex;
						}
					}
					else
					{
						caretColumnIndex = value;
					}

					if (caretColumnIndex < firstColumnIndex)
					{
						FirstColumnIndex = caretColumnIndex;
					}
					else if (caretColumnIndex > (firstColumnIndex + VisibleColumnCount))
					{
						FirstColumnIndex = caretColumnIndex - VisibleColumnCount;
					}

					DrawCaret(true, graphics);
				}
			}
		}

		/// <summary>
		/// Drives the caret blink. It is started on focus enter and stopped on leave.
		/// </summary>
		private System.Windows.Forms.Timer caretTimer = new System.Windows.Forms.Timer();
		private bool caretIsOn = false;
		/// <summary>
		/// Selection bounds as column/line pairs. A value of -1 in any of them means there is no
		/// selection, which IsCharSelected checks first.
		/// </summary>
		private int selectionColumnStart = -1;
		private int selectionLineStart = -1;
		private int selectionColumnEnd = -1;
		private int selectionLineEnd = -1;
		/// <summary>
		/// -1 means no active line. In that case every line uses the default dialog text brush.
		/// </summary>
		private int activeLineIndex = -1;

		/// <summary>
		/// Colours for lines before, on and after the active line. SetActiveColors replaces them.
		/// </summary>
		private Brush brushBefore = Renderer.DialogTextBrush;
		private Brush brushActive = Drawing.Brushes.Blue;
		private Brush brushAfter = Drawing.Brushes.Gray;

		private Pen borderPen = Renderer.DialogBorderPen;

		private HScrollBar hScrollBar = new HScrollBar();
		private VScrollBar vScrollBar = new VScrollBar();

		/// <summary>
		/// These scroll bars are not selectable, so clicking them cannot take keyboard focus away
		/// from the text. The WndProc override only forwards the message.
		/// </summary>
		private class HScrollBar : System.Windows.Forms.HScrollBar
		{
			public HScrollBar()
			{
				SetStyle(ControlStyles.Selectable, false);
			}

			protected override void WndProc(ref Message m)
			{
				base.WndProc(ref m);
			}
		}

		private class VScrollBar : System.Windows.Forms.VScrollBar
		{
			public VScrollBar()
			{
				SetStyle(ControlStyles.Selectable, false);
			}

			protected override void WndProc(ref Message m)
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Created on first use by BackBrush and BackPen. The BackColor setter disposes them and
		/// sets them to null so they are rebuilt in the new colour.
		/// </summary>
		private SolidBrush backBrush;
		private Pen backPen;

		#endregion

		#region Construction

		public LargeTextBox()
		{
			try
			{
				// Assigning the font raises OnFontChanged, which sets columnWidth and lineHeight.
				// If this font cannot be created, the error is reported and the default font
				// remains.
				Font = new Font("Consolas", 10.0f, FontStyle.Regular);
			}
			catch
			{
				ZalsaNia.Kernel.SX.UI.Reporting.ReportError(global::ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("Consolas font is not properly installed on your computer. Please reinstall the Consolas font."));
			}

			// The public Lines view writes back through this control's methods.
			collection = new LargeTextBoxLineCollection(this);

			// Horizontal bar
			hScrollBar.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			hScrollBar.Scroll += new ScrollEventHandler(hScrollBar_Scroll);
			Controls.Add(hScrollBar);

			// Vertical bar
			vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);
			Controls.Add(vScrollBar);

			// Caret
			caretTimer.Interval = 500;
			caretTimer.Tick += new EventHandler(caretTimer_Tick);

			// Positions the bars once at the start. Bars that are hidden keep their current
			// bounds.
			UpdateScrollBarsBounds();
		}

		#endregion

		#region Public Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LargeTextBoxLineCollection Lines
		{
			get { return collection; }
		}

		/// <summary>
		/// This is the live list, not a copy, so a caller that changes it directly bypasses
		/// longest-line tracking and repainting.
		/// </summary>
		internal List<string> InternalLines
		{
			get { return lines; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// Text access is disabled. Getting Text returns null and setting it throws, which
			// points callers to Lines.
			get { return null; }
			set { throw new NotSupportedException("Use Lines property instead."); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ActiveLineIndex
		{
			get { return activeLineIndex; }
			set
			{
				// The index is checked before the equality test, so an out-of-range value throws
				// even if it happens to equal the current index.
				if ((value < -1) || (value >= lines.Count))
					throw new ArgumentException("ActiveLineIndex must be in [-1, lines.Count[");

				if (activeLineIndex == value)
					return;

				activeLineIndex = value;

				// Centres the view on the new active line. Setting -1 only clears the highlight
				// and leaves the view where it is.
				if (activeLineIndex != -1)
					MiddleLineIndex = activeLineIndex;

				UpdateScrollBarsFromText();
				InvalidateLines();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ActiveLine
		{
			get
			{
				if (activeLineIndex != -1)
					return lines[activeLineIndex];
				else
					return null;
			}
			// IndexOf finds the first matching line, so with duplicate lines the first copy
			// becomes active. Text that is not found gives -1, which clears the active line.
			set { ActiveLineIndex = lines.IndexOf(value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleColumnCount
		{
			// For example, Width 400, Border 4, a visible 17 px bar and 8 px columns give (400 - 8
			// - 17) / 8 = 46 columns.
			get { return Math.Max((Width - 2 * Border - (vScrollBar.Visible ? vScrollBar.Width : 0)) / columnWidth, 0); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleLineCount
		{
			get { return Math.Max((Height - 2 * Border - (hScrollBar.Visible ? hScrollBar.Height : 0)) / lineHeight, 0); }
		}

		/// <summary>
		/// Turning this off stops WinForms from scaling the scroll bars. ScaleControl places them
		/// again through UpdateScrollBarsBounds.
		/// </summary>
		protected override bool ScaleChildren
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor;}
			set
			{
				if (base.BackColor == value)
					return;

				base.BackColor = value;

				if (backBrush != null)
					backBrush.Dispose();

				if (backPen != null)
					backPen.Dispose();

				backBrush = null;
				backPen = null;

				Invalidate();
			}
		}
		#endregion

		#region Private properties

		private SolidBrush BackBrush
		{
			get
			{
				if (backBrush == null)
					backBrush = new SolidBrush(BackColor);

				return backBrush;
			}
		}

		private Pen BackPen
		{
			get
			{
				if (backPen == null)
					backPen = new Pen(BackBrush);

				return backPen;
			}
		}

		#endregion

		#region Public Methods

		public void Clear()
		{
			lines.Clear();

			// Resets the scroll offsets and longest-line index but leaves the scroll bars as they
			// are. SetLines and LoadFile recompute them through EndUpdate.
			firstLineIndex = 0;
			firstColumnIndex = 0;
			longestLineIdx = -1;

			InvalidateLines();
		}

		public void SetLines(IList<string> inLines)
		{
			// Batches the additions so the scroll bars are computed and the lines painted once,
			// not once per line.
			BeginUpdate();

			Clear();

			foreach (var line in inLines)
				AddLine(line);

			EndUpdate();

			InvalidateLines();
		}

		public void InsertLine(Int32 inIndex, String inText)
		{
			if (inText == null)
				inText = string.Empty;

			lines.Insert(inIndex,inText);

			// An insert at or before the longest line shifts that line down one index. For
			// example, if the longest line is at 3 and a line is inserted at 2, it moves to 4.
			if (longestLineIdx >= inIndex)
				++longestLineIdx;

			// The new line takes over if it is strictly longer, so on a tie the earlier longest
			// line stays. The out-of-range checks cover the first insert into an empty list.
			if (longestLineIdx < 0 || longestLineIdx >= lines.Count || inText.Length > lines[longestLineIdx].Length)
				longestLineIdx = inIndex;

			if (!updateSuspended)
			{
				UpdateScrollBarsFromText();
				InvalidateLines();
			}
		}

		public void AddLine(String inText)
		{
			InsertLine(lines.Count,inText);
		}

		public void RemoveLine( int inIndex )
		{
			lines.RemoveAt(inIndex);

			// When the longest line is removed, the whole list is scanned again, which costs O(n).
			// On ties the scan keeps the first line found, and an empty list leaves -1.
			if (inIndex == longestLineIdx)
			{
				longestLineIdx = -1;

				for (int i = 0; i < lines.Count; ++i)
				{
					if (longestLineIdx == -1 || lines[i].Length > lines[longestLineIdx].Length)
						longestLineIdx = i;
				}
			}
			else if (inIndex < longestLineIdx)
			{
				--longestLineIdx;
			}

			if (!updateSuspended)
			{
				UpdateScrollBarsFromText();
				InvalidateLines();
			}
		}

		public bool RemoveLine(String inLine)
		{
			// Only the first matching line is removed. The method returns false, with nothing
			// changed, if no line matches.
			int indexOfLine = lines.IndexOf(inLine);

			if (indexOfLine == -1)
				return false;

			RemoveLine(indexOfLine);
			return true;
		}

		public void ReplaceLine(Int32 inIndex, String inLine)
		{
			// Remove and insert share one batch, so the view is updated once. The update flag is a
			// single bool, not a counter, so EndUpdate here also ends any batch the caller had
			// open.
			BeginUpdate();

			RemoveLine(inIndex);
			InsertLine(inIndex,inLine);

			EndUpdate();
		}

		public void LoadFile(string inFilePath, Encoding inEncoding)
		{
			// The check comes before Clear, so a missing file leaves the current text unchanged.
			if (!File.Exists(inFilePath))
				throw new ArgumentException("inFilePath doesn't exist");

			BeginUpdate();

			Clear();

			FileStream fileStream = null;

			try
			{
				fileStream = File.Open(inFilePath, FileMode.Open, FileAccess.Read);
				StreamReader streamReader = new StreamReader(fileStream, inEncoding);

				String lineStr = null;
				// ReadLine splits on CR, LF or CRLF and drops the terminators.
				while ((lineStr = streamReader.ReadLine()) != null)
				{
					AddLine(lineStr);
				}
			}
			finally
			{
				// Because this is in finally, a failed read still ends the batch and shows the
				// lines read so far.
				if (fileStream != null)
					fileStream.Close();

				EndUpdate();
			}
		}

		#endregion

		#region update regroupping

		private Boolean updateSuspended = false;

		public void BeginUpdate()
		{
			updateSuspended = true;
		}

		public void EndUpdate()
		{
			updateSuspended = false;

			UpdateScrollBarsFromText();
			InvalidateLines();
		}

		#endregion

		#region overrides

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// After scaling changes the size, the scroll bars must be placed again.
			UpdateScrollBarsBounds();
		}

		#endregion

		// Scroll bars
		#region Scroll Bars

		private void UpdateScrollBarsBounds()
		{
			// Each visible bar sits inside the 1 px border. When both bars are visible, each is
			// shortened by the other's thickness so they do not overlap in the corner.
			if (hScrollBar.Visible)
			{
				if (vScrollBar.Visible)
				{
					hScrollBar.SetBounds(1, Height - hScrollBar.Height - 1, Width - 2 - vScrollBar.Width, hScrollBar.Height);
				}
				else
				{
					hScrollBar.SetBounds(1, Height - hScrollBar.Height - 1, Width - 2, hScrollBar.Height);
				}
			}

			if (vScrollBar.Visible)
			{
				if (hScrollBar.Visible)
				{
					vScrollBar.SetBounds(Width - vScrollBar.Width - 1, 1, vScrollBar.Width, Height - 2 - hScrollBar.Height);
				}
				else
				{
					vScrollBar.SetBounds(Width - vScrollBar.Width - 1, 1, vScrollBar.Width, Height - 2);
				}
			}
		}

		#endregion

		#region private utilities

		private int GetLongestWidth()
		{
			if (longestLineIdx == -1)
				return 0;

			// Assumes a fixed-width font: width is the character count times the cell width, and a
			// tab counts as one cell.
			return lines[longestLineIdx].Length * columnWidth;
		}

		private void GetCaretPosition(Point inPoint, out int outColumn, out int outLine)
		{
			// Turns a pixel point into a cell. For example, X 100, Border 4, 8 px columns and
			// first column 5 give 96 / 8 + 5 = 17.
			outColumn = (inPoint.X - Border)/columnWidth + FirstColumnIndex;
			outLine = (inPoint.Y - Border)/lineHeight + FirstLineIndex;
		}

		private Boolean IsCharSelected( int inColumnIndex, int inLineIndex)
		{
			if (selectionColumnStart == -1 || selectionColumnEnd == -1 || selectionLineStart == -1 || selectionLineEnd == -1)
				return false;

			// For a selection over several lines, the lines strictly between start and end are
			// fully selected. The start line is selected from the start column on, and the end
			// line up to and including the end column. A start line after the end line selects
			// nothing.
			if (selectionLineStart < selectionLineEnd)
			{
				if (inLineIndex > selectionLineStart && inLineIndex < selectionLineEnd )
					return true;

				if (inLineIndex == selectionLineStart)
					return (inColumnIndex >= selectionColumnStart);

				if (inLineIndex == selectionLineEnd)
					return (inColumnIndex <= selectionColumnEnd);

				return false;
			}

			return (selectionLineStart == selectionLineEnd && inColumnIndex >= selectionColumnStart && inColumnIndex <= selectionColumnEnd);
		}

		#endregion

		#region events

		private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// The bar works in pixels, so its value is converted back to a column. For example,
			// Value 100 with 8 px columns gives 12.5, which Math.Round's default to-even rule
			// turns into 12.
			Int32 newFirstColumnIndex = (Int32)Math.Round((Double)hScrollBar.Value / (Double)columnWidth);

			if (firstColumnIndex == newFirstColumnIndex)
				return;

			firstColumnIndex = newFirstColumnIndex;

			// Passing false keeps the bar's own Value, which the user is dragging, from being
			// overwritten.
			UpdateScrollBarsFromText(false);
			InvalidateLines();
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			Int32 newFirstLineIndex = (Int32)Math.Round((Double) vScrollBar.Value / (Double) lineHeight); 

			if (firstLineIndex == newFirstLineIndex)
				return;

			firstLineIndex = newFirstLineIndex;

			UpdateScrollBarsFromText(false);
			InvalidateLines();
		}

		#endregion

		#region functionnality

		public void ScrollToEnd()
		{
			if (lines.Count == 0)
				return;

			// For example, 100 lines with 20 visible give a first line of 79.
			FirstLineIndex = Math.Max(lines.Count - 1 - VisibleLineCount, 0);
		}

		private Font GetLineFont(int inIndex)
		{
			return Font;
		}

		private Brush GetLineBrush(int inIndex)
		{
			if (activeLineIndex != -1)
			{
				if (inIndex < activeLineIndex)
					return brushBefore;
				else if (inIndex == activeLineIndex)
					return brushActive;
				else
					return brushAfter;
			}

			return Renderer.DialogTextBrush;
		}

		public void SetActiveColors( Color inColorBefore, Color inActiveColor, Color inAfterColor)
		{
			// The new brushes are used the next time the control is painted. No repaint is
			// triggered here.
			brushBefore = new SolidBrush(inColorBefore);
			brushActive = new SolidBrush(inActiveColor);
			brushAfter = new SolidBrush(inAfterColor);
		}

		private void InvalidateLines()
		{
			// Passing false repaints only this control, not the scroll bar children.
			Invalidate(false);
		}

		#endregion

		#region drawing code

		private void DrawLines(Graphics inGraphics)
		{
			// Painting is skipped while a batch is open or before the control is shown, so
			// EndUpdate's invalidate does the drawing.
			if (updateSuspended)
				return;

			if (!IsHandleCreated || !IsShown)
				return;

			// fill region to clear it
			inGraphics.FillRectangle(BackBrush, new Rectangle(1, 1, Width-2, Height-2));

			// Draws only the lines that fit in the viewport, stopping early at the end of the
			// text.
			int end = Math.Min(firstLineIndex + VisibleLineCount, lines.Count);

			for (int i = firstLineIndex; i < end; ++i)
				DrawLine(i, inGraphics);
		}

		private void DrawLine(int inLineIndex, Graphics inGraphics)
		{
			int length = lines[inLineIndex].Length;

			// An empty line draws nothing, because the background was already cleared.
			if (length == 0)
				return;

			DrawChars( inLineIndex, 0, length-1, inGraphics );
		}

		private void DrawChars(int inLineIndex, int inColStart, int inColEnd, Graphics inGraphics)
		{
			for (int i = inColStart; i <= inColEnd; ++i )
			{
				DrawChar(i, inLineIndex, inGraphics);
			}
		}

		/// <summary>
		/// Paints one cell: its background, then its glyph. DrawCaret also uses this to restore the
		/// cell under the caret. Cells outside the text, or past the area taken by a visible scroll
		/// bar, are skipped.
		/// </summary>
		private void DrawChar(int inColumnIndex, int inLineIndex, Graphics inGraphics)
		{
			if (inLineIndex < 0 || inLineIndex >= lines.Count)
				return;
			if (inColumnIndex < 0 || inColumnIndex >= lines[inLineIndex].Length)
				return;

			int x = Border + (inColumnIndex - firstColumnIndex)*columnWidth;
			int xRightMax = Width - Border;

			if (vScrollBar.Visible)
				xRightMax -= vScrollBar.Width;

			if (x < 0 || x > xRightMax)
				return;

			int y = Border + (inLineIndex - firstLineIndex)*lineHeight;

			int yBottomMax = Height - Border;

			if (hScrollBar.Visible)
				yBottomMax -= hScrollBar.Height;

			if (y < 0 || y > yBottomMax)
				return;

			bool isSelected = IsCharSelected(inColumnIndex, inLineIndex);

			// A new brush is created for each cell and disposed right after the fill. It is used
			// only when the cell is selected.
			using (var bgBrush = new SolidBrush((Color)Colors.ActiveTopColor))
			{
				inGraphics.FillRectangle(isSelected ? bgBrush : BackBrush, x, y, columnWidth, lineHeight);
			}

			char theChar = lines[inLineIndex][inColumnIndex];

			Rectangle drawCharRect = new Rectangle(x, y, columnWidth, lineHeight);
			inGraphics.DrawString(theChar.ToString(), GetLineFont(inLineIndex), isSelected ? Renderer.DialogSelectedTextBrush : GetLineBrush(inLineIndex), drawCharRect);
		}

		private void DrawCaret(Boolean inOn, Graphics inGraphics)
		{
			// The caret is a vertical line at the left edge of its cell. It is not drawn when its
			// cell lies outside the text area.
			int x = Border + (CaretColumnIndex - FirstColumnIndex) * columnWidth;
			int y = Border + (CaretLineIndex - FirstLineIndex) * lineHeight;

			// test if the caret is out of text
			if (x < Border || y < Border)
				return;
			if (x > Width - Border - 1 || y > Height - Border - lineHeight)
				return;

			// draw last character
			DrawChar(CaretColumnIndex, CaretLineIndex, inGraphics);

			// Draw caret
			inGraphics.DrawLine(inOn ? Drawing.Pens.Black : BackPen, x, y + 1, x, y + lineHeight - 2);
		}

		#endregion

		#region dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposes the control's current Font, including one assigned from outside.
				Font.Dispose();
				caretTimer.Dispose();
				caretTimer = null;

				if (backBrush != null)
					backBrush.Dispose();

				if (backPen != null)
					backPen.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region overrides

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// Measures
			using (Graphics graphics = this.CreateGraphics())
			{
				// The cell size comes from measuring a single glyph, since all later layout
				// assumes a fixed-width font. A zero size would make the cell divisions fail, so
				// it throws.
				SizeF fontSize = graphics.MeasureString("a", this.Font);

				if (fontSize.Width == 0.0f || fontSize.Height == 0.0f)
					throw new Exception("Font width and height must be greater than zero.");

				columnWidth = (int)(Math.Ceiling(fontSize.Width));

				// Narrows the cell by 3 px for these two fonts at size 10. For example, a measured
				// width of 10.4 becomes 11 - 3 = 8.
				if (Font.Name == ("Courier New") && Font.Size == 10.0f)
					columnWidth -= 3;
				else if (Font.Name == ("Consolas") && Font.Size == 10.0f)
					columnWidth -= 3;

				// Adds 2 px of spacing between lines.
				lineHeight = (int)Math.Ceiling(fontSize.Height) + 2;

				InvalidateLines();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The border is drawn first, and DrawLines then fills the area inside it.
			e.Graphics.DrawRectangle(borderPen, new Rectangle(0, 0, Width - 1, Height - 1));

			DrawLines(e.Graphics);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// A resize can change whether the content fits, so the scroll bars are recomputed
			// before repainting.
			UpdateScrollBarsFromText();

			Invalidate();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			caretTimer.Start();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			caretTimer.Stop();

			// Erases the caret so no stale caret stays on screen after focus leaves.
			using (Graphics graphics = CreateGraphics())
			{
				DrawCaret(false, graphics);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			int column, line;
			GetCaretPosition(e.Location, out column, out line);

			// The line is set first so the column can be clamped to that line's length. Without
			// the clamp, the CaretColumnIndex setter would wrap a click past the end of the line
			// onto the next line.
			CaretLineIndex = line;

			if (line >= 0 && line < lines.Count)
				column = Math.Min(column, lines[line].Length);

			CaretColumnIndex = column;
		}


		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// Scrolls 2 lines per event, whatever the size of Delta. The FirstLineIndex setter
			// clamps the result.
			if (e.Delta > 0)
				FirstLineIndex -= 2;
			else
				FirstLineIndex += 2;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// keyData includes modifier keys, so Shift or Ctrl with these keys matches no case and
			// falls through to the base handler. Handled keys return true so they are not
			// processed further.
			if (msg.Msg == 0x100 /*WM_KEYDOWN*/ || msg.Msg == 0x104 /*WM_SYSKEYDOWN*/)
			{
				switch (keyData)
				{
					case Keys.Up:
						--CaretLineIndex;
						return true;

					case Keys.Down:
						++CaretLineIndex;
						return true;

					case Keys.Left:
						--CaretColumnIndex;
						return true;

					case Keys.Right:
						++CaretColumnIndex;
						return true;

					case Keys.PageUp:
						// Page moves rely on the CaretLineIndex setter to clamp past either end of
						// the text.
						CaretLineIndex -= VisibleLineCount;
						return true;

					case Keys.PageDown:
						CaretLineIndex += VisibleLineCount;
						return true;

					case Keys.Home:
						CaretColumnIndex = 0;
						return true;

					case Keys.End:
						if (CaretLineIndex < lines.Count)
						{
							CaretColumnIndex = lines[CaretLineIndex].Length;
						}
						return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region caret blink

		void caretTimer_Tick(object sender, EventArgs e)
		{
			// Ticks are ignored without focus, which stops the caret from being drawn into an
			// unfocused control.
			if (!ContainsFocus)
				return;

			caretIsOn = !caretIsOn;

			using (Graphics graphics = CreateGraphics())
			{
				DrawCaret(caretIsOn, graphics);
			}
		}

		#endregion
	}
}
