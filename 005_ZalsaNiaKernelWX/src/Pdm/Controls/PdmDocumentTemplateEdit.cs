/*
 * Hosts a read-only text box and a browse button inside a DataGridView cell for choosing a PDM
 * document template. Pressing the button, or the grid showing an editing control, opens the
 * current PDM client's template explorer. The chosen template is written to Value, which refreshes
 * the text box, and then the edit is ended. Opening on cell entry goes through Application.Idle so
 * that it happens after the control is shown. TemplateType must be set before any browse, and
 * InitializeFromTemplate copies the settings from another instance of this control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Controls;
using Resources = ZalsaNia.Kernel.WX.Resources;
using TextBox = ZalsaNia.Kernel.WX.Controls.TextBox;
using Button = ZalsaNia.Kernel.WX.Controls.Button;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// DataGridView editing control used to pick a PDM document template.<br />
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public class PdmDocumentTemplateEdit : DataGridViewPresettableEditingControl<DataGridViewEditingColumn, DataGridViewEditingTextBoxCell, IDocumentItem>
	{
		#region Fields

		/// <summary>
		/// Current template; written only through the Value setter, which also refreshes the text
		/// box.
		/// </summary>
		private IDocumentItem value = null;
		private IProject defaultProject = null;
		private IDocumentFactory templateType = null;
		private PropertyLogicalCondition logicalConditionForFiltering = null;
		private TextBox textBoxTemplate;
		private Button buttonBrowse;
		/// <summary>
		/// Decides whether the explorer opened by the button or on cell entry offers blank
		/// templates; true by default.
		/// </summary>
		private bool showsBlankTemplate = true;
		private bool isButtonVisible = true;

		#endregion Fields

		#region Constructors

		public PdmDocumentTemplateEdit()
		{
			this.InitializeComponent();
		}

		#endregion Constructors

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IDocumentItem Value
		{
			get
			{
				return value;
			}
			// The == test compares references, so assigning the same instance again neither
			// rewrites the text nor raises ValueChanged; null shows as empty text.
			set
			{
				//no change
				if (this.value == value)
					return;

				this.value = value;
				if (this.value != null)
					textBoxTemplate.Text = this.value.GetTextToDisplay(false);
				else
					textBoxTemplate.Text = string.Empty;

				OnValueChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IProject DefaultProject
		{
			get { return defaultProject; }
			set { defaultProject = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDocumentFactory TemplateType
		{
			get { return templateType; }
			set { templateType = value; }
		}

		public bool ShowsBlankTemplate
		{
			get { return showsBlankTemplate; }
			set { showsBlankTemplate = value; }
		}

		public bool IsButtonVisible
		{
			get { return isButtonVisible; }
			set
			{
				isButtonVisible = value;
				// The button's visibility changes at once; when the button is hidden, the
				// editing-control handler also stretches the text box over the whole cell.
				buttonBrowse.IsShown = value;
			}
		}

		/// <summary>
		/// Always returns false.<br /> <br />
		/// <para>
		/// <alert>
		/// The scaling is done by the parent DataGridView later on.
		/// </alert>
		/// </para>
		/// </summary>
		protected override bool ScaleChildren
		{
			get { return false; }
		}

		public PropertyLogicalCondition LogicalConditionForFiltering
		{
			get { return logicalConditionForFiltering; }
			set { logicalConditionForFiltering = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Opens the PDM client's template explorer with this control's settings and returns what
		/// it gives back; with no current PDM client it returns null and changes nothing.
		/// </summary>
		public virtual IDocumentItem ShowDocumentTemplatesExplorer(bool inShowsBlankTemplate, IDocumentItem inSpecifiedTemplateToSelect)
		{
			//template type must be set
			if (templateType == null)
				throw new Exception("Default template type must be set.");

			//get client
			IPdmClient client = PdmClientStore.CurrentPdmClient;
			if (client == null)
				return null;

			// Blank templates are offered only when the caller asks for them.
			TemplatesExplorerMode templateExplorerMode = inShowsBlankTemplate ? TemplatesExplorerMode.Projects : TemplatesExplorerMode.ProjectsWithoutBlankTemplates;

			//show template explorer
			IDocumentItem result;
			bool returnFlag;
			result = client.ShowDocumentTemplatesExplorer(templateType, defaultProject, templateExplorerMode, null, null, null, logicalConditionForFiltering, inSpecifiedTemplateToSelect, out returnFlag);
			// Value takes the result only when the out flag comes back false; a true flag leaves
			// the current value as it was.
			if (!returnFlag)
				Value = result;

			if ((DataGridView != null))
			{
				if ((DataGridView.EditingControl != null) && (DataGridView.EditingControl.Visible))
				{
					// A null result counts as a change only when blank templates were offered and
					// the flag is false; for example, blank offered, flag false and result null
					// sets Value to null, marks the cell dirty and ends the edit. The edit is
					// ended either way once the explorer closes.
					if ((result != null) || (inShowsBlankTemplate && !returnFlag))
					{
						DataGridView.NotifyCurrentCellDirty(true);
					}

					DataGridView.EndEdit();
				}
			}

			return result;
		}

		/// <summary>
		/// Overridden since the text box that fills the area is rigged to 3px off the
		/// top and bottom of the area at design time. <br /> <br />
		/// This needs to be part of the control because it's too late to do it in <see cref="M:OnScalingChild(ScaleChildEventArgs)"/>
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="specified"></param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// This is a control; scale it.
			SetBounds((int)(Left * factor.Width), (int)(Top * factor.Height), (int)(Width * factor.Width), (int)(Height * factor.Height), BoundsSpecified.All);

			//scale the text box explicitly to maintain its aspect ratio
			textBoxTemplate.Scale(factor);

			// Scale the button position.
			buttonBrowse.Left = (int)(buttonBrowse.Left * factor.Width);

			//center the button vertically on the text box.
			buttonBrowse.Top = ((textBoxTemplate.Height - buttonBrowse.Height) / 2) + textBoxTemplate.Top;
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			ShowDocumentTemplatesExplorer(showsBlankTemplate, null);
		}

		/// <summary>
		/// Override to get the unique set of errors from UpdateCurrentError.
		/// </summary>
		/// <param name="outError"></param>
		/// <returns></returns>
		protected override bool UpdateCurrentError(out string outError)
		{
			// No message text is produced; the error state is simply whether no template is
			// selected.
			outError = null;
			return Value == null;
		}

		/// <summary>
		/// Empty because the text box is read-only and Value is written directly when a template is
		/// picked, so there is nothing to read back.
		/// </summary>
		public override void UpdateValue()
		{
		}

		#region IDataGridViewEditingControl Members

		/// <seealso cref="P:IDataGridViewEditingControl.IDataGridViewEditingControl.EditingControlFormattedValue"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object FormatValue(object inValue)
		{
			// Values pass through unchanged in both directions; the cell holds the IDocumentItem
			// itself.
			return inValue;
		}

		/// <seealso cref="P:IDataGridViewEditingControl.IDataGridViewEditingControl.EditingControlFormattedValue"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object ParseValue(object inValue)
		{
			return inValue;
		}

		#endregion IDataGridViewEditingControl Members

		/// <summary>
		/// Copies all necessary PdmDocumentTemplateEdit-related properties from the template instance.
		/// </summary>
		/// <param name="inTemplateControl">The template instance.</param>
		public override void InitializeFromTemplate(Control inTemplateControl)
		{
			//base
			base.InitializeFromTemplate(inTemplateControl);

			// Rejects a template control of any other type before copying its settings.
			PdmDocumentTemplateEdit template = inTemplateControl as PdmDocumentTemplateEdit;
			if (template == null)
				throw new Exception("Template control must inherit from PdmDocumentTemplateEdit.");

			//set the template associated specific informations
			this.DefaultProject = template.DefaultProject;
			this.TemplateType = template.TemplateType;
			this.ShowsBlankTemplate = template.ShowsBlankTemplate;
			this.IsButtonVisible = template.IsButtonVisible;
		}

		public override DataGridView EditingControlDataGridView
		{
			get { return base.EditingControlDataGridView; }
			set
			{
				base.EditingControlDataGridView = value;
				if (value != null)
				{
					// Subscribed on the grid itself, so the handler runs whenever that grid shows
					// an editing control.
					value.EditingControlShowing += value_EditingControlShowing;
				}
			}
		}

		private void value_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			DataGridViewCell currentCell = DataGridView.CurrentCell;
			if (!isButtonVisible)
				textBoxTemplate.SetBounds(0, 0, currentCell.Size.Width, currentCell.Size.Height);
			// Opening the explorer waits for the next idle moment, after the grid has finished
			// showing the editing control.
			System.Windows.Forms.Application.Idle += Application_Idle;
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			// Unsubscribes first so the explorer opens once per showing rather than on every idle
			// event.
			System.Windows.Forms.Application.Idle -= Application_Idle;
			DataGridViewCell currentCell = DataGridView.CurrentCell;
			// The cell's current template, if it holds an IDocumentItem, is preselected in the
			// explorer; any other value gives no preselection.
			ShowDocumentTemplatesExplorer(showsBlankTemplate, currentCell.Value as IDocumentItem);
		}

		/// <summary>
		/// The read-only text box leaves the explorer as the only way to change the value from the
		/// UI.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PdmDocumentTemplateEdit));
			this.textBoxTemplate = new TextBox();
			this.buttonBrowse = new Button();
			this.SuspendLayout();
			//
			// textBoxTemplate
			//
			this.textBoxTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxTemplate.Location = new Point(3, 3);
			this.textBoxTemplate.Name = "textBoxTemplate";
			this.textBoxTemplate.ReadOnly = true;
			this.textBoxTemplate.Size = new Size(389, 20);
			//
			// buttonBrowse
			//
			this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonBrowse.Location = new Point(398, 3);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new Size(39, 21);
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Click += buttonBrowse_Click;
			//
			// PdmDocumentTemplateEdit
			//
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxTemplate);
			this.Name = "PdmDocumentTemplateEdit";
			this.Size = new Size(440, 21);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Methods
	}
}
