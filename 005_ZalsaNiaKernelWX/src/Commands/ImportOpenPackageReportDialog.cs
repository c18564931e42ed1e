using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using System.Reflection;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Security;
using System.Security.Principal;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Dialog box of ImportPackageReport.
	/// </summary>
	[ToolboxItem(false)]
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class ImportOpenPackageReportDialog : ZalsaNia.Kernel.WX.Dialogs.DialogBox
	{
		#region Fields
		
		ZalsaNia.Kernel.WX.Controls.RichTextBox richTextResults;
		
		#endregion Fields

		#region Constructors
		
		/// <summary>
		/// Creates a new instance of ImportOpenPackageReportDialog class.
		/// </summary>
		public ImportOpenPackageReportDialog(Command inCommand, StringList inTexts)
			: base(inCommand)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Each text gets its own line; an empty list leaves the box blank.
			for (int i = 0; i < inTexts.Count; i++)
			{
				string near = inTexts[i] + "\n";
				this.richTextResults.AppendText(near);
			}
		}
		#endregion Constructors

		#region Methods

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalsaNia.Kernel.WX.Commands.ImportOpenPackageReportDialog));
			this.richTextResults = new ZalsaNia.Kernel.WX.Controls.RichTextBox();
			this.SuspendLayout();
			// 
			// richTextResults
			// 
			this.richTextResults.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right;
			resources.ApplyResources(this.richTextResults, "richTextResults");
			this.richTextResults.Name = "richTextResults";
			this.richTextResults.TabIndex = 0;
			this.Controls.Add(this.richTextResults);
			this.IsCancelButtonVisible = false;
			this.IsPreviousButtonVisible = ZalsaNia.Kernel.WX.Dialogs.DialogPreviousButtonVisibility.Never;
			this.IsSizable = true;
			this.Name = "ImportOpenPackageReportDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		
		#endregion Windows Form Designer generated code
		
		#endregion Methods

	} // ImportOpenPackageReportDialog
	
} // Namespace
