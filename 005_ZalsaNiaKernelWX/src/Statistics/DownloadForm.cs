/*
 * A fixed dialog choosing whose statistics are downloaded, from a drop-down list filled with "All"
 * followed by each entry of inSubFolders in order. Item 0 stands for all folders, and item n
 * stands for inSubFolders[n - 1], so for two folders item 2 is the second.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Statistics
{
	/// <summary>
	/// Chooses the stage folders whose statistics are downloaded: all of them (first item) or one.
	/// </summary>
	internal sealed class DownloadForm : Form
	{
		/// <summary>
		/// The choice: "All" then each folder.
		/// </summary>
		internal readonly ComboBox comboBox = new ComboBox();

		public DownloadForm(List<string> inSubFolders)
		{
			Text = Resources.Manager.GetString("Download Statistics");
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(320, 70);

			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Dock = DockStyle.Top;
			comboBox.Items.Add(Resources.Manager.GetString("All"));
			foreach (string lSubFolder in inSubFolders)
				comboBox.Items.Add(lSubFolder);
			// Item 0 always exists, so even an empty folder list leaves a valid selection.
			comboBox.SelectedIndex = 0;

			FlowLayoutPanel lButtons = new FlowLayoutPanel();
			lButtons.Dock = DockStyle.Bottom;
			lButtons.FlowDirection = FlowDirection.RightToLeft;
			lButtons.AutoSize = true;

			Button lCancel = new Button();
			lCancel.Text = Resources.Manager.GetString("Cancel");
			lCancel.DialogResult = DialogResult.Cancel;
			Button lOk = new Button();
			lOk.Text = Resources.Manager.GetString("OK");
			lOk.DialogResult = DialogResult.OK;
			// With right-to-left flow, the first button added (Cancel) sits at the far right, and
			// OK sits to its left.
			lButtons.Controls.Add(lCancel);
			lButtons.Controls.Add(lOk);
			AcceptButton = lOk;
			CancelButton = lCancel;

			Controls.Add(comboBox);
			Controls.Add(lButtons);
		}
	}
}
