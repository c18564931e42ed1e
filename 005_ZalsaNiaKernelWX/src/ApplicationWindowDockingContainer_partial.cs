/*
 * Builds the control tree when the constructor runs: a filling inner UserControl hosts the filling
 * document tabbed groups, with layout suspended until both are added.
 */
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Summary description for the ZalsaNia.Kernel.WX.ApplicationWindowDockingContainer class.
	/// </summary>
	internal sealed partial class ApplicationWindowDockingContainer
	{
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.innerContainer = new UserControl();

			this.documentWindowsTabbedGroups = new DocumentWindowsTabbedGroups();
			this.SuspendLayout();

			// 
			// innerContainer
			// 
			this.innerContainer.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.innerContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.innerContainer.Name = "innerContainer";

			this.innerContainer.Controls.Add(this.documentWindowsTabbedGroups);

			// 
			// documentWindowsTabbedGroups
			// 
			this.documentWindowsTabbedGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.documentWindowsTabbedGroups.Location = new System.Drawing.Point(0, 0);
			this.documentWindowsTabbedGroups.Name = "documentWindowsTabbedGroups";
			this.documentWindowsTabbedGroups.Size = new System.Drawing.Size(720, 492);
			this.documentWindowsTabbedGroups.TabIndex = 0;

			// 
			// ApplicationWindowDockingContainer
			// 
			this.Controls.Add(this.innerContainer);
			this.Name = "DockingContainer";
			this.Size = new System.Drawing.Size(720, 492);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Declared as ContainerControl, but InitializeComponent assigns a UserControl instance to
		/// it.
		/// </summary>
		private System.Windows.Forms.ContainerControl innerContainer;
		private DocumentWindowsTabbedGroups documentWindowsTabbedGroups;
	}
}
