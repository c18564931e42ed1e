namespace ZalsaNia.Deployment.TX.Updates
{
	partial class DeploymentControl
	{
		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeploymentControl));
            this.dataGridView = new ZalsaNia.Kernel.WX.Controls.DataGridView();
            this.labelFilesToUpload = new ZalsaNia.Kernel.WX.Controls.Label();
            this.labelProgress = new ZalsaNia.Kernel.WX.Controls.Label();
            this.progressBar = new ZalsaNia.Kernel.WX.Controls.ProgressBar();
            this.buttonRetryOrCancel = new ZalsaNia.Kernel.WX.Controls.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersVisible = false;
            this.dataGridView.Enabled = false;
            this.dataGridView.Location = new System.Drawing.Point(3, 19);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView.Size = new System.Drawing.Size(363, 197);
            this.dataGridView.TabIndex = 0;
            // 
            // labelFilesToUpload
            // 
            resources.ApplyResources(this.labelFilesToUpload, "labelFilesToUpload");
            this.labelFilesToUpload.Location = new System.Drawing.Point(3, 0);
            this.labelFilesToUpload.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelFilesToUpload.Name = "labelFilesToUpload";
            this.labelFilesToUpload.Size = new System.Drawing.Size(96, 16);
            this.labelFilesToUpload.TabIndex = 1;
            // 
            // labelProgress
            // 
            this.labelProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.labelProgress.Location = new System.Drawing.Point(3, 219);
            this.labelProgress.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(58, 16);
            this.labelProgress.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(3, 238);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(282, 15);
            this.progressBar.TabIndex = 3;
            // 
            // buttonRetryOrCancel
            // 
            this.buttonRetryOrCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRetryOrCancel.Enabled = false;
            this.buttonRetryOrCancel.Location = new System.Drawing.Point(291, 233);
            this.buttonRetryOrCancel.Name = "buttonRetryOrCancel";
            this.buttonRetryOrCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonRetryOrCancel.TabIndex = 4;
            resources.ApplyResources(this.buttonRetryOrCancel, "buttonRetryOrCancel");
            this.buttonRetryOrCancel.Click += new System.EventHandler(this.buttonRetryOrCancel_Click);
            // 
            // DeploymentControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRetryOrCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.labelFilesToUpload);
            this.Controls.Add(this.dataGridView);
            this.Name = "DeploymentControl";
            this.Size = new System.Drawing.Size(369, 259);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private ZalsaNia.Kernel.WX.Controls.DataGridView dataGridView;
		private ZalsaNia.Kernel.WX.Controls.Label labelFilesToUpload;
		private ZalsaNia.Kernel.WX.Controls.Label labelProgress;
		private ZalsaNia.Kernel.WX.Controls.ProgressBar progressBar;
		private ZalsaNia.Kernel.WX.Controls.Button buttonRetryOrCancel;
	}
}
