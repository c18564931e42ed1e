/*
 * Imports libraries from a configuration folder the user picks. Invoke first looks up a TOPCONFIG
 * path under per-version user registry keys, newest first, to preselect the folder in the dialog.
 * It then passes the chosen folder to every registered importer that reports it can import a
 * library, all inside one PDM sequence. CanInvoke applies the same CanImportLibrary test, so the
 * command is enabled only when at least one importer would act.
 */
using Microsoft.Win32;
using ZalsaNia.Kernel.TX.Documents;
using System.Reflection;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command that imports libraries from a configuration folder of a former version.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class ImportLibraryCommand : MenuCommand
	{
		#region Constructeur

		public ImportLibraryCommand() : base() { }

		#endregion

		#region Proprietes

		protected internal override CommandUndoType UndoType => CommandUndoType.AcceptUndoSequence;

		protected override bool ModifiesCurrentDocument => false;

		protected override bool NeedsCurrentDocument => false;

		protected override LicenseModule RequiredLicenseModule => LicenseModule.Basic;
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				foreach (IDocumentImporter importer in DocumentImporterStore.Importers)
				{
					if (importer.CanImportLibrary())
						return true;

				}
				return false;
			}
		}
		#endregion

		#region Methodes surchargees

		protected override void Invoke()
		{
			// Prepare Folder Browser Dialog
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			// Get last TOPCONFIG
			string topConfig = "";
			string registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V614\Environment";
			// Registry.GetValue returns null when the key is missing and the "" default when the
			// value is missing. IsNullOrEmpty below treats both cases as not found and moves on to
			// the next older key.
			topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			// Check existence otherwise try V613
			if (string.IsNullOrEmpty(topConfig))
			{
				registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V613\Environment";
				topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			}
			// Check existence otherwise try V612
			if (string.IsNullOrEmpty(topConfig))
			{
				registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V612\Environment";
				topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			}
			// Check existence otherwise try V611
			if (string.IsNullOrEmpty(topConfig))
			{
				registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V611\Environment";
				topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			}
			// Check existence otherwise try V610
			if (string.IsNullOrEmpty(topConfig))
			{
				registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V610\Environment";
				topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			}
			// Check existence otherwise try V69 (for compatibility purpose)
			if (string.IsNullOrEmpty(topConfig))
			{
				registryPath = @"HKEY_CURRENT_USER\Software\Aldaria Software\ZalsaNia by Aldaria SoftWare\V69\Environment";
				topConfig = (string)Registry.GetValue(registryPath, "TOPCONFIG", "");
			}
			// Keep if existing
			if (!string.IsNullOrEmpty(topConfig))
				folderBrowserDialog.SelectedPath = topConfig;
			// Cancelling leaves the importers untouched. The folder picked in the dialog, not the
			// registry value, is what gets imported.
			if (folderBrowserDialog.ShowDialog() != Kernel.SX.UI.DialogResult.OK)
				return;
			string topconfig = folderBrowserDialog.SelectedPath;

			// Upd
			using (IPdmSequence transaction = PdmClientStore.CurrentPdmClient.MakePdmSequence("ImportLibraryCommand.Invoke"))
			{
				// Each capable importer receives the same folder, in the order the store lists
				// them.
				foreach (IDocumentImporter importer in DocumentImporterStore.Importers)
				{
					if (importer.CanImportLibrary())
						importer.ImportLibrary(topconfig);
				}
				// Terminate runs only when every importer returns normally; an exception skips it,
				// and the using block still disposes the sequence.
				transaction.Terminate();
			}
		}
		#endregion

	}
}
