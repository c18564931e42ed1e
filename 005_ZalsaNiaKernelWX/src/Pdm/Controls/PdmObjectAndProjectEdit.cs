/*
 * Combines a project picker and an object editor in one control and keeps both on the same
 * project. Setting SelectedProject pushes the value to both children and hooks the picker's change
 * event. After that, a project chosen in the picker flows back through the same setter to the
 * object editor. The tree view, the selected objects and the explorer options are read from or
 * written to the object editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Tree;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
    public class PdmObjectAndProjectEdit : ZalsaNia.Kernel.WX.Controls.UserControl
    {
        #region 6 - Custom controls

        private PdmProjectEdit pdmProjectEdit;

        private PdmObjectEdit pdmObjectEdit;

        #endregion

        /// <summary>Crée une nouvelle instance de la classe <see cref="PdmObjectAndProjectEdit"/>.</summary>
        public PdmObjectAndProjectEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>Obtient ou affecte la couleur de fond du contrôle.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            // Hidden from the property grid and not serialized by the designer; reads and writes
            // go straight to the base control, as for ForeColor below.
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>Obtient ou affecte la couleur d'affichage du texte du contrôle.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

        /// <summary>Obtient le contrôle de l'arbre de navigation dans un projet.</summary>
        public ZalsaNia.Kernel.WX.Pdm.Tree.TreeView TreeView
        {
            get
            {
                return this.pdmObjectEdit.TreeView;
            }
        }

        /// <summary>Obtient ou affecte le projet sélectionné.</summary>
        public IProject SelectedProject
        {
            // The picker alone is read, since the setter always gives both children the same
            // value.
            get => this.pdmProjectEdit.SelectedProject;
            set
            {
                this.pdmProjectEdit.SelectedProject = value;
                this.pdmObjectEdit.SelectedProject = value;
                // Removing before adding keeps exactly one subscription however often the setter
                // runs. The handler is first attached here, so picker changes are not forwarded
                // until SelectedProject has been set once.
                this.pdmProjectEdit.SelectedProjectChanged -= this.pdmProjectEdit_SelectedProjectChanged;
                this.pdmProjectEdit.SelectedProjectChanged += this.pdmProjectEdit_SelectedProjectChanged;
            }
        }

        /// <summary>Obtient l'objet sélectionné.</summary>
        public IPdmObject SelectedObject
        {
            get
            {
                return this.pdmObjectEdit.SelectedObject;
            }
        }

        /// <summary>Obtient la liste des objets sélectionnés.</summary>
        public List<IPdmObject> SelectedObjects
        {
            get
            {
                return this.pdmObjectEdit.SelectedObjects;
            }
        }

        /// <summary>Obtient ou affecte les rubriques de l'explorateur de projet à afficher.</summary>
        public ProjectExplorerOption ProjectExplorerOption
        {
            get => this.pdmObjectEdit.ProjectExplorerOption;
            set => this.pdmObjectEdit.ProjectExplorerOption = value;
        }

        /// <summary>
        /// Routes the picker's new project through the setter, so the object editor is updated too.
        /// </summary>
        private void pdmProjectEdit_SelectedProjectChanged(object sender, EventArgs e)
        {
            this.SelectedProject = this.pdmProjectEdit.SelectedProject;
        }

        /// <summary>
        /// Both children start with no project, and the object editor shows no explorer sections
        /// until ProjectExplorerOption is set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PdmObjectAndProjectEdit));
            this.pdmObjectEdit = new PdmObjectEdit();
            this.pdmProjectEdit = new PdmProjectEdit();
            base.SuspendLayout();
            resources.ApplyResources(this.pdmObjectEdit, "pdmObjectEdit");
            this.pdmObjectEdit.Name = "pdmObjectEdit";
            this.pdmObjectEdit.ProjectExplorerOption = ProjectExplorerOption.None;
            this.pdmObjectEdit.SelectedProject = null;
            this.pdmProjectEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            resources.ApplyResources(this.pdmProjectEdit, "pdmProjectEdit");
            this.pdmProjectEdit.Name = "pdmProjectEdit";
            this.pdmProjectEdit.SelectedProject = null;
            this.pdmProjectEdit.TabIndex = 0;
            base.Controls.Add(this.pdmObjectEdit);
            base.Controls.Add(this.pdmProjectEdit);
            this.Name = "PdmObjectAndProjectEdit";
            resources.ApplyResources(this, "$this");
            base.ResumeLayout(false);
        }
    }
}
