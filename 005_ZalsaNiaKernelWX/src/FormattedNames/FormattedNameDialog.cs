/*
 * A dialog that edits a formatted name as an ordered list of fields, showing each field as a grid
 * row with its description and an example string. Each field-type add button is registered with a
 * factory for that type's edit dialog, and Modify finds the same factory through the field's type.
 * OnLoad stacks the buttons to the right of the grid, registers the add buttons and then fills the
 * grid from the model. Add, remove and move actions change the model and the grid rows together,
 * then rebuild the example label. Accepting requires a counter field while RequiresCounter is
 * true.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Data;
using System.Windows.Forms;

using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

using ZalsaNia.Kernel.TX.FormattedNames;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;

namespace ZalsaNia.Kernel.WX.FormattedNames
{
  [ToolboxItem(false)]
  [Obfuscation(Exclude=true)]
  public class FormattedNameDialog : DialogBox
  {
    /// <summary>
    /// The name being edited, changed in place by every add, remove and move.
    /// </summary>
    private readonly FormattedName formattedName;
    /// <summary>
    /// Set to true by the constructor and read by CanAccept.
    /// </summary>
    private bool requiresCounter;
    /// <summary>
    /// Maps each add button to a factory for its edit dialog, where a null field means a new field
    /// is being created. The stored lambda casts the base field to the button's own field type
    /// before calling the registered factory.
    /// </summary>
    private readonly Dictionary<System.Windows.Forms.Button, Func<Command, FormattedNameField, FormattedNameFieldEditDialog>> fieldAddingButtonDialogMakerPairs;
    /// <summary>
    /// Reverse lookup from a field's exact runtime type to its add button, so Modify reaches the
    /// matching factory; a type never registered finds no entry.
    /// </summary>
    private readonly Dictionary<Type, System.Windows.Forms.Button> formattedFieldTypeEditingButtonPairs;
    private ZalsaNia.Kernel.WX.Controls.Label labelExample;
    private ZalsaNia.Kernel.WX.Controls.Button buttonAddCounter;
    private ZalsaNia.Kernel.WX.Controls.DataGridView dataGridViewReferenceConstruction;
    private ZalsaNia.Kernel.WX.Controls.Label labelReferenceConstruction;
    private ZalsaNia.Kernel.WX.Controls.Button buttonDown;
    private ZalsaNia.Kernel.WX.Controls.Button buttonUp;
    private ZalsaNia.Kernel.WX.Controls.Button buttonRemove;
    private ZalsaNia.Kernel.WX.Controls.Button buttonAddString;
    private ZalsaNia.Kernel.WX.Controls.Button buttonModify;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnType;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnValue;
    /// <summary>
    /// Next free button slot, set in OnLoad and moved down by each InsertButton call.
    /// </summary>
    private Point buttonInsertionLocation = Point.Empty;

    public FormattedNameDialog(Command inCommand, FormattedName inFormattedName) : base(inCommand)
    {
      this.fieldAddingButtonDialogMakerPairs = new Dictionary<System.Windows.Forms.Button, Func<Command, FormattedNameField, FormattedNameFieldEditDialog>>(2);
      this.formattedFieldTypeEditingButtonPairs = new Dictionary<Type, System.Windows.Forms.Button>(2);

      InitializeComponent();

      this.dataGridViewReferenceConstruction.RequiresValue = true;

      this.formattedName = inFormattedName;
            
      this.requiresCounter = true;

      this.buttonAddCounter.Click += new EventHandler(buttonAddCounter_Click);
      this.buttonModify.Click += new EventHandler(buttonModify_Click);
      this.buttonRemove.Click += new EventHandler(buttonRemove_Click);
      this.buttonUp.Click += new EventHandler(buttonUp_Click);
      this.buttonDown.Click += new EventHandler(buttonDown_Click);
    }

    public bool RequiresCounter
    {
      get
      {
        return this.requiresCounter;
      }

      set
      {
        this.requiresCounter = value;
      }
    }

    /// <summary>
    /// Both Dictionary.Add calls throw if the same button or the same field type is registered
    /// twice. This runs from DeclareFieldsAddingButtons during OnLoad, after the insertion point
    /// has been set, so the button lands in the next slot.
    /// </summary>
    protected void AddFieldAddingButton<T>(System.Windows.Forms.Button inFieldEditingButton, Func<Command, T, FormattedNameFieldEditDialog> inFieldAddingDialogMaker) where T : FormattedNameField
    {
      this.fieldAddingButtonDialogMakerPairs.Add(inFieldEditingButton, (command, field) => inFieldAddingDialogMaker(command, (T)field));
      this.formattedFieldTypeEditingButtonPairs.Add(typeof(T), inFieldEditingButton);
      
      inFieldEditingButton.Click += EditingFieldButton_Click;

      InsertButton(inFieldEditingButton);
    }

    private void InsertButton(System.Windows.Forms.Button inButton)
    {
      inButton.Location = this.buttonInsertionLocation;

      // Stacks buttons with a 6-pixel gap; a button at Y 20 with height 23 moves the next slot to
      // Y 49.
      this.buttonInsertionLocation.Y += inButton.Height + 6;
    }

    #region Data grid view

    /// <summary>
    /// Adds only a grid row, so new fields must also be added to formattedName by the caller. A
    /// counter field disables the counter button, which limits the interface to one counter until
    /// that row is removed.
    /// </summary>
    private void AddField(FormattedNameField inField)
    {
      if (inField is FormattedNameCounterField)
      {
        this.buttonAddCounter.Enabled = false;
        this.buttonAddCounter.ToolTipText = Resources.Manager.GetString("There can be only one counter!");
      }

      int rowIndex = this.dataGridViewReferenceConstruction.Rows.Add(GetFieldCells(inField));
      // The Tag links the row back to its field, and every button handler reads it to reach the
      // model.
      this.dataGridViewReferenceConstruction.Rows[rowIndex].Tag = inField;
    }

    /// <summary>
    /// Cell order must match the column order: description under columnType, example under
    /// columnValue.
    /// </summary>
    private static object[] GetFieldCells(FormattedNameField inField)
    {
      if (inField == null)
        throw new ArgumentNullException("inField");

      object[] cells = new object[2];

      cells[0] = inField.GetFieldDescription();
      cells[1] = inField.GetExampleString();

      return cells;
    }

    private void UpdateField(DataGridViewRow inDataGridViewRow)
    {
      // Rows whose Tag is not a field are left as they are.
      FormattedNameField field = inDataGridViewRow.Tag as FormattedNameField;

      if (field == null)
        return;

      inDataGridViewRow.SetValues(GetFieldCells(field));
    }

    #endregion

    private void DisplayExampleString()
    {
      // The field count is only a starting capacity, and the builder grows as needed.
      StringBuilder constructedNameExample = new StringBuilder(this.formattedName.FormattedNameFields.Count);

      foreach (FormattedNameField field in this.formattedName.FormattedNameFields)
        constructedNameExample.Append(field.GetExampleString());
      
      // The localized format is placed in the label, then formatted with the joined examples; with
      // the format "Example: {0}" and field examples "A-" and "7", the label reads "Example: A-7".
      this.labelExample.Text = Resources.Manager.GetString("Example: {0}");
      this.labelExample.Text = string.Format(this.labelExample.Text, constructedNameExample.ToString());
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (IsDesigned)
        return;

      // The slot starts 6 pixels right of the grid and level with its top. It must be set before
      // any button is inserted, otherwise the buttons stack from 0,0.
      this.buttonInsertionLocation = new Point(
        this.dataGridViewReferenceConstruction.Location.X + this.dataGridViewReferenceConstruction.Width + 6,
        this.dataGridViewReferenceConstruction.Location.Y
        );

      DeclareFieldsAddingButtons();

      // Inserted after the add buttons, so these fixed buttons sit below however many add buttons
      // were declared.
      InsertButton(this.buttonModify);
      InsertButton(this.buttonRemove);
      InsertButton(this.buttonUp);
      InsertButton(this.buttonDown);

      UpdateContain();
    }

    /// <summary>
    /// A derived class can override this to declare its own set of field-type buttons.
    /// </summary>
    protected virtual void DeclareFieldsAddingButtons()
    {
      AddFieldAddingButton<FormattedNameStringField>(this.buttonAddString, (command, field) => new FormattedNameStringFieldEditDialog(command, field));
      AddFieldAddingButton<FormattedNameCounterField>(this.buttonAddCounter, (command, field) => new FormattedNamedCounterFieldEditDialog(command, field));
    }

    #region DialogBox

    public override bool CanAccept(out string outError)
    {
      if (!base.CanAccept(out outError))
        return false;

      // The check uses FieldType, while the counter button logic tests for the
      // FormattedNameCounterField class.
      if (RequiresCounter)
      {
        bool found = false;

        foreach (FormattedNameField field in formattedName.FormattedNameFields)
          if (field.FieldType == FormattedNameFieldType.Counter)
          {
            found = true;

            break;
          }

        if (!found)
        {
          outError = Resources.Manager.GetString("There must be at least one counter!");

          return false;
        }
      }

      return true;
    }

    #endregion

    #region Events

    void buttonAddCounter_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Every registered add button shares this handler, and the sender selects the factory. Cancel
    /// leaves the grid and the model unchanged; OK adds the same field object to both.
    /// </summary>
    private void EditingFieldButton_Click(object sender, EventArgs e)
    {
      if (!this.fieldAddingButtonDialogMakerPairs.TryGetValue(sender as System.Windows.Forms.Button, out var fieldEditDialogMaker))
        throw new ArgumentException("The sender is not a declared editing field button, use AddFieldAddingButton.");
      
      FormattedNameFieldEditDialog dialog = fieldEditDialogMaker(Command, null);
      
      if (dialog.ShowDialog() != DialogResult.OK)
        return;

      AddField(dialog.EditedField);
      this.formattedName.AddField(dialog.EditedField);

      DisplayExampleString();
    }

    /// <summary>
    /// Acts only when exactly one row is selected. The field's runtime type leads to its add button
    /// and then to that button's factory, which opens with the existing field. On OK, the row takes
    /// the edited field as its Tag and its cells are rebuilt from it.
    /// </summary>
    private void buttonModify_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewReferenceConstruction.SelectedRows.Count != 1)
        return;

      DataGridViewRow rowToUpdate = this.dataGridViewReferenceConstruction.SelectedRows[0];
      FormattedNameField field = rowToUpdate.Tag as FormattedNameField;

      if (field == null)
        return;

      if (!this.formattedFieldTypeEditingButtonPairs.TryGetValue(field.GetType(), out var fieldEditingButton))
        return;
      
      if (!this.fieldAddingButtonDialogMakerPairs.TryGetValue(fieldEditingButton, out var dialogMaker))
        return;

      FormattedNameFieldEditDialog dialog = dialogMaker(Command, field);

      if (dialog.ShowDialog() != DialogResult.OK)
        return;

      rowToUpdate.Tag = dialog.EditedField;
      UpdateField(rowToUpdate);

      DisplayExampleString();
    }

    private void buttonRemove_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewReferenceConstruction.SelectedRows.Count != 1)
        return;

      DataGridViewRow rowToDelete = this.dataGridViewReferenceConstruction.SelectedRows[0];
      FormattedNameField field = rowToDelete.Tag as FormattedNameField;

      if (field == null)
        return;

      // Removing the counter re-enables its button and clears the tooltip that AddField set.
      if (field is FormattedNameCounterField)
      {
        this.buttonAddCounter.Enabled = true;
        this.buttonAddCounter.ToolTipText = "";
      }

      this.formattedName.RemoveField(field);
      this.dataGridViewReferenceConstruction.Rows.Remove(rowToDelete);

      DisplayExampleString();
    }

    /// <summary>
    /// The top row cannot move up. The model moves first. The index is saved before Remove because
    /// the row then leaves the grid, and it is inserted again one place higher.
    /// </summary>
    private void buttonUp_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewReferenceConstruction.SelectedRows.Count != 1)
        return;

      DataGridViewRow rowToMove = this.dataGridViewReferenceConstruction.SelectedRows[0];
      FormattedNameField field = rowToMove.Tag as FormattedNameField;

      if (field == null)
        return;

      if (rowToMove.Index == 0)
        return;

      this.formattedName.MoveUpField(field);

      int rowIndex = rowToMove.Index;
      this.dataGridViewReferenceConstruction.Rows.Remove(rowToMove);
      this.dataGridViewReferenceConstruction.Rows.Insert(rowIndex - 1, rowToMove);

      // The selection is cleared and then set on the moved row, so repeated clicks keep moving the
      // same field.
      foreach (DataGridViewRow dataGridViewRow in this.dataGridViewReferenceConstruction.SelectedRows)
        dataGridViewRow.Selected = false;

      rowToMove.Selected = true;

      DisplayExampleString();
    }

    /// <summary>
    /// Mirror of moving up; the last row cannot move down. With three rows and index 1 selected,
    /// the row is removed and inserted again at index 2.
    /// </summary>
    private void buttonDown_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewReferenceConstruction.SelectedRows.Count != 1)
        return;

      DataGridViewRow rowToMove = this.dataGridViewReferenceConstruction.SelectedRows[0];
      FormattedNameField field = rowToMove.Tag as FormattedNameField;

      if (field == null)
        return;

      if (rowToMove.Index == this.dataGridViewReferenceConstruction.Rows.Count - 1)
        return;

      this.formattedName.MoveDownField(field);

      int rowIndex = rowToMove.Index;
      this.dataGridViewReferenceConstruction.Rows.Remove(rowToMove);
      this.dataGridViewReferenceConstruction.Rows.Insert(rowIndex + 1, rowToMove);

      foreach (DataGridViewRow dataGridViewRow in this.dataGridViewReferenceConstruction.SelectedRows)
        dataGridViewRow.Selected = false;

      rowToMove.Selected = true;

      DisplayExampleString();
    }

    #endregion

    /// <summary>
    /// Rebuilds the grid from the model and skips null entries. A counter already in the model
    /// disables the counter button through AddField.
    /// </summary>
    private void UpdateContain()
    {
      this.dataGridViewReferenceConstruction.Rows.Clear();

      foreach (FormattedNameField field in this.formattedName.FormattedNameFields)
      {
        if (field == null)
          continue;

        AddField(field);
      }

      DisplayExampleString();
    }

    /// <summary>
    /// Designer layout; ApplyResources supplies each control's text, position and size from the
    /// form's resources.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormattedNameDialog));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.buttonModify = new ZalsaNia.Kernel.WX.Controls.Button();
      this.buttonDown = new ZalsaNia.Kernel.WX.Controls.Button();
      this.buttonUp = new ZalsaNia.Kernel.WX.Controls.Button();
      this.buttonRemove = new ZalsaNia.Kernel.WX.Controls.Button();
      this.buttonAddString = new ZalsaNia.Kernel.WX.Controls.Button();
      this.labelExample = new ZalsaNia.Kernel.WX.Controls.Label();
      this.buttonAddCounter = new ZalsaNia.Kernel.WX.Controls.Button();
      this.dataGridViewReferenceConstruction = new ZalsaNia.Kernel.WX.Controls.DataGridView();
      this.columnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.labelReferenceConstruction = new ZalsaNia.Kernel.WX.Controls.Label();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewReferenceConstruction)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonModify
      // 
      this.buttonModify.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonModify, "buttonModify");
      this.buttonModify.Name = "buttonModify";
      this.buttonModify.TabIndex = 9;
      // 
      // buttonDown
      // 
      this.buttonDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonDown, "buttonDown");
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.TabIndex = 8;
      // 
      // buttonUp
      // 
      this.buttonUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonUp, "buttonUp");
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.TabIndex = 7;
      // 
      // buttonRemove
      // 
      this.buttonRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonRemove, "buttonRemove");
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.TabIndex = 6;
      // 
      // buttonAddString
      // 
      this.buttonAddString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonAddString, "buttonAddString");
      this.buttonAddString.Name = "buttonAddString";
      this.buttonAddString.TabIndex = 4;
      // 
      // labelExample
      // 
      this.labelExample.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.labelExample, "labelExample");
      this.labelExample.Name = "labelExample";
      this.labelExample.TabIndex = 3;
      // 
      // buttonAddCounter
      // 
      this.buttonAddCounter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      resources.ApplyResources(this.buttonAddCounter, "buttonAddCounter");
      this.buttonAddCounter.Name = "buttonAddCounter";
      this.buttonAddCounter.TabIndex = 2;
      // 
      // dataGridViewReferenceConstruction
      // 
      this.dataGridViewReferenceConstruction.AllowUserToAddRows = false;
      this.dataGridViewReferenceConstruction.AllowUserToDeleteRows = false;
      this.dataGridViewReferenceConstruction.AllowUserToOrderColumns = true;
      this.dataGridViewReferenceConstruction.AllowUserToResizeRows = false;
      this.dataGridViewReferenceConstruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this.dataGridViewReferenceConstruction.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridViewReferenceConstruction.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridViewReferenceConstruction.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnType,
            this.columnValue});
      resources.ApplyResources(this.dataGridViewReferenceConstruction, "dataGridViewReferenceConstruction");
      this.dataGridViewReferenceConstruction.Name = "dataGridViewReferenceConstruction";
      this.dataGridViewReferenceConstruction.RowHeadersVisible = false;
      this.dataGridViewReferenceConstruction.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridViewReferenceConstruction.TabIndex = 1;
      // 
      // columnType
      // 
      resources.ApplyResources(this.columnType, "columnType");
      this.columnType.Name = "columnType";
      this.columnType.ReadOnly = true;
      // 
      // columnValue
      // 
      resources.ApplyResources(this.columnValue, "columnValue");
      this.columnValue.Name = "columnValue";
      this.columnValue.ReadOnly = true;
      // 
      // labelReferenceConstruction
      // 
      this.labelReferenceConstruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.labelReferenceConstruction, "labelReferenceConstruction");
      this.labelReferenceConstruction.Name = "labelReferenceConstruction";
      this.labelReferenceConstruction.TabIndex = 0;
      // 
      // IndexRuleDialog
      // 
      this.Controls.Add(this.buttonModify);
      this.Controls.Add(this.buttonDown);
      this.Controls.Add(this.buttonUp);
      this.Controls.Add(this.buttonRemove);
      this.Controls.Add(this.buttonAddString);
      this.Controls.Add(this.labelExample);
      this.Controls.Add(this.buttonAddCounter);
      this.Controls.Add(this.dataGridViewReferenceConstruction);
      this.Controls.Add(this.labelReferenceConstruction);
      this.Name = "IndexRuleDialog";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewReferenceConstruction)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
