/*
 * Shows the full path of a selected PDM container in a read-only text box, next to a browse
 * button. The button opens PdmObjectEditDialog limited to single-folder selection.
 * DefaultContainer must be set before browsing, because the dialog opens on that container's
 * project. A confirmed choice goes through SelectedContainer, and ControlChanged fires after every
 * browse click. The control turns off automatic child scaling and positions its children itself in
 * ScaleControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Dialogs;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// User control that display the path name of a PDM folder.
	/// You can change the path name with the browse button, which opens an object selection dialog.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public class PdmPathEdit : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		/// <summary>
		/// Create a PdmPathEdit instance.
		/// </summary>
		public PdmPathEdit()
		{
			// Call designer generated code.
			InitializeComponent();
		}

		/// <summary>
		/// Raised after every browse click, even when the dialog is cancelled and nothing changed.
		/// </summary>
		[System.ComponentModel.Category("ZalsaNia")]
		public event System.EventHandler ControlChanged;


		/// <summary>
		/// The browse button has been clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event data.</param>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			// If DefaultContainer is not set, the exception escapes here and ControlChanged is not
			// raised.
			ShowObjectEditDialog();

			// Raise the content change event..
			if (ControlChanged != null)
				ControlChanged(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// selectedContainer is the path shown in the text box. defaultContainer is where the
		/// dialog opens when nothing has been selected yet.
		/// </summary>
		private ZalsaNia.Kernel.TX.Pdm.INodeObject selectedContainer;
		private ZalsaNia.Kernel.TX.Pdm.INodeObject defaultContainer;
		private ZalsaNia.Kernel.WX.Controls.Label labelFolder;
		private ZalsaNia.Kernel.WX.Controls.TextBox textBoxProject;
		private ZalsaNia.Kernel.WX.Controls.Button buttonBrowse;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Returning false stops the base class from scaling the children, because ScaleControl
		/// scales them itself.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Selected container full path name.
		/// </summary>
		public ZalsaNia.Kernel.TX.Pdm.INodeObject SelectedContainer
		{
			get
			{
				return selectedContainer;
			}
			set
			{
				// Assigning the same reference does nothing. Assigning null clears the field but
				// leaves the old path in the text box.
				if (selectedContainer == value)
					return;

				selectedContainer = value;
				if (selectedContainer != null)
					textBoxProject.Text = selectedContainer.GetFullObjectPath();
			}
		}

		/// <summary>
		/// Container used to open the object selection dialog.
		/// </summary>
		public ZalsaNia.Kernel.TX.Pdm.INodeObject DefaultContainer
		{
			get
			{
				return defaultContainer;
			}
			set
			{
				defaultContainer = value;
			}
		}

		/// <summary>
		/// The label is shown by default, so the designer layout already leaves room for it.
		/// </summary>
		private bool showsLabel = true;

		public bool ShowsLabel
		{
			get
			{
				return showsLabel;
			}
			set
			{
				// The shift in SetLabelVisibility is relative, so it must run only on a real
				// change or the offsets would pile up.
				if (showsLabel != value)
				{
					showsLabel = value;
					SetLabelVisibility(value);
				}
			}
		}

		private void SetLabelVisibility(bool inShowsLabel)
		{
			int margin = 3;
			// The text box moves by the label width plus 3 px on each side. For example, a 60 px
			// label gives a 66 px shift and resize.
			int sizeLabel = labelFolder.Width + 2 * margin;
			if (inShowsLabel)
			{
				this.textBoxProject.Width -= sizeLabel;
				this.textBoxProject.Left += sizeLabel;
				this.labelFolder.IsShown = true;
			}
			else
			{
				this.textBoxProject.Left -= sizeLabel;
				this.textBoxProject.Width += sizeLabel;
				this.labelFolder.IsShown = false;
			}
		}

		public void ShowObjectEditDialog()
		{
			if (this.defaultContainer == null)
				throw new System.Exception("Default container must be set.");

			// The dialog opens on the default container's project and is limited to single-folder
			// selection, which also hides its preview.
			PdmObjectEditDialog dialog =
				new PdmObjectEditDialog(Application.ActiveCommand, this.defaultContainer.Project, this.defaultContainer, ProjectExplorerOption.SingleFolderSelection);

			dialog.Text = Dialog.Text;
			// A previous choice takes priority, so the dialog reopens where the user last picked.
			if (this.selectedContainer != null)
				dialog.DefaultContainer = this.selectedContainer;

			System.Windows.Forms.DialogResult dialogResult = dialog.ShowDialog();
			// Cancel keeps the current selection. A result that is not an INodeObject casts to
			// null, and the setter then keeps the old text.
			if (dialogResult == System.Windows.Forms.DialogResult.OK)
				this.SelectedContainer = dialog.SelectedObject as INodeObject;
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			this.SetBounds((int)(Left * factor.Width),
				(int)(Top * factor.Height),
				(int)(Width * factor.Width),
				(int)(Height * factor.Height),
				BoundsSpecified.All);
			this.labelFolder.Scale(factor);
			this.textBoxProject.Scale(factor);
			// The button keeps its size and is only moved. It is centred vertically on the text
			// box; for example, a text box at top 4 with height 24 and a button of height 20 gives
			// a button top of (24-20)/2+4=6.
			this.buttonBrowse.Left = (int)(this.buttonBrowse.Left * factor.Width);
			this.buttonBrowse.Top = (this.textBoxProject.Height - this.buttonBrowse.Height) / 2 + this.textBoxProject.Top;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdmPathEdit));
			this.labelFolder = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxProject = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.buttonBrowse = new ZalsaNia.Kernel.WX.Controls.Button();
			this.SuspendLayout();
			// 
			// labelFolder
			// 
			this.labelFolder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			resources.ApplyResources(this.labelFolder, "labelFolder");
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.TabIndex = 1;
			// 
			// textBoxProject
			// 
			this.textBoxProject.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(this.textBoxProject, "textBoxProject");
			this.textBoxProject.Name = "textBoxProject";
			this.textBoxProject.ReadOnly = true;
			this.textBoxProject.TabIndex = 2;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.TabIndex = 0;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// PdmPathEdit
			// 
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.textBoxProject);
			resources.ApplyResources(this, "$this");
			this.Name = "PdmPathEdit";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
