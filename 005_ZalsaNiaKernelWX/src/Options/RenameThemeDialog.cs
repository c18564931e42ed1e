using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// Asks the new name of a theme of the user; it must not be the name of another theme.
	/// </summary>
	internal sealed class RenameThemeDialog : DialogBox
	{
		private readonly TextBox textBoxName = new TextBox();
		private readonly IEnumerable<string> systemNames;
		private readonly IEnumerable<string> userNames;
		private readonly string oldName;

		/// <param name="inCommand">The running command.</param>
		/// <param name="inOldName">The name of the theme.</param>
		/// <param name="inSystemNames">The names of the themes of the application.</param>
		/// <param name="inUserNames">The names of the themes of the user, the theme's own among them.</param>
		public RenameThemeDialog(Command inCommand, string inOldName, IEnumerable<string> inSystemNames, IEnumerable<string> inUserNames)
			: base(inCommand)
		{
			oldName = inOldName;
			systemNames = inSystemNames;
			userNames = inUserNames;

			Text = Resources.Manager.GetString("Rename Theme");
			textBoxName.Dock = DockStyle.Top;
			textBoxName.Text = inOldName;
			Controls.Add(textBoxName);
			Height = textBoxName.Height + Padding.Vertical;
		}

		/// <summary>
		/// Gets the name entered.
		/// </summary>
		public string NewName
		{
			get { return textBoxName.Text.Trim(); }
		}

		public override bool CanAccept(out string outError)
		{
			if (!base.CanAccept(out outError))
				return false;

			string lName = NewName;
			if (lName.Length == 0)
			{
				outError = Resources.Manager.GetString("The theme needs a name.");
				return false;
			}

			foreach (string lTaken in systemNames)
				if (string.Equals(lTaken, lName, System.StringComparison.OrdinalIgnoreCase))
				{
					outError = Resources.Manager.GetString("A theme already has this name.");
					return false;
				}

			foreach (string lTaken in userNames)
				if (lTaken != oldName && string.Equals(lTaken, lName, System.StringComparison.OrdinalIgnoreCase))
				{
					outError = Resources.Manager.GetString("A theme already has this name.");
					return false;
				}

			return true;
		}
	}
}
