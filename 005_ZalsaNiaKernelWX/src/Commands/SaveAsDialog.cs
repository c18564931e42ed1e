using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Asks the name of the copy the save-as command makes; the name must not be empty.
	/// </summary>
	internal sealed class SaveAsDialog : DialogBox
	{
		private readonly TextBox textBoxName = new TextBox();

		public SaveAsDialog(SaveAsCommand inCommand, string inName)
			: base(inCommand)
		{
			Text = Resources.Manager.GetString("Save As");
			textBoxName.Text = inName;
			textBoxName.Dock = DockStyle.Top;
			Controls.Add(textBoxName);
			Height = textBoxName.Height + Padding.Vertical;
		}

		/// <summary>
		/// Gets the name entered.
		/// </summary>
		public string DocumentName
		{
			get { return textBoxName.Text.Trim(); }
		}

		public override bool CanAccept(out string outError)
		{
			if (!base.CanAccept(out outError))
				return false;

			if (DocumentName.Length == 0)
			{
				outError = Resources.Manager.GetString("The document needs a name.");
				return false;
			}

			return true;
		}
	}
}
