using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.Scripting
{
	/// <summary>
	/// A script editor: the words of its language are drawn in the keyword color, and Ctrl+Space completes
	/// the word at the caret, or shows the words of the language starting like it (<see cref="AutoCompleteForm"/>).
	/// </summary>
	public class SyntaxHighlightTextBox : System.Windows.Forms.RichTextBox
	{
		#region Fields

		private readonly AutoCompleteForm autoCompleteForm;
		private static readonly Color keywordColor = Color.Blue;
		private bool isHighlighting;

		#endregion Fields

		#region Constructors

		public SyntaxHighlightTextBox()
		{
			autoCompleteForm = new AutoCompleteForm(this);
			AcceptsTab = true;
			DetectUrls = false;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The words of the language: highlighted, and proposed to complete a word.
		/// </summary>
		public StringCollection LanguageWords
		{
			get { return autoCompleteForm.LangageDescriptors; }
		}

		/// <summary>
		/// The characters ending a word.
		/// </summary>
		public List<char> Separators
		{
			get { return autoCompleteForm.Separators; }
		}

		/// <summary>
		/// Set while the completion list takes the focus for a moment: the list is then kept.
		/// </summary>
		internal bool IgnoreLostFocus { get; set; }

		/// <summary>
		/// Tells whether the completion list is shown.
		/// </summary>
		internal bool AutoCompleteShown { get; set; }

		#endregion Properties

		#region Methods

		internal void HideAutoCompleteForm()
		{
			autoCompleteForm.Visible = false;
			AutoCompleteShown = false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (AutoCompleteShown && autoCompleteForm.AutoKeyDown(this, e))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			if (e.KeyCode == Keys.Space && e.Control)
			{
				autoCompleteForm.CompleteWord();
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (!IgnoreLostFocus && AutoCompleteShown && !autoCompleteForm.ContainsFocus)
			{
				HideAutoCompleteForm();
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Highlight();
		}

		/// <summary>
		/// Draws the words of the language in the keyword color and the rest in the text color, keeping the selection.
		/// </summary>
		private void Highlight()
		{
			if (isHighlighting)
			{
				return;
			}
			isHighlighting = true;
			int lSelectionStart = SelectionStart;
			int lSelectionLength = SelectionLength;
			try
			{
				SelectAll();
				SelectionColor = ForeColor;
				string lText = Text;
				int lStart = 0;
				while (lStart < lText.Length)
				{
					int lEnd = lStart;
					while (lEnd < lText.Length && !char.IsWhiteSpace(lText[lEnd]) && !Separators.Contains(lText[lEnd]))
					{
						lEnd++;
					}
					if (lEnd > lStart && IsLanguageWord(lText.Substring(lStart, lEnd - lStart)))
					{
						Select(lStart, lEnd - lStart);
						SelectionColor = keywordColor;
					}
					lStart = lEnd + 1;
				}
			}
			finally
			{
				Select(lSelectionStart, lSelectionLength);
				isHighlighting = false;
			}
		}

		private bool IsLanguageWord(string inWord)
		{
			foreach (string lWord in LanguageWords)
			{
				if (string.Equals(lWord, inWord, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				autoCompleteForm.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Methods
	}
}
