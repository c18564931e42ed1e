using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Protection.Commands;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// Asks for how many days the licences acquired from the cloud service are checked out to this computer.
	/// </summary>
	internal sealed class CLSCommutedDialog : DialogBox
	{
		private readonly NumericUpDown numericUpDownDays = new NumericUpDown();

		public CLSCommutedDialog(LicensesCommand inCommand)
			: base(inCommand)
		{
			Text = Resources.Manager.GetString("Check Out Commuter License");

			Label lLabel = new Label();
			lLabel.Text = Resources.Manager.GetString("Days:");
			lLabel.AutoSize = true;
			lLabel.Dock = DockStyle.Left;

			numericUpDownDays.Minimum = 1;
			numericUpDownDays.Maximum = 30;
			numericUpDownDays.Value = 1;
			numericUpDownDays.Dock = DockStyle.Fill;

			Controls.Add(numericUpDownDays);
			Controls.Add(lLabel);
			Height = numericUpDownDays.Height + Padding.Vertical;
		}

		/// <summary>
		/// Gets the days chosen.
		/// </summary>
		public int Days
		{
			get { return (int)numericUpDownDays.Value; }
		}
	}
}
