/*
 * Menu command that launches a remote assistance executable found through the localized
 * documentation path, preferring the French file and then falling back to the English one.
 */
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.WX.Commands
{
    public sealed class RemoteAssistanceCommand : MenuCommand
    {
        #region Constructor

        public RemoteAssistanceCommand()
        {
        }

        #endregion

        #region Command implementation

        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }

                // The command is enabled only if at least one of the two executables can be
                // located; base conditions are checked first.
                return Path.GetLocalizedDocumentationPath("TeamViewerQS-TS-Fr.exe") != null
                    || Path.GetLocalizedDocumentationPath("TeamViewerQS-TS-EN.exe") != null;
            }
        }

        /// <summary>
        /// Visibility follows CanInvoke, so the item is hidden rather than greyed out when neither
        /// file is present.
        /// </summary>
        protected internal override bool IsShown
        {
            get { return CanInvoke; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override void Invoke()
        {
            // The lookup is repeated here rather than cached, so a file removed after the menu was
            // refreshed leads to a silent return.
            string path = Path.GetLocalizedDocumentationPath("TeamViewerQS-TS-Fr.exe");
            if (path == null)
            {
                path = Path.GetLocalizedDocumentationPath("TeamViewerQS-TS-EN.exe");

                if (path == null)
                {
                    return;
                }
            }

            Process.StartWithShellExecute(path);
        }

        #endregion Command implementation
    }
}
