/*
 * Opens the automation help file in compiled HTML format through the shell, using the same
 * two-step path lookup as the automation guide command. It needs no open document and also runs in
 * analysis-only mode.
 */
using System.Diagnostics;
using System.IO;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Dialogs;


namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class AutomationHelpCommand : MenuCommand
	{
		#region Startup

		public AutomationHelpCommand()
		{
			InvokingMode=CommandInvokingMode.Stackable;
		}
		#endregion
		#region Public API

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}
		protected internal override bool SupportsAnalysisOnlyMode
		{
			get { return true; }
		}

		#endregion

		protected override void Invoke()
		{
			string path = DocumentationChoiceDialog.GetDocumentationPath(this, " Automation.chm");
			if (path == null)
			{
				path = SX.IO.Path.GetLocalizedDocumentationPath("ZalsaNia'Design Automation.chm");
				if (path == null)
				{
					SX.UI.Reporting.ReportInformation(Resources.Manager.GetString("This documentation is not available."));
					return;
				}
			}
			// Shell execution hands the file to whatever program the system associates with its
			// type.
			SX.Diagnostics.Process.StartWithShellExecute(path);
		}
	}
}
