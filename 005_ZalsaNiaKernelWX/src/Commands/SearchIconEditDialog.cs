/*
 * Lets the user choose an icon in one of three ways: keep the default, load an image file from
 * disk, or reuse the bitmap of a registered menu command. The radio buttons enable only the input
 * that belongs to the chosen option. On acceptance the choice becomes either PNG bytes in
 * IconFromFile or a command type name in IconType. The default option sets neither.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Commands
{
	internal sealed class SearchIconEditDialog : DialogBox
	{
		public SearchIconEditDialog(Command inCommand) : base(inCommand)
		{
			InitializeComponent();
			// At design time the run-time setup below is skipped.
			if (IsDesigned)
				return;
			pathEdit.Filter = SX.Drawing.Bitmap.GetImportFileFilter();
			iconsBar.BitmapSize = SX.Drawing.Bitmap.GetBitmapSize(WX.ToolStrips.ToolStrip.DefaultImageSize);
			FillCommandIcons();
			iconsBar.SelectedIndex = 0;
			radioButtonDefault.CheckedChanged += RadioButton_CheckedChanged;
			radioButtonFromComputer.CheckedChanged += RadioButton_CheckedChanged;
			radioButtonFromCmdIcons.CheckedChanged += RadioButton_CheckedChanged;
			// Checking the default option after the handlers are attached disables both the path
			// editor and the icon bar at start.
			radioButtonDefault.Checked = true;
		}

        #region Public API

		public byte[] IconFromFile
		{
			get { return iconFromFile; }
		}

		public string IconType
		{
			get { return iconType; }
		}

		#endregion

		#region Private Methods

		private void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			pathEdit.Enabled = radioButtonFromComputer.Checked;
			iconsBar.Enabled = radioButtonFromCmdIcons.Checked;
		}

		#endregion

		#region InitializeData

		// Fill command from MenuCommandStore
		private void FillCommandIcons()
		{
			foreach (MenuCommand c in MenuCommandStore.Commands)
			{
				// A command is listed only if it has an invocation scope other than None, is not
				// in the Debug development state, has a category and a name, and yields a bitmap
				// at the toolbar's default size.
				if (null != c.InvokationScope && MenuCommandInvokationScopeType.None != c.InvokationScope.Type
					 && c.DevelopmentState != CommandDevelopmentState.Debug
					 && !string.IsNullOrEmpty(c.Category) && !string.IsNullOrEmpty(c.Name))
				{
					System.Drawing.Bitmap b = c.GetBitmap(ToolStrips.ToolStrip.DefaultImageSize);
					if (null != b)
					{
						Controls.IconsBarItem i = new Controls.IconsBarItem(b, c.Name);
						// The tag keeps the command's full type name, which OnAccepted returns as
						// IconType.
						i.Tag = c.GetType().FullName;
						iconsBar.Items.Add(i);
					}
				}
			}
		}

		#endregion

		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);
            if (radioButtonFromComputer.Checked)
            {
				string path = pathEdit.Value;
				// An empty path, or a file that no longer exists, leaves IconFromFile unset.
				if (string.IsNullOrEmpty(path))
					return;
				if (!System.IO.File.Exists(path))
					return;

				System.Drawing.Bitmap bmp = null;
				// Extensions are compared upper-cased, so logo.Ico gives .ICO and is read as an
				// icon at the default size. Other files are read only if recognised as bitmaps,
				// and are rescaled to that size.
				if (System.IO.Path.GetExtension(path).ToUpper() == ".ICO")
				{
					using (System.Drawing.Icon icon = new System.Drawing.Icon(path, WX.ToolStrips.ToolStrip.DefaultImageSize))
						bmp = icon.ToBitmap();
				}
				else
				{
					if (SX.Drawing.Bitmap.CanReadBitmapFile(path))
					using (System.Drawing.Bitmap bmpTmp = new System.Drawing.Bitmap(path))
						bmp = new System.Drawing.Bitmap(bmpTmp, WX.ToolStrips.ToolStrip.DefaultImageSize);
				}

				// Conversion en byte
				if (bmp != null)
                {
					using (MemoryStream ms = new MemoryStream())
                    {
						bmp.Save(ms, ImageFormat.Png);
						byte[] bmpTmp = ms.ToArray();
						iconFromFile = bmpTmp;
					}
					// The PNG bytes were already copied into an array, so the bitmap can be
					// disposed here.
					bmp.Dispose();
				}
			}
            else if (radioButtonFromCmdIcons.Checked)
            {
				var item = iconsBar.SelectedItem;
				if (item == null)
					return;
				string type = item.Tag as string;
				iconType = type;
			}
		}

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchIconEditDialog));
			labelIcon = new ZalsaNia.Kernel.WX.Controls.Label();
			radioButtonDefault = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			radioButtonFromComputer = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			pathEdit = new ZalsaNia.Kernel.WX.Controls.PathEdit();
			radioButtonFromCmdIcons = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			iconsBar = new ZalsaNia.Kernel.WX.Controls.IconsBar();
			this.SuspendLayout();
			// 
			// labelIcon
			// 
			this.labelIcon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelIcon, "labelIcon");
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.TabIndex = 0;
			// 
			// radioButtonDefault
			// 
			resources.ApplyResources(this.radioButtonDefault, "radioButtonDefault");
			this.radioButtonDefault.Name = "radioButtonDefault";
			this.radioButtonDefault.TabIndex = 1;
			this.radioButtonDefault.TabStop = true;
			// 
			// radioButtonFromComputer
			// 
			resources.ApplyResources(this.radioButtonFromComputer, "radioButtonFromComputer");
			this.radioButtonFromComputer.Name = "radioButtonFromComputer";
			this.radioButtonFromComputer.TabIndex = 2;
			this.radioButtonFromComputer.TabStop = true;
			// 
			// pathEdit
			// 
			this.pathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pathEdit.ChecksPathExistence = true;
			resources.ApplyResources(this.pathEdit, "pathEdit");
			this.pathEdit.Name = "pathEdit";
			this.pathEdit.TabIndex = 3;
			// 
			// radioButtonFromCmdIcons
			// 
			resources.ApplyResources(this.radioButtonFromCmdIcons, "radioButtonFromCmdIcons");
			this.radioButtonFromCmdIcons.Name = "radioButtonFromCmdIcons";
			this.radioButtonFromCmdIcons.TabIndex = 4;
			this.radioButtonFromCmdIcons.TabStop = true;
			// 
			// iconsBar
			// 
			this.iconsBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.iconsBar.LayoutStyle = ZalsaNia.Kernel.WX.Controls.IconsBarLayoutStyle.TableFixedWidth;
			resources.ApplyResources(this.iconsBar, "iconsBar");
			this.iconsBar.Name = "iconsBar";
			this.iconsBar.TabIndex = 5;
			// 
			// SearchIconEditDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.iconsBar);
			this.Controls.Add(this.radioButtonFromCmdIcons);
			this.Controls.Add(this.pathEdit);
			this.Controls.Add(this.radioButtonFromComputer);
			this.Controls.Add(this.radioButtonDefault);
			this.Controls.Add(this.labelIcon);
			this.Name = "SearchIconEditDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private byte[] iconFromFile;
		private string iconType;

		#region ---- Form Controls ----

		private System.ComponentModel.IContainer components;
		private ZalsaNia.Kernel.WX.Controls.Label labelIcon;
		private ZalsaNia.Kernel.WX.Controls.RadioButton radioButtonDefault;
		private ZalsaNia.Kernel.WX.Controls.RadioButton radioButtonFromComputer;
		private ZalsaNia.Kernel.WX.Controls.PathEdit pathEdit;
		private ZalsaNia.Kernel.WX.Controls.RadioButton radioButtonFromCmdIcons;
		private ZalsaNia.Kernel.WX.Controls.IconsBar iconsBar;

		#endregion
	}
}
