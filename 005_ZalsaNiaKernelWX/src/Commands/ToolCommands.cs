/*
 * Tool menu commands: a pair that toggle Application.ShowsPreview, a command that shell-executes a
 * configured file, one that toggles window locking in the docking manager, and one that imports an
 * open package through the registered document importers. Each command reports its visibility,
 * checked and enabled state through overridden properties that the menu framework reads, and does
 * its work in Invoke. The import command wraps its work in a PDM sequence, saves the first
 * imported document and reports any files that failed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Docking;
using Bitmap = System.Drawing.Bitmap;
using String = System.String;
using Tools = ZalsaNia.Kernel.WX.Dialogs.Tools;

namespace ZalsaNia.Kernel.WX.Commands
{
    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class PreviewOffCommand : MenuCommand
    {
        #region Constructor

        public PreviewOffCommand()
        {
        }

        #endregion Constructor

        #region Command implementation

        /// <summary>
        /// Stackable is fixed by overriding the getter, so assigning InvokingMode has no effect on
        /// this command.
        /// </summary>
        public override CommandInvokingMode InvokingMode
        {
            get { return CommandInvokingMode.Stackable; }
        }

        /// <summary>
        /// Shown only while preview is off; PreviewOnCommand is shown in the opposite state, so
        /// exactly one of the pair is visible at a time.
        /// </summary>
        protected internal override bool IsShown
        {
            get
            {
                return !Application.ShowsPreview;
            }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        public override Bitmap GetBitmap(Size inDesiredSize)
        {
            return Tools.GetPreviewOffBitmap(inDesiredSize);
        }

        protected override void Invoke()
        {
            // Both preview commands toggle rather than set a fixed value. Because only the command
            // matching the current state is shown, the toggle always moves away from that state.
            Application.ShowsPreview = !Application.ShowsPreview;
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    public sealed class PreviewOnCommand : MenuCommand
    {
        #region Constructor

        public PreviewOnCommand()
        {
        }

        #endregion Constructor

        #region Command implementation

        public override CommandInvokingMode InvokingMode
        {
            get { return CommandInvokingMode.Stackable; }
        }

        protected internal override bool IsShown
        {
            get
            {
                return Application.ShowsPreview;
            }
        }

        /// <summary>
        /// Checked whenever it is shown, because both properties read the same flag.
        /// </summary>
        protected internal override bool IsChecked
        {
            get
            {
                return Application.ShowsPreview;
            }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        public override Bitmap GetBitmap(Size inDesiredSize)
        {
            return Tools.GetPreviewOnBitmap(inDesiredSize);
        }

        protected override void Invoke()
        {
            Application.ShowsPreview = !Application.ShowsPreview;
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class ShellExecuteCommand : MenuCommand
    {
        #region Fields

        /// <summary>
        /// Path of the file to launch; a null or missing path disables the command and gives it no
        /// bitmap.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Explicit display name; null means the name is derived from filePath.
        /// </summary>
        private string name;
        /// <summary>
        /// When true, the command requires automation and passes the automation pipe name to the
        /// launched file.
        /// </summary>
        private bool automation;

        #endregion Fields

        #region Constructor

        public ShellExecuteCommand()
        {
        }

        #endregion

        #region Properties

        public string FilePath
        {
            get
            {
                return filePath;
            }

            set
            {
                this.filePath = value;
            }
        }

        public override string Name
        {
            get
            {
                // An explicitly set name wins. Otherwise "C:\Tools\Report.exe" yields "Report",
                // and a null filePath yields null.
                if (name != null)
                {
                    return name;
                }

                return Path.GetFileNameWithoutExtension(filePath);
            }

            set
            {
                name = value;
            }
        }

        public bool Automation
        {
            get
            {
                return automation;
            }

            set
            {
                automation = value;
            }
        }

        #endregion Properties

        #region Command implementation

        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }

                // Automation files are disabled while automation is unavailable, even if the file
                // exists.
                if (automation && !SX.Automating.IsAvailable)
                {
                    return false;
                }

                // File.Exists returns false for a null or empty path, so an unconfigured command
                // stays disabled.
                return File.Exists(filePath);
            }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override void Invoke()
        {
            // Checked again because the file may have disappeared since the menu state was
            // computed.
            if (!File.Exists(filePath))
            {
                return;
            }

            string commandLine = String.Empty;
            // Without a pipe name the file is launched with an empty command line, even in
            // automation mode.
            if (automation && SX.Automating.PipeName != null)
            {
                commandLine = "-pipeName " + SX.Automating.PipeName;
            }

            Process.StartWithShellExecute(filePath, commandLine);
        }

        public override Bitmap GetBitmap(Size inDesiredSize)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            // A width of 16 requests the small icon; any other size uses the large one and is
            // rescaled below.
            using (System.Drawing.Icon icon = SX.Drawing.Icon.GetIconFromFile(filePath, inDesiredSize.Width == 16))
            {
                if (icon == null)
                {
                    return null;
                }

                using (Bitmap bitmap = icon.ToBitmap())
                {
                    // A new bitmap at the requested size is returned because the icon and the
                    // intermediate bitmap are disposed when the using blocks end.
                    return new Bitmap(bitmap, inDesiredSize);
                }
            }
        }

        /// <summary>
        /// The path and automation flag are copied onto the clone returned by the base class.
        /// </summary>
        public override object Clone()
        {
            ShellExecuteCommand result = base.Clone() as ShellExecuteCommand;
            result.filePath = filePath;
            result.automation = automation;
            return result;
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class LockDockedWindowsCommand : MenuCommand
    {
        #region Constructor

        public LockDockedWindowsCommand()
        {
        }

        #endregion Constructor

        #region Command implementation

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected internal override bool IsChecked
        {
            get
            {
                // Without a main window or docking manager the item is unchecked and hidden, and
                // Invoke does nothing.
                ApplicationWindow window = Application.Window;
                if (window == null)
                {
                    return false;
                }

                DockingManager dockingManager = window.DockingManager;
                if (dockingManager == null)
                {
                    return false;
                }

                return dockingManager.LocksWindows;
            }
        }

        protected internal override bool IsShown
        {
            get
            {
                ApplicationWindow window = Application.Window;
                if (window == null)
                {
                    return false;
                }

                DockingManager dockingManager = window.DockingManager;
                if (dockingManager == null)
                {
                    return false;
                }

                // Hidden when the docking manager forces locking, because the user cannot change
                // it then.
                return !dockingManager.ForceLockDockedWindows;
            }
        }

        protected override void Invoke()
        {
            ApplicationWindow window = Application.Window;
            if (window == null)
            {
                return;
            }

            DockingManager dockingManager = window.DockingManager;
            if (dockingManager == null)
            {
                return;
            }

            // Same guard as IsShown, in case Invoke is reached while locking is forced.
            if (dockingManager.ForceLockDockedWindows)
            {
                return;
            }

            dockingManager.LocksWindows = !dockingManager.LocksWindows;
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    public sealed class ImportOpenPackageCommand : MenuCommand
    {
        #region Constructor

        public ImportOpenPackageCommand()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Accepts an undo sequence, although the command does not modify the current document.
        /// </summary>
        protected internal override CommandUndoType UndoType
        {
            get { return CommandUndoType.AcceptUndoSequence; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        /// <summary>
        /// The command depends on the document importers license module.
        /// </summary>
        protected override SX.Protection.LicenseModule RequiredLicenseModule
        {
            get { return SX.Protection.LicenseModule.DocumentImporters; }
        }

        #endregion

        #region CommandAbstract Methods

        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Looks up the open package importer by its file type name. The loop does not break, so if
        /// several importers match, the last one is used.
        /// </summary>
        protected override void Invoke()
        {
            TX.Documents.IDocumentImporter importer = null;

            // Search for importer of OpenPackage
            foreach (TX.Documents.IDocumentImporter currentImporter in TX.Documents.DocumentImporterStore.Importers)
            {
                if (currentImporter.FileTypeName == "ZalsaNia'OpenPackage")
                {
                    importer = currentImporter;
                }
            }

            if (importer == null)
            {
                return;
            }

            // Impossible to import
            if (!importer.IsValid())
            {
                return;
            }

            // Filter of import extension
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.CheckFileExists = true;
            fileDialog.ShowReadOnly = true;

            // Builds the filter as "name (patterns)|patterns". With extensions ".a" and ".b" it
            // gives "ZalsaNia'OpenPackage (*.a;*.b)|*.a;*.b". Extensions are appended straight
            // after "*", so they are expected to include the dot.
            StringBuilder filter = new StringBuilder(100);
            filter.Append(importer.FileTypeName);

            filter.Append(" (");
            for (int index = 0; index < importer.FileExtensions.Length; index++)
            {
                if (index != 0)
                {
                    filter.Append(";");
                }

                filter.Append("*");
                filter.Append(importer.FileExtensions[index]);
            }

            filter.Append(")|");
            for (int index = 0; index < importer.FileExtensions.Length; index++)
            {
                if (index != 0)
                {
                    filter.Append(";");
                }

                filter.Append("*");
                filter.Append(importer.FileExtensions[index]);
            }

            fileDialog.Filter = filter.ToString();

            // Any result other than OK is reported to the command framework as a cancel.
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                base.NotifyCancel();
                return;
            }

            StringList documentsNotImported = new StringList();
            TX.Documents.DocumentList importedDocuments = new TX.Documents.DocumentList();
            // The import runs inside a PDM sequence. Terminate is called only after a normal
            // finish; if an exception is thrown, the using block still disposes the sequence.
            using (TX.Pdm.IPdmSequence sequence = TX.Pdm.PdmClientStore.CurrentPdmClient.MakePdmSequence("ImportOpenPackageCommand.Invoke"))
            {
                // Failed file names are collected in documentsNotImported for the report below;
                // the returned list holds the resulting documents.
                TX.Documents.DocumentList documents = importer.Import(fileDialog.FileName,
                    null,
                    false,
                    null,
                    documentsNotImported,
                    importedDocuments);

                if (documents != null && documents.Count > 0)
                {
                    // Only the document item of the first returned document is saved.
                    TX.Pdm.IDocumentItem documentItem = TX.Pdm.PdmClientStore.CurrentPdmClient.SearchDocumentItem(documents[0]);
                    documentItem.Save();
                }

                // Show dialog about OpenPackage that are not imported
                if (documentsNotImported.Count > 0)
                {
                    // Shown modally inside the sequence, so Terminate waits until the user closes
                    // the report.
                    ImportOpenPackageReportDialog reportDialog = new ImportOpenPackageReportDialog(this, documentsNotImported);
                    reportDialog.ShowDialog();
                }

                sequence.Terminate();
            }
        }

        #endregion
    }
}
