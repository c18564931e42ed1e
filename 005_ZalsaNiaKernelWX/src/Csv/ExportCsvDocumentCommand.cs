using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Csv;
using ZalsaNia.Kernel.WX.Commands;
using DialogResult = System.Windows.Forms.DialogResult;

namespace ZalsaNia.Kernel.WX.Csv
{
	/// <summary>
	/// Asks for a file name and writes the rows of a grid there as a CSV document.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class ExportCsvDocumentCommand : MenuCommand
	{
		private readonly Controls.DataGridView dataGridView;

		public ExportCsvDocumentCommand(string inName, Controls.DataGridView inDataGridView)
			: base(inName, typeof(ExportCsvDocumentCommand), "ico")
		{
			dataGridView = inDataGridView;
		}

		/// <summary>
		/// A tree view exports the grid beside its tree.
		/// </summary>
		public ExportCsvDocumentCommand(string inName, DataGridTreeView inDataGridTreeView)
			: this(inName, inDataGridTreeView.DataGridView)
		{
		}

		protected override bool NeedsCurrentDocument => false;

		protected override bool NeedsActiveDocumentWindow => false;

		protected override bool ModifiesCurrentDocument => false;

		protected override void Invoke()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = Name;
			saveFileDialog.Filter = "CSV (*.csv)|*.csv";
			saveFileDialog.DefaultExt = "csv";
			saveFileDialog.AddExtension = true;
			saveFileDialog.OverwritePrompt = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				dataGridView.ExportCsvDocument(saveFileDialog.FileName, new CsvDocumentOptions());
			}
		}
	}
}
