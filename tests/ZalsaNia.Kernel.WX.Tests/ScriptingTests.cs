/*
 * Tests the syntax highlighting editor. The test fills its language words and separators, puts the
 * caret at the end of the text and sends Ctrl+Space through the control's key handler. It then
 * checks the completed text and the colour of each part.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZalsaNia.Kernel.WX.Controls.Scripting;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The script editor: Ctrl+Space completes the word being typed from the words of the language, which are
	/// highlighted.
	/// </summary>
	public class ScriptingTests
	{
		/// <summary>
		/// OnKeyDown is protected, so it is called by reflection. This runs the control's key
		/// handling directly, with no window message sent.
		/// </summary>
		private static void PressKey(Control inControl, Keys inKeyData)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(inControl, new object[] { new KeyEventArgs(inKeyData) });
		}

		[Fact]
		public void CtrlSpaceCompletesTheOnlyWordStartingLikeTheTypedOne()
		{
			using (Form lForm = new Form())
			{
				SyntaxHighlightTextBox lEditor = new SyntaxHighlightTextBox();
				lForm.Controls.Add(lEditor);
				lForm.Show();
				lEditor.LanguageWords.AddRange(new[] { "Select", "Delete", "Define" });
				lEditor.Separators.Add(' ');
				// Of the three words, only "Delete" starts with "Del"; "Define" shares just "De".
				// So the completion has exactly one candidate.
				lEditor.Text = "Select Del";
				lEditor.SelectionStart = lEditor.Text.Length;

				PressKey(lEditor, Keys.Control | Keys.Space);

				Assert.Equal("Select Delete", lEditor.Text);
				// Characters 0 to 5 spell "Select", a language word, which must be blue. Character
				// 6 is the space separator and must not be.
				lEditor.Select(0, 6);
				Assert.Equal(Color.Blue.ToArgb(), lEditor.SelectionColor.ToArgb());
				lEditor.Select(6, 1);
				Assert.NotEqual(Color.Blue.ToArgb(), lEditor.SelectionColor.ToArgb());
			}
		}
	}
}
