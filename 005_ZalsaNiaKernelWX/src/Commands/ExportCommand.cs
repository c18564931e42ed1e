/*
 * Exports the current document to a file the user picks, with one save-dialog filter for each
 * exporter that can handle the document. CanInvoke and Invoke both walk
 * DocumentExporterStore.Exporters. Invoke checks exportability and vault rights, then builds the
 * filter string and a default file name, and shows the dialog. It then maps the chosen FilterIndex
 * back to an exporter by walking the same list in the same order with the same test, so filter N
 * is the Nth exporter that passes both CanExportDocument and IsValid. Options come from
 * DocumentExporterOptionsCommandStore.SetOptions, and the export runs inside a PDM sequence.
 */
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Security;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;
using DialogResult = System.Windows.Forms.DialogResult;

namespace ZalsaNia.Kernel.WX.Commands {
	[Obfuscation(Exclude = true)]
	internal sealed class ExportCommand : MenuCommand {
		protected override bool ModifiesCurrentDocument => false;

		protected override LicenseModule RequiredLicenseModule => LicenseModule.PDF_DXF_STEP_IGES_ScenaProEx_CGR_AP242;

		/// <summary>
		/// Enabled when a document is current and at least one exporter reports it can export it;
		/// IsValid is not consulted here, only in Invoke.
		/// </summary>
		protected internal override bool CanInvoke {
			get {
				if (!base.CanInvoke) {
					return false;
				}
				IDocument currentDocument = Application.CurrentDocument;
				if (currentDocument == null) {
					return false;
				}
				foreach (IDocumentExporter exporter in DocumentExporterStore.Exporters) {
					if (exporter.CanExportDocument(currentDocument)) {
						return true;
					}
				}
				return false;
			}
		}

		public ExportCommand() {
		}

		protected override void Invoke() {
			IDocument currentDocument = Application.CurrentDocument;
			if (!currentDocument.IsExportable) {
				Reporting.ReportError(Resources.Manager.GetString("This document is not exportable."));
				return;
			}
			IPdmObject createdObject = PdmClientStore.CurrentPdmClient.SearchObjectInVault(currentDocument.MinorRevisionId.ObjectId);
			// The user is refused only when they hold neither the Read nor the Modify right on the
			// vault object; either one is enough.
			if (!createdObject.HasPermission(Right.Read, out string unauthorizedPermissionsDescription) && !createdObject.HasPermission(Right.Modify, out unauthorizedPermissionsDescription)) {
				Reporting.ReportError(Resources.Manager.GetString("You do not have the right to export."));
				return;
			}
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = MenuText.Replace("...", "");
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckFileExists = false;
			saveFileDialog.FileName = Path.GetFileNameWithoutInvalidCharacter(currentDocument.Name.ToString());
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.SupportMultiDottedExtensions = true;
			// Stays None unless at least one exporter passes both tests, in which case it takes
			// the store-wide naming convention.
			NamingConventionTypes namingConventionTypes = NamingConventionTypes.None;
			string text = "";
			StringBuilder stringBuilder = new StringBuilder(100);
			// Each accepted exporter adds a "label|pattern" pair, e.g. FileTypeName STEP with
			// extensions .stp and .step gives "STEP (*.stp;*.step)|*.stp;*.step", with pairs
			// joined by "|".
			foreach (IDocumentExporter exporter in DocumentExporterStore.Exporters) {
				if (exporter.CanExportDocument(currentDocument) && exporter.IsValid()) {
					namingConventionTypes = DocumentExporterStore.NamingConvention;
					if (stringBuilder.Length != 0) {
						stringBuilder.Append("|");
					}
					stringBuilder.Append(exporter.FileTypeName);
					stringBuilder.Append(" (");
					for (int i = 0; i < exporter.FileExtensions.Length; i++) {
						if (i != 0) {
							stringBuilder.Append(";");
						}
						stringBuilder.Append("*");
						stringBuilder.Append(exporter.FileExtensions[i]);
						// Captures the first extension of the first accepted exporter only; it is
						// later used as the default extension for the WithMajorRevision
						// convention.
						if (text == "") {
							text = exporter.FileExtensions[0];
						}
					}
					stringBuilder.Append(")|");
					for (int j = 0; j < exporter.FileExtensions.Length; j++) {
						if (j != 0) {
							stringBuilder.Append(";");
						}
						stringBuilder.Append("*");
						stringBuilder.Append(exporter.FileExtensions[j]);
					}
				}
			}
			string text2 = currentDocument.Name.ToString();
			// Appends revision numbers to the document name, e.g. name Part, major revision B and
			// minor 3 give Part.B.3 under WithMajorAndMinorRevision.
			switch (namingConventionTypes) {
			case NamingConventionTypes.WithMajorRevision:
				text2 = text2 + "." + currentDocument.MajorRevision;
				break;
			case NamingConventionTypes.WithMajorAndMinorRevision:
				text2 = text2 + "." + currentDocument.MajorRevision + "." + currentDocument.MinorRevision;
				break;
			}
			saveFileDialog.FileName = Path.GetFileNameWithoutInvalidCharacter(text2);
			// Only for WithMajorRevision is the first exporter's extension appended to the
			// proposed name.
			if (namingConventionTypes == NamingConventionTypes.WithMajorRevision) {
				saveFileDialog.FileName += text;
			}
			saveFileDialog.Filter = stringBuilder.ToString();
			if (saveFileDialog.ShowDialog() != DialogResult.OK) {
				return;
			}
			string extension = System.IO.Path.GetExtension(saveFileDialog.FileName);
			// FilterIndex is 1-based, so the counter starts at 1 and rises only for exporters that
			// would have produced a filter entry.
			int num = 1;
			int filterIndex = saveFileDialog.FilterIndex;
			foreach (IDocumentExporter exporter2 in DocumentExporterStore.Exporters) {
				if (!exporter2.CanExportDocument(currentDocument) || !exporter2.IsValid()) {
					continue;
				}
				if (num != filterIndex) {
					num++;
					continue;
				}
				int k;
				// Searches the chosen exporter's extensions for the typed one with an exact,
				// case-sensitive match; GetExtension includes the leading dot.
				for (k = 0; k < exporter2.FileExtensions.Length && !(extension == exporter2.FileExtensions[k]); k++) {
				}
				// When no extension matches, e.g. a typed .STP against a list holding .stp, the
				// exporter's first extension is appended to the file name.
				if (k == exporter2.FileExtensions.Length) {
					saveFileDialog.FileName += exporter2.FileExtensions[0];
				}
				// Exports only if the options step returns true; otherwise nothing is written.
				// Terminate runs only when Export returns normally, but the sequence is disposed
				// either way.
				if (DocumentExporterOptionsCommandStore.SetOptions(exporter2, currentDocument, saveFileDialog.FileName, out IDocumentExportOptions inoutOptions)) {
					using (IPdmSequence pdmSequence = PdmClientStore.CurrentPdmClient.MakePdmSequence("ExportCommand.Invoke")) {
						exporter2.Export(currentDocument, saveFileDialog.FileName, inoutOptions);
						pdmSequence.Terminate();
					}
				}
				// Stops after the selected exporter whether or not the export happened.
				break;
			}
		}
	}
}
