/*
 * Shows a borderless popup list of completion candidates under a combo box and writes the chosen
 * candidate back into the combo's text. The CompletionCheckingEventArgs passed in is a snapshot of
 * the text and caret taken when the popup opened. Each later TextChanged on the combo rebuilds the
 * list from the characters typed since that snapshot, and the popup closes once nothing matches.
 * Return, Tab, a list click or a typed validation character inserts the selected item at the
 * snapshot's caret position. Escape closes the popup, and the caller moves the selection with
 * MoveSelection.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Form pour gérer le CheckCompletion
    /// </summary>
    internal sealed class ComboBoxCompletionForm : Form
    {
        #region Fields
        ComboBox comboBox;
        ListBox listBox;
        CompletionCheckingEventArgs eventArgs;
        #endregion Fields

        #region CreateForm
        /// <summary>
        /// Builds the popup and returns null when no candidate matched the current text, so callers
        /// must check for null before showing it.
        /// </summary>
        internal static ComboBoxCompletionForm CreateForm(ComboBox inComboBox, CompletionCheckingEventArgs inArgs)
        {
            ComboBoxCompletionForm form = new(inComboBox, inArgs);
            if (form.listBox.Items.Count == 0)
            {
                return null;
            }
            return form;
        }
        #endregion CreateForm

        #region Constructor
        /// <summary>
        /// Intialise une nouvelle instance of <see cref="ComboBoxCompletionForm"/> class.
        /// </summary>
        /// <param name="inComboBox">ComboBox <see cref="ComboBox"/></param>
        /// <param name="inEventArgs">Parameters <see cref="CompletionCheckingEventArgs"/> to Invoke when Selected Index Change</param>
        public ComboBoxCompletionForm(ComboBox inComboBox, CompletionCheckingEventArgs inEventArgs)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            comboBox = inComboBox;
            // The popup follows every edit of the combo; Dispose detaches this handler, and
            // InsertSelectedText detaches it before writing to the combo.
            comboBox.TextChanged += new EventHandler(comboBox_TextChanged);
            eventArgs = inEventArgs;

            this.SuspendLayout();

            listBox = new ListBox();
            listBox.Dock = DockStyle.Fill;
            // Fills the list and sizes the form before the list is added; the bool result is
            // ignored here because CreateForm checks the item count instead.
            this.UpdateCompletion();
            listBox.ItemClick += new IndexEventHandler(this.listBox_ItemClick);

            this.Controls.Add(listBox);

            this.ResumeLayout(false);
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Update Completion
        /// </summary>
        /// true if list of completion is Empty
        private bool UpdateCompletion()
        {
            int width = 0;
            int height = 0;
            int startIndex = -1;
            int match = -1;
            int matchPos = -1;
            // Counts the characters typed since the snapshot. Example: snapshot "ab" with caret 2,
            // combo now "abxy", so matchLength is 2 and start below becomes "xy". A negative count
            // means text was deleted below the snapshot, so the popup reports empty and closes.
            int matchLength = comboBox.Text.Length - eventArgs.Text.Length;
            if (matchLength < 0)
            {
                return true;
            }
            // Takes the typed characters at the snapshot caret, which assumes the typing was
            // inserted there.
            string start = comboBox.Text.Substring(eventArgs.SelectionStart, matchLength);
            if (start.Length > 0)
            {
                string last = start.Substring(start.Length - 1, 1);
                // A typed validation character (matched case-insensitively) accepts the selected
                // item and appends that character; InsertSelectedText closes the form itself.
                if (eventArgs.ValidationChars.IndexOf(last, 0, StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    InsertSelectedText(last);
                    return true;
                }
            }
            listBox.BeginUpdate();
            listBox.Items.Clear();
            Graphics g = this.CreateGraphics();
            // With no typed text every candidate is listed and the first is selected; otherwise
            // only candidates containing the typed text (current culture, ignoring case) are kept.
            foreach (string value in eventArgs.CompletionList)
            {
                int position = -1;
                if (start.Length > 0)
                {
                    position = value.IndexOf(start, StringComparison.CurrentCultureIgnoreCase);
                    if (position == -1)
                    {
                        continue;
                    }
                }
                int index = listBox.Items.Add(value);
                if (position != -1)
                {
                    // Keeps the selection on the best candidate so far: the match found earliest
                    // in its value, or else a value shorter than the current best. Example for
                    // "ab": "xab" (pos 1) is replaced by "abcd" (pos 0), and "zzab" (pos 2, length
                    // 4) does not replace it.
                    if (match == -1 || position < match || value.Length < matchPos)
                    {
                        startIndex = index;
                        match = position;
                        matchPos = value.Length;
                    }
                }
                else
                {
                    if (startIndex == -1)
                        startIndex = index;
                }
                // Tracks the widest candidate text and adds one item height per candidate to size
                // the popup.
                SizeF size = g.MeasureString(value, Application.Font);
                int strWidth = size.ToSize().Width;
                width = Math.Max(strWidth, width);
                height += listBox.ItemHeight;
            }
            g.Dispose();
            if (listBox.Items.Count == 0)
            {
                return true;
            }

            listBox.SelectedIndex = startIndex;
            listBox.EndUpdate();
            // Adds 20 px to the widest text and caps the height at 200 px. Example: 3 items of
            // height 15 give 45 + 4 = 49.
            this.Size = new System.Drawing.Size(width + 20, Math.Min(height + 4, 200));
            return false;
        }

        #endregion Methods

        #region Events Handler
        void comboBox_TextChanged(object sender, EventArgs e)
        {
            // ItemClick is detached while the list is rebuilt and its selection set in code, so
            // any ItemClick that change could raise does not insert text.
            this.listBox.ItemClick -= new IndexEventHandler(this.listBox_ItemClick);
            if (this.UpdateCompletion())
            {
                this.Close();
            }
            else
            {
                this.listBox.ItemClick += new IndexEventHandler(this.listBox_ItemClick);
            }
        }

        void listBox_ItemClick(object sender, IndexEventArgs e)
        {
            this.InsertSelectedText();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 256 /* WM_KEYDOWN */)
            {
                if (keyData == (Keys.Return) || keyData == (Keys.Tab))
                {
                    // Return and Tab accept the selection; returning true keeps the key from
                    // reaching other controls.
                    this.InsertSelectedText();
                    return true;
                }
                else if (keyData == (Keys.Escape))
                {
                    this.Close();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion Events Handler

        /// <summary>
        /// Insert selected text
        /// </summary>
        internal void InsertSelectedText()
        {
            this.InsertSelectedText(null);
        }

        /// <summary>
        /// Insert selected text with endChar if not null
        /// </summary>
        private void InsertSelectedText(string inEndChar)
        {
            // With no selected item nothing is inserted and the popup stays open.
            string text = this.listBox.SelectedItem as string;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (inEndChar != null)
            {
                text += inEndChar;
            }

            this.Close();

            if (!string.IsNullOrEmpty(text))
            {
                // Detached so that writing the combo text below does not re-run UpdateCompletion
                // on a closed form.
                this.comboBox.TextChanged -= new EventHandler(comboBox_TextChanged);

                // Caret at position 1, unless the snapshot is one of the single prefix characters,
                // means the item replaces the whole text and the caret goes to its end.
                if (eventArgs.SelectionStart == 1 && eventArgs.Text != "=" && eventArgs.Text != "#" && eventArgs.Text != "@" && eventArgs.Text != "-")
                {
                    this.comboBox.Text = text;
                    this.comboBox.Focus();
                    this.comboBox.SelectionStart = text.Length;
                }
                else if (eventArgs.Text.EndsWith("@") || eventArgs.Text.EndsWith("'."))
                {
                    // After "@" or "'." the item is wrapped in single quotes; the caret moves past
                    // both quotes, hence + 2. Example: snapshot "@", caret 1, item "name" gives
                    // "@'name'" with caret 7.
                    this.comboBox.Text = eventArgs.Text.Insert(eventArgs.SelectionStart, "'" + text + "'");
                    this.comboBox.Focus();
                    this.comboBox.SelectionStart = eventArgs.SelectionStart + text.Length + 2;
                }
                else if (eventArgs.SelectionStart > 0 && eventArgs.Text.Substring(eventArgs.SelectionStart - 1, 1) == "@")
                {
                    this.comboBox.Text = eventArgs.Text.Insert(eventArgs.SelectionStart, "'" + text + "'");
                    this.comboBox.Focus();
                    this.comboBox.SelectionStart = eventArgs.SelectionStart + text.Length + 2;
                }
                else
                {
                    // The insertion goes into the snapshot text, so characters typed since the
                    // popup opened are replaced by the item. Example: snapshot "ab", caret 2,
                    // typed "xy", item "xyz" gives "abxyz" with caret 5.
                    this.comboBox.Text = eventArgs.Text.Insert(eventArgs.SelectionStart, text);
                    this.comboBox.Focus();
                    this.comboBox.SelectionStart = eventArgs.SelectionStart + text.Length;
                }
            }
        }

        /// <summary>
        /// Change selected Item
        /// </summary>
        /// <param name="inUp">True Move Up, False-> Move Down</param>
        internal void MoveSelection(bool inUp)
        {
            this.listBox.ItemClick -= new IndexEventHandler(this.listBox_ItemClick);
            if (inUp)
            {
                // Clamped to the first item; with no selection (-1), moving up also lands on 0.
                this.listBox.SelectedIndex = Math.Max(0, this.listBox.SelectedIndex - 1);
            }
            else
            {
                // Clamped to the last item, so moving down past the end keeps the last selected.
                this.listBox.SelectedIndex = Math.Min(this.listBox.Items.Count - 1, this.listBox.SelectedIndex + 1);
            }
            this.listBox.ItemClick += new IndexEventHandler(this.listBox_ItemClick);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the combo's reference to this form so a disposed popup no longer reacts
                // to its edits.
                this.comboBox.TextChanged -= new EventHandler(comboBox_TextChanged);
                this.listBox.ItemClick -= new IndexEventHandler(listBox_ItemClick);
            }
            base.Dispose(disposing);

        }

    }
}
