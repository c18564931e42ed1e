/*
 * Opens the Library Designer's Guide PDF and requires the ZalsaNiaLibraryManager license module.
 * The path comes first from DocumentationChoiceDialog, then from the localized documentation path
 * of a fixed file name, and when both give null the user is told the documentation is not
 * available.
 */
using System.ComponentModel;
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
	internal sealed class LibraryDesignerGuideCommand : MenuCommand
	{
		#region Constructors
		
		public LibraryDesignerGuideCommand()
		{
			this.InvokingMode = ZalsaNia.Kernel.WX.Commands.CommandInvokingMode.Stackable;
		}
		
		#endregion Constructors

		#region Properties
		
		protected override bool NeedsCurrentDocument => false;
		
		protected override bool ModifiesCurrentDocument => false;
		
		protected override ZalsaNia.Kernel.SX.Protection.LicenseModule RequiredLicenseModule => ZalsaNia.Kernel.SX.Protection.LicenseModule.ZalsaNiaLibraryManager;
		
		#endregion Properties

		#region Methods

		protected override void Invoke()
		{
			// DocumentationChoiceDialog receives only the file-name suffix; a null result falls
			// back to the fixed localized file name below.
			string path = ZalsaNia.Kernel.WX.Commands.DocumentationChoiceDialog.GetDocumentationPath(this, " Library Designer's Guide.pdf");
			
			if (path == null)
			{
				path = ZalsaNia.Kernel.SX.IO.Path.GetLocalizedDocumentationPath("ZalsaNia'Design Library Designer's Guide.pdf");
				// Only when both lookups fail is the information message shown, and no PDF is
				// opened.
				if (path == null)
				{
					ZalsaNia.Kernel.SX.UI.Reporting.ReportInformation(Resources.Manager.GetString("This documentation is not available."));
					return;
				}
			}
			
			Application.OpenPdfFile(path);
		}
		
		#endregion Methods
		
	} // Command
	
} // Namespace
