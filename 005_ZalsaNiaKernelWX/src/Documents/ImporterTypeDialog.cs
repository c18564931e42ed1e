using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// Standard options dialog class.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	public class ImporterTypeDialog: DialogBox
	{
		/// <summary>
		/// SelectedText
		/// </summary>
		public int SelectedTranslator
		{
		 get;
		 set;
		}

		public SX.Collections.StringList TranslatorList
		{
			get;
			set;
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ImporterTypeDialog"/> class.
		/// </summary>
		/// <param name="inCommand">The dialog owner command.</param>
		public ImporterTypeDialog(Command inCommand) : base(inCommand)
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Messages

		/// <summary>
		/// Raises the Load event.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// TranslatorList must be set before the dialog is shown; items keep its order, so
			// combo indexes match list indexes.
			for (int i = 0; i < TranslatorList.Count; i++)
			{
			   comboBox.Items.Add(TranslatorList[i]);
			}
			// SelectedTranslator must be a valid index into TranslatorList, or -1 for no
			// selection; any other value throws.
			comboBox.SelectedIndex = SelectedTranslator;
		}

		/// <summary>
		/// Called when OK has been pressed.
		/// </summary>
		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);
			// Only OK updates SelectedTranslator; on Cancel it keeps the value set before showing.
			SelectedTranslator = comboBox.SelectedIndex;
		}

		/// <summary>
		/// Called when Cancel has been pressed.
		/// </summary>
		protected override void OnCanceled(EventArgs e)
		{
			base.OnCanceled(e);
		}

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalsaNia.Kernel.WX.Documents.ImporterTypeDialog));
			this.groupBox = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.comboBox = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.groupBox.Controls.Add(this.comboBox);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			// 
			// comboBox
			// 
			this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBox, "comboBox");
			this.comboBox.Name = "comboBox";
			this.comboBox.TabIndex = 0;
			// 
			// ImporterTypeDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "ImporterTypeDialog";
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components = null;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBox;
		private ZalsaNia.Kernel.WX.Controls.ComboBox comboBox;

		#endregion Messages
	}
}
