/*
 * Exports the current document through a registered exporter whose FileTypeName is "Cadian", and
 * is shown only under the ko-KR UI culture. CanInvoke enables the command when such an exporter
 * can export the current document. Invoke repeats that search and also requires IsValid. It then
 * builds a save-dialog filter from the chosen exporter's extensions and passes the picked path to
 * Export.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command that exports the current document to the CADIAN format.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class ExportCadianCommand : MenuCommand
	{
		#region Constructeur

		public ExportCadianCommand() : base() { }

		#endregion

		#region Proprietes

		protected internal override bool IsShown
		{
			get
			{
				string cultureName = CultureInfo.CurrentUICulture.Name;
				if (cultureName == "ko-KR")
					return true;
				else
					return false;
			}
		}
		protected override bool ModifiesCurrentDocument => false;

		protected override LicenseModule RequiredLicenseModule => LicenseModule.Basic;
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				IDocument document = Application.CurrentDocument;
				if (document == null)
					return false;

				// This search does not call IsValid, unlike Invoke, so the command can be enabled
				// while Invoke returns without showing a dialog when no matching exporter is
				// valid.
				foreach (IDocumentExporter exporter in DocumentExporterStore.Exporters)
				{
					if (exporter.FileTypeName == "Cadian"
						&& exporter.CanExportDocument(document))
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion

		#region Methodes surchargees

		protected override void Invoke()
		{
			IDocument document = Application.CurrentDocument;

			// Prepare Save File Dialog
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			// The ellipsis is removed from the menu text so it reads as a dialog title.
			saveFileDialog.Title = MenuText.Replace("...", "");
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckFileExists = false;
			saveFileDialog.FileName = Kernel.SX.IO.Path.GetFileNameWithoutInvalidCharacter(document.Name.ToString());
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.SupportMultiDottedExtensions = true; // prevent .xmt_wis detection when naming "filename.suffix.xmt_wis" under .suffix invalid case
			// Build Filter
			StringBuilder builder = new StringBuilder(100);

			IDocumentExporter exporter = null;
			// The loop has no break, so when several exporters match, the last one in the store is
			// used.
			foreach (IDocumentExporter exp in DocumentExporterStore.Exporters)
			{
				if (exp.FileTypeName == "Cadian"
					&& exp.CanExportDocument(document)
					&& exp.IsValid()
					)
				{
					exporter = exp;
				}
			}

			if (exporter == null)
				return;

			// Append type name
			if (builder.Length != 0)
				builder.Append("|");
			// The first loop fills the description part of the filter and the second the pattern
			// part. For example, extensions ".x" and ".y" give "Cadian (*.x;*.y)|*.x;*.y".
			builder.Append(exporter.FileTypeName);
			builder.Append(" (");

			for (int i = 0; i < exporter.FileExtensions.Length; ++i)
			{
				if (i != 0)
					builder.Append(";");
				builder.Append("*");
				builder.Append(exporter.FileExtensions[i]);
			}
			builder.Append(")|");

			for (int i = 0; i < exporter.FileExtensions.Length; ++i)
			{
				if (i != 0)
					builder.Append(";");
				builder.Append("*");
				builder.Append(exporter.FileExtensions[i]);
			}

			saveFileDialog.Filter = builder.ToString();

			// Show
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
				return;

			// Export
			exporter.Export(document, saveFileDialog.FileName, null);
		}
		#endregion

	}
}
