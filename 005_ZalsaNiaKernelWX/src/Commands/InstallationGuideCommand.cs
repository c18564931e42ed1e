/*
 * Opens the localized installation guide PDF, or reports through Reporting that the documentation
 * is not available when no path is found. The command runs without a current document, is allowed
 * in analysis-only mode and declares that it does not modify the current document.
 */
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Security;
using System.Security.Principal;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Controls;

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0219
#pragma warning restore 618

namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	public sealed class InstallationGuideCommand : MenuCommand
	{
		#region Constructors
		
		public InstallationGuideCommand()
		{
			this.InvokingMode = ZalsaNia.Kernel.WX.Commands.CommandInvokingMode.Stackable;
		}
		
		#endregion Constructors

		#region Properties
		
		protected override bool NeedsCurrentDocument => false;
		
		protected internal override bool SupportsAnalysisOnlyMode => true;
		
		protected override bool ModifiesCurrentDocument => false;
		
		#endregion Properties

		#region Methods

		protected override void Invoke()
		{
			// A null path means no localized copy of the guide was found; the user gets an
			// information message instead and no PDF is opened.
			string path = ZalsaNia.Kernel.SX.IO.Path.GetLocalizedDocumentationPath("ZalsaNia Installation Guide.pdf");
			
			if (path == null)
			{
				ZalsaNia.Kernel.SX.UI.Reporting.ReportInformation(Resources.Manager.GetString("This documentation is not available."));
				return;
			}
			
			Application.OpenPdfFile(path);
		}
		
		#endregion Methods
		
	} // Command
	
} // Namespace
