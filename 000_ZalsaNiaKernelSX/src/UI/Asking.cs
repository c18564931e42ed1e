namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Asks the user questions in message boxes.
	/// </summary>
	public static class Asking
	{
		/// <summary>
		/// Asks a yes/no question titled with the application name.
		/// </summary>
		public static DialogResult Ask(string inQuestion)
		{
			return Ask(inQuestion, Application.Name, MessageBoxButtons.YesNo);
		}

		public static DialogResult Ask(string inQuestion, string inTitle, MessageBoxButtons inButtons)
		{
			return MessageBox.Show(inQuestion, inTitle, inButtons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Asks to confirm an action: Yes goes on, No or Cancel (the default button) gives up.
		/// </summary>
		public static DialogResult AskConfirmation(string inQuestion)
		{
			return AskConfirmation(inQuestion, Application.Name);
		}

		public static DialogResult AskConfirmation(string inQuestion, string inTitle)
		{
			return MessageBox.Show(inQuestion, inTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
		}
	}
}
