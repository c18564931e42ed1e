/*
 * A borderless, topmost popup list that offers completions for the word at the caret of a
 * SyntaxHighlightTextBox. Word bounds come from scanning the parent's text for separator
 * characters around SelectionStart, and TextWord is that span in upper case. CompleteWord inserts
 * a descriptor directly when exactly one matches the word; otherwise ShowAutoComplete fills Items
 * from LangageDescriptors by case-insensitive prefix, then sizes, places and shows the form. Keys
 * go through AutoKeyDown, which moves the selection, accepts or hides; any other key sets
 * MustBeRefreshed, and the 500 ms timer's next tick runs ShowAutoComplete again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.Scripting
{
	internal sealed class AutoCompleteForm : Form
	{
		#region Private members

		private ListBox lstCompleteItems;
		private ColumnHeader columnHeader1;
		private readonly SyntaxHighlightTextBox parent;
		private System.Windows.Forms.Timer timerRefresh;

		private IContainer components;
		/// <summary>
		/// Mirrors whether the timer is running; only the MustBeRefreshed setter changes both
		/// together.
		/// </summary>
		private bool mustBeRefreshed;
		/// <summary>
		/// Characters that end a word on either side; filled in the constructor and exposed for
		/// callers to extend.
		/// </summary>
		private readonly List<char> separators = new List<char>();
		/// <summary>
		/// The full vocabulary that completions are drawn from; Items only ever holds a
		/// prefix-filtered subset of it.
		/// </summary>
		private readonly StringCollection langageDescriptors = new StringCollection();
		#endregion

		#region Constructors

		public AutoCompleteForm(SyntaxHighlightTextBox inParent)
		{
			parent = inParent;
			components = new Container();
			lstCompleteItems = new ListBox();
			columnHeader1 = new ColumnHeader();
			// The timer is created inside components, so disposing components also disposes it.
			timerRefresh = new System.Windows.Forms.Timer(components);

			SuspendLayout();

			// lstCompleteItems
			lstCompleteItems.Dock			= DockStyle.Fill;
			lstCompleteItems.Location 		= new Point(0, 0);
			lstCompleteItems.Name 			= "lstCompleteItems";
			lstCompleteItems.Size 			= new Size(128, 173);
			lstCompleteItems.TabIndex 		= 1;
			lstCompleteItems.KeyDown 		+= new KeyEventHandler(AutoCompleteFormKeyDown);
			lstCompleteItems.DoubleClick	+= new EventHandler(LstCompleteItemsDoubleClick);

			// columnHeader1
			columnHeader1.Width 			= 148;

			// timerRefresh
			timerRefresh.Interval 			= 500;
			timerRefresh.Tick 				+= new EventHandler(TimerRefreshTick);

			// AutoCompleteForm
			AutoScaleBaseSize				= new Size(5, 13);
			ClientSize 						= new Size(128, 174);
			ControlBox 						= false;
			Controls.Add(lstCompleteItems);
			FormBorderStyle 			= FormBorderStyle.None;
			MaximizeBox 			= false;
			MaximumSize 			= new Size(128, 176);
			MinimizeBox 			= false;
			Name 					= "AutoCompleteForm";
			ShowInTaskbar 			= false;
			StartPosition 			= FormStartPosition.Manual;
			Text					 		= "AutoCompleteForm";
			TopMost 				= true;
			Activated 				+= new EventHandler(AutoCompleteFormActivated);
			VisibleChanged 			+= new EventHandler(AutoCompleteFormVisibleChanged);

			ResumeLayout(false);

			separators.Add(' ');
			separators.Add('\r');
			separators.Add('\n');
			separators.Add('\t');
			separators.Add(',');
			separators.Add('.');
			separators.Add('-');
			separators.Add('+');
		}
		#endregion

		#region Public members and properties

		public bool MustBeRefreshed
		{
			get
			{
				return mustBeRefreshed;
			}
			// True starts the refresh timer and false stops it, so a pending refresh can be
			// cancelled by clearing the flag.
			set
			{
				mustBeRefreshed = value;

				if (value)
				{
					timerRefresh.Start();
				}
				else
				{
					timerRefresh.Stop();
				}
			}
		}

		public StringCollection	Items
		{
			get
			{
				return items;
			}
		}

		public string SelectedItem
		{
			get
			{
				if (lstCompleteItems.SelectedItems.Count != 0)
				{
					return lstCompleteItems.SelectedItems[0].ToString();
				}
				else
				{
					return null;
				}
			}
		}

		internal int SelectedIndex
		{
			get
			{
				if(lstCompleteItems.SelectedIndices.Count == 0)
				{
					return -1;
				}

				return lstCompleteItems.SelectedIndices[0];
			}
			// Indexes the list box's own items, so a value outside 0..count-1 throws; AutoKeyDown
			// keeps it in range by wrapping.
			set
			{
				lstCompleteItems.SelectedItem = lstCompleteItems.Items[value];
			}
		}

		public List<char> Separators
		{
			get
			{
				return separators;
			}
		}

		public StringCollection	LangageDescriptors
		{
			get
			{
				return langageDescriptors;
			}
		}

		public int StartWordIndex
		{
			get
			{
				if(parent.SelectionStart > 0
				   && parent != null && parent.Text.Length > 0)
				{
					// Searches backwards from the character just before the caret, and Math.Min
					// keeps that start inside the text. For "abc def" with the caret at 7, the
					// space at 3 is found and the word starts at 4. With no separator, -1 + 1
					// gives 0.
					return parent.Text.LastIndexOfAny(separators.ToArray(), Math.Min(parent.SelectionStart - 1, parent.Text.Length - 1)) + 1;


				}
				else
				{
					return 0;
				}
			}
		}

		public int EndWordIndex
		{
			get
			{
				// Searches forward from the caret itself. For "abc def" with the caret at 3, the
				// space at 3 ends the word there. With the caret at 5 nothing is found, so the end
				// is the text length, 7.
				int lResult = parent.Text.IndexOfAny(separators.ToArray(), parent.SelectionStart);

				if(lResult == -1)
				{
					lResult = parent.Text.Length;
				}

				return lResult;
			}
		}

		public string TextWord
		{
			get
			{
				return parent.Text.Substring(StartWordIndex, EndWordIndex - StartWordIndex).ToUpper();
			}
		}

		#endregion

		#region Private members and properties

		/// <summary>
		/// The VisibleChanged handler replaces this with a new sorted collection, so a reference
		/// taken from Items can go stale.
		/// </summary>
		private StringCollection items = new StringCollection();
		#endregion

		#region Event Handlers

		private void LstCompleteItemsDoubleClick(object sender, EventArgs e)
		{
			AcceptAutoCompleteItem();
		}

		internal void UpdateView()
		{
			lstCompleteItems.Items.Clear();

			foreach (string lString in items)
			{
				lstCompleteItems.Items.Add(lString);
			}
		}

		#endregion

		#region Unknown members

		private void AutoCompleteFormVisibleChanged(object sender, EventArgs e)
		{
			if(Visible)
			{
				// Runs only when the form turns visible: items becomes a new collection, sorted
				// case-insensitively. The list box contents are not rebuilt here.
				ArrayList lList = new ArrayList(items);
				lList.Sort(new CaseInsensitiveComparer());
				items = new StringCollection();
				items.AddRange((string[])lList.ToArray(typeof(string)));
			}
		}

		internal void CompleteWord()
		{
			string lCaseSensString = null;

			// Counts case-insensitive prefix matches. A second match resets the candidate to null
			// and stops the loop. With "Print" and "PrintLine" and the word "pri", two matches
			// lead to the list; with only "Print", the word is replaced by "Print".
			foreach (string lString in langageDescriptors)
			{
				if (lString.ToUpper().StartsWith(TextWord.ToUpper()))
				{
					if (lCaseSensString == null)
					{
						lCaseSensString = lString;
					}
					else
					{
						lCaseSensString = null;
						break;
					}
				}
			}

			// Null means zero or several matches, and both cases show the list. With zero matches
			// the list is shown empty.
			if (lCaseSensString == null)
			{
				ShowAutoComplete();
			}
			else
			{
				// Selects the whole current word, replaces it with the descriptor's own casing,
				// then collapses the selection at its end.
				parent.SelectionStart = StartWordIndex;
				parent.SelectionLength = EndWordIndex - StartWordIndex;
				parent.SelectedText = lCaseSensString;
				parent.SelectionStart = parent.SelectionStart + parent.SelectionLength;
				parent.SelectionLength = 0;
			}
		}

		private void AcceptAutoCompleteItem()
		{
			// With nothing selected, Return or a double click leaves the text and the form
			// untouched.
			if (SelectedItem == null)
			{
				return;
			}

			// Math.Max keeps the start and the length non-negative before the selected word is
			// replaced.
			parent.SelectionStart = Math.Max(StartWordIndex, 0);
			parent.SelectionLength = Math.Max(0, EndWordIndex - StartWordIndex);
			parent.SelectedText = SelectedItem;
			parent.SelectionStart = parent.SelectionStart + parent.SelectionLength;
			parent.SelectionLength = 0;
			parent.HideAutoCompleteForm();
		}

		private void SetBestSelectedAutoCompleteItem()
		{
			string lWord = TextWord.ToUpper();

			// A current selection that still begins with the typed word is kept, so the highlight
			// does not jump while the user types.
			if (SelectedItem != null && SelectedItem.ToUpper().StartsWith(lWord))
			{
				return;
			}

			int lResulIndex = -1;
			string lResultString = null;

			// An item that agrees with the word over their whole shared length scores that length.
			// The first item with a higher score wins; for "PRI", "PRINT" scores 3. An item that
			// differs at position i replaces the best only when i - 1 exceeds the best score, and
			// then i is recorded.
			foreach (string lString in Items)
			{
				bool lMatch = true;

				for (int lIndex = 0; lIndex < Math.Min(lString.Length, lWord.Length); lIndex++)
				{
					if (char.ToUpper(lString[lIndex]) != char.ToUpper(lWord[lIndex]))
					{
						lMatch = false;

						if (lIndex - 1 > lResulIndex)
						{
							lResulIndex = lIndex;
							lResultString = lString;
							break;
						}
					}
				}

				if (lMatch && Math.Min(lString.Length, lWord.Length) > lResulIndex)
				{
					lResulIndex = Math.Min(lString.Length, lWord.Length);
					lResultString = lString;
				}
			}

			if (lResultString != null)
			{
				SelectedIndex = Items.IndexOf(lResultString);
			}
		}

		private void SetAutoCompleteItems()
		{
			Items.Clear();
			string lWord = TextWord.ToUpper();

			foreach (string lString in langageDescriptors)
			{
				// Case-insensitive prefix filter over the vocabulary. Rebuilding the list box
				// afterwards keeps the view in step with Items.
				if (lString.ToUpper().StartsWith(lWord))
				{
					Items.Add(lString);
				}
			}

			UpdateView();
		}

		private void SetAutoCompleteSize()
		{
			int lMaxLenghtItem = 0;

			foreach (string lString in Items)
			{
				lMaxLenghtItem = Math.Max(lMaxLenghtItem, lString.Length);
			}

			var lCharSize = Size.Empty;

			using (Graphics lGraphics = CreateGraphics())
			{
				lCharSize = lGraphics.MeasureString("W", Font).ToSize();
			}

			// One row per item measured by the height of "W", at least one row, plus 4 pixels,
			// capped by MaximumSize (176). With three items and a 13 px "W" this gives 43. Width
			// is (longest + 2) × the width of "W", capped at 400.
			Height	= Math.Min(Math.Max(Items.Count, 1) * lCharSize.Height + 4, MaximumSize.Height);
			Width	= Math.Min((lMaxLenghtItem + 2) * lCharSize.Width, 400);
		}

		private void SetAutoCompleteLocation(bool moveHorizontly)
		{
			var lCaretPos = parent.GetPositionFromCharIndex(parent.SelectionStart);
			Screen lScreen = Screen.FromPoint(lCaretPos);
			// Places the form 15 px left of the caret and Font.Size × 2 + 2 below it, in screen
			// coordinates.
			var lPoint = new Point(parent.PointToScreen(lCaretPos).X - 15, (int)(parent.PointToScreen(lCaretPos).Y + Font.Size * 2 + 2));
			Rectangle lNewSize = new Rectangle(lPoint, Size);
			// resize form to fixed width
			lNewSize.Width = 152;
			// Keep form within current screen.
			if (lNewSize.Left < lScreen.Bounds.Left)
			{
				lNewSize.X = lScreen.Bounds.Left;
			}

			if (lNewSize.Right > lScreen.Bounds.Right)
			{
				lNewSize.X -= lNewSize.Right - lScreen.Bounds.Right;
			}

			// When the form would pass the screen bottom, Y becomes the caret's Y minus 2 minus
			// the form height.
			if (lNewSize.Bottom > lScreen.Bounds.Bottom)
			{
				lNewSize.Y = lCaretPos.Y - 2 - lNewSize.Height;
			}

			// False keeps the form's current left edge, so only the vertical position follows the
			// caret.
			if (!moveHorizontly)
			{
				lNewSize.X = Left;
			}

			Bounds = lNewSize;
		}

		internal void ShowAutoComplete()
		{
			SetAutoCompleteItems();
			SetAutoCompleteSize();
			SetAutoCompleteLocation(true);
			// IgnoreLostFocus stays set while the form appears and focus is returned to the parent
			// with Select, and is cleared only after that.
			parent.IgnoreLostFocus = true;
			// Showing the form comes before choosing the best item, because turning visible makes
			// VisibleChanged sort items, and that sorted collection is the one searched by index.
			Visible = true;
			SetBestSelectedAutoCompleteItem();
			parent.AutoCompleteShown = true;

			parent.Select();

			parent.IgnoreLostFocus = false;
			// Clears any pending refresh and stops the timer, since the list was just rebuilt.
			MustBeRefreshed = false;
		}

		private void AutoCompleteFormKeyDown(object inSender, KeyEventArgs inE)
		{
			if(Visible)
			{
				AutoKeyDown(inSender, inE);
			}
		}

		/// <summary>
		/// Returns true for keys the popup consumes. Tab and Space hide the form but return false,
		/// like every key without its own case.
		/// </summary>
		internal bool AutoKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
				{
					// Arrow navigation is skipped when the key comes from the ListBox itself,
					// which moves its own selection. Up from index 0 or from no selection wraps to
					// the last item.
					if (!(sender is ListBox) && Items.Count != 0)
					{
						if (SelectedIndex < 1)
						{
							SelectedIndex = Items.Count - 1;
						}
						else
						{
							SelectedIndex--;
						}
					}

					return true;
				}

				case Keys.Down:
				{
					if (!(sender is ListBox) && Items.Count != 0)
					{
						// Wraps forward: with 3 items, 2 goes to 0, and no selection (-1) goes to
						// 0.
						SelectedIndex = (SelectedIndex + 1) % Items.Count;
					}

					return true;
				}

				case Keys.PageUp:
				case Keys.PageDown:
				{
					return true;
				}

				case Keys.Return:
				{
					AcceptAutoCompleteItem();
					return true;
				}

				case Keys.Escape:
				{
					parent.HideAutoCompleteForm();
					return true;
				}

				case Keys.Tab:
				case Keys.Space:
				{
					parent.HideAutoCompleteForm();
					return false;
				}

				default:
				{
					// Any other key may change the word, so a refresh is scheduled for the next
					// timer tick.
					MustBeRefreshed = true;
					return false;
				}
			}
		}

		private void AutoCompleteFormActivated(object sender, EventArgs e)
		{
			// Focus is handed straight back to the editor, so clicking the popup does not take
			// keyboard input away from it.
			parent.Select();
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Works as a one-shot: the timer is stopped after every tick, whether or not a refresh
		/// ran.
		/// </summary>
		private void TimerRefreshTick(object sender, EventArgs e)
		{
			if (MustBeRefreshed)
			{
				ShowAutoComplete();
			}

			timerRefresh.Stop();
		}
		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Unhooks Tick and nulls the field so no refresh can run on a disposed form.
				if(timerRefresh != null)
				{
					timerRefresh.Stop();
					timerRefresh.Tick -= TimerRefreshTick;
					timerRefresh.Dispose();
					timerRefresh = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion
	}
}
