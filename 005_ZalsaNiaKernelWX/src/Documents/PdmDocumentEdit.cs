/*
 * Document edit whose values are MinorRevisionId themselves, so the value-to-id mappings are
 * identity. Setting IsBrowseButtonVisible adds or removes a "..." button beside the combo box and
 * forces FillMode to Custom. OnCreateControl throws if the button is shown with any other fill
 * mode. The button opens either the projects manager (BrowsesProject) or an object dialog over
 * ProjectToBrowse. The last valid minor revision of the pick is then added to Documents and
 * selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Dialogs;

namespace ZalsaNia.Kernel.WX.Documents
{
    /// <summary>
    /// Control for searching documents.
    /// </summary>
    [ToolboxItem(true)]
    public class PdmDocumentEdit : DocumentEditBase<MinorRevisionId>
    {
        private bool isBrowseButtonVisible;
        private bool browsesProject;
        /// <summary>
        /// Created the first time the button is shown, and disposed when it is hidden.
        /// </summary>
        private WX.Controls.Button browseButton;
        private IProject projectToBrowse;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdmDocumentEdit()
        {
        }

        /// <summary>
        /// Gets or sets the background color of the control. This property is not available with Pdm document control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set	{ base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control. This property is not available with Pdm document control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Gets or sets whether the browse button is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the browse button is shown.")]
        [DefaultValue(false)]
        public bool IsBrowseButtonVisible
        {
            get
            {
                return this.isBrowseButtonVisible;
            }
            set
            {
                // Setting the same value again does nothing. Either change sets FillMode to
                // Custom, so hiding the button also leaves the mode at Custom.
                if (this.isBrowseButtonVisible == value)
                    return;

                this.isBrowseButtonVisible = value;
                UpdateControls();
                this.FillMode = DocumentEditFillMode.Custom;
            }
        }

        /// <summary>
        /// Gets or sets whether the browse button browses for a project or a document.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the browse button browses for a project or a document.")]
        [DefaultValue(false)]
        public bool BrowsesProject
        {
            get { return this.browsesProject; }
            set { this.browsesProject = value; }
        }

        /// <summary>
        /// Tells or sets the project to browse.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IProject ProjectToBrowse
        {
            get { return this.projectToBrowse; }
            set { this.projectToBrowse = value; }
        }

        /// <summary>
        /// Ensures consistency for the <see cref="PdmDocumentEdit"/> when created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            UpdateControls();

            // Catches a FillMode set back to a non-Custom mode after IsBrowseButtonVisible was
            // turned on. The order of property assignments therefore matters.
            if (this.IsBrowseButtonVisible && this.FillMode != DocumentEditFillMode.Custom)
                throw new Exception("FillMode must be set to Custom if IsBrowseButtonVisible is set to true.");
        }

        /// <summary>
        /// Clears the control.
        /// </summary>
        public override void Clear()
        {
            Value = null;
        }

        /// <summary>
        /// Tests if document value equals null.
        /// </summary>
        protected override bool IsNullOrEmpty(MinorRevisionId inValue)
        {
            return inValue == null || inValue.IsEmpty;
        }

        /// <summary>
        /// Tells the document value according the specified minor revision id.
        /// </summary>
        protected override MinorRevisionId GetDocumentValue(MinorRevisionId inMinorRevisionId)
        {
            return inMinorRevisionId;
        }

        /// <summary>
        /// Tells the minor revision id corresponding to the specified document value.
        /// </summary>
        protected override MinorRevisionId GetMinorRevisionId(MinorRevisionId inDocumentValue)
        {
            return inDocumentValue;
        }

        private void UpdateControls()
        {
            // Layout is suspended while controls and bounds change, then resumed once at the end.
            this.SuspendLayout();

            if (IsBrowseButtonVisible)
            {
                if (this.browseButton == null)
                {
                    this.browseButton = new WX.Controls.Button();
                    this.browseButton.Text = "...";
                    this.browseButton.Click += new EventHandler(this.browseButton_Click);
                }
                this.Controls.Add(this.browseButton);

                // The button is a square slightly wider than the control's height at the right
                // edge. With Width 200 and Height 24, the combo spans 0 to 172 and the button sits
                // at 172 with width 28, filling the width exactly.
                this.comboBox.SetBounds(0, 0, this.Width - this.Height - 4, this.Height);
                this.browseButton.SetBounds(this.Width - this.Height - 4, 0, this.Height + 4, this.Height);

                this.comboBox.Dock = DockStyle.None;
                this.comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            }
            else
            {
                // The hidden button is disposed and dropped, so showing it again creates a fresh
                // one.
                if (this.browseButton != null)
                {
                    this.Controls.Remove(this.browseButton);
                    this.browseButton.Dispose();
                    this.browseButton = null;
                }

                this.comboBox.Anchor = AnchorStyles.None;
                // Without the button, the combo box fills the whole control.
                this.comboBox.Dock = DockStyle.Fill;
            }

            this.ResumeLayout();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            if (BrowsesProject)
            {
                // Yes opens the manager on projects, No on libraries.
                bool asksForProject = (Asking.Ask(Resources.Manager.GetString("Do you want to select a project? Click No to select a library.")) == SX.UI.DialogResult.Yes);
                IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
                var projects = pdmClient.ShowProjectsManager(asksForProject ? ProjectManagerOption.Project : ProjectManagerOption.Library);
                if (projects == null || projects.Count == 0)
                    return;

                // Only the first selected project is used.
                IProject project = projects[0];
                MinorRevisionId minorRevisionId = project.GetLastValidMinorRevision().MinorRevisionId;
                // Added through Documents, which creates the control item before it is selected.
                // This path bypasses InsertSorted, so there is no name ordering or
                // per-major-revision filtering.
                this.Documents.Add(minorRevisionId);
                this.Value = minorRevisionId;
                return;
            }
            
            // Document browsing needs a project to browse.
            if (this.projectToBrowse == null)
                throw new Exception("ProjectToBrowse must be assigned when BrowsesProject is set to false.");

            PdmObjectEditDialog dlg = new PdmObjectEditDialog(Application.ActiveCommand, this.projectToBrowse, null, ProjectExplorerOption.EditMode);
            dlg.ShowDialog(System.Windows.Forms.FormStartPosition.CenterParent);

            // A cancelled dialog, or a pick that is not a document item, leaves the value
            // unchanged.
            IDocumentItem selectedDocument = dlg.SelectedObject as IDocumentItem;
            if (selectedDocument == null)
                return;

            MinorRevisionId revisionId = selectedDocument.GetLastValidMinorRevision().MinorRevisionId;
            
            this.Documents.Add(revisionId);
            this.Value = revisionId;
        }
    }
}
