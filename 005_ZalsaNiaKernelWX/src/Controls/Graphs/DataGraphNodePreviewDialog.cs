/*
 * Shows a copy of a given bitmap in a dialog whose picture box fills the client area and scales
 * the image to fit.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    [ToolboxItem(false)]
    public class DataGraphNodePreviewDialog : DialogBox
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox;

        public DataGraphNodePreviewDialog(Command inCommand, Bitmap inBitmap)
            : base(inCommand)
        {
            // Must run first, because it creates pictureBox, which the next lines use.
            InitializeComponent();

            // The dialog shows its own copy of inBitmap, so the caller may dispose the original.
            pictureBox.Image = new System.Drawing.Bitmap(inBitmap);
            // Zoom keeps the image's aspect ratio within the box.
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGraphNodePreviewDialog));
            this.pictureBox = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = DockStyle.Fill;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.pictureBox.UsesTransparency = false;
            // 
            // DataGraphNodePreviewDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox);
            this.IsCancelButtonVisible = false;
            this.Name = "DataGraphNodePreviewDialog";
            ((System.ComponentModel.ISupportInitialize)this.pictureBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
