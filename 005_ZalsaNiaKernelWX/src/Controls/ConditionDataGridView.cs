/*
 * Presents a tree of property conditions as an editable grid, with one row per field condition and
 * columns for a grouping bracket, the joining And/Or operator, the property, the comparison
 * operator and the value. The root PropertyMixedCondition in conditions is the model. Cell edits
 * flow through OnCellValueChanged into GetConditionFromRow and AddOrUpdateFieldCondition, which
 * patch the tree in place. Structural changes (adding, grouping, ungrouping, deleting) first edit
 * the tree and then call InitializeFromConditions, which clears the grid, clones the tree and
 * rebuilds the rows through CreateConditionRows, writing each field condition's RowIndex. The
 * addingRows flag is held during such rebuilds so that the change and row-added handlers do not
 * feed the rows back into the tree, and nested groups are kept in groupingConditions and drawn as
 * brackets in column 0.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Search.Commands;
using static ZalsaNia.Kernel.WX.Resources;
using ZalsaNia.Kernel.WX.Properties;
using ZalsaNia.Kernel.WX.ToolStrips;

using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Derived classes must implement GetPropertyDefinition and either override
	/// GetPropertyDefinitions or replace GetSelectPropertyCommand, since the base
	/// GetPropertyDefinitions throws.
	/// </summary>
	public abstract class ConditionDataGridView : DataGridView
	{
		/// <summary>
		/// While true, OnCellValueChanged, OnCellEndEdit and the RowsAdded handler return at once,
		/// so rows written during a rebuild are not read back into the tree and get no default
		/// operators.
		/// </summary>
		protected bool addingRows;
		/// <summary>
		/// Positions of the five columns, set by InitializeColumns; they only hold meaningful
		/// values after it has run.
		/// </summary>
		protected int groupingColumnIndex;
		protected int conditionOperatorColumnIndex;
		protected int propertyColumnIndex;
		protected int propertyOperatorColumnIndex;
		protected int propertyValueColumnIndex;

		/// <summary>
		/// Horizontal distance in pixels between the bracket lines of successive nesting levels in
		/// the grouping column.
		/// </summary>
		private const int groupingStep = 10;
		/// <summary>
		/// Gap in pixels between a bracket's horizontal stroke and the top or bottom edge of its
		/// cell.
		/// </summary>
		private const int symbolMargin = 2;

		/// <summary>
		/// Every nested group met by CreateConditionRows, excluding the root; cleared on each
		/// rebuild and used both for bracket painting and for matching a selection to a group.
		/// </summary>
		private List<PropertyMixedCondition> groupingConditions = new List<PropertyMixedCondition>();
		/// <summary>
		/// Root of the condition tree the grid shows; InitializeFromConditions replaces this
		/// reference on every rebuild, so a reference taken from Conditions before a rebuild no
		/// longer points at the grid's model afterwards.
		/// </summary>
		private PropertyMixedCondition conditions = new PropertyMixedCondition();
		/// <summary>
		/// Editing controls currently subscribed to control_TextChanged; OnCellEndEdit unsubscribes
		/// them and clears these fields.
		/// </summary>
		private TextBox currentTextBox;
		private DateTimePicker currentDateTimePicker;
		/// <summary>
		/// Set when the text of an active text box or date picker editor changes; exposed to other
		/// code through NeedsRefresh.
		/// </summary>
		private bool needsRefresh;
		/// <summary>
		/// Held true by InitializeFromConditions only while it clears the rows; exposed through
		/// IsClearingRows.
		/// </summary>
		private bool isClearingRows;

		/// <summary>
		/// Maps the identifier returned by the property selection command to the definition placed
		/// in the property cell.
		/// </summary>
		protected abstract IPropertyDefinition GetPropertyDefinition(Gun inId);

		/// <summary>
		/// Raised after a group is created or dissolved and the grid rebuilt; the event arguments
		/// passed are null, so handlers must not read them.
		/// </summary>
		public event EventHandler RowsGrouped;
		public event EventHandler RowsUnGrouped;

		public ConditionDataGridView()
		{
			InitializeComponent();

			AllowUserToResizeRows = false;

			// These handlers use the column index fields, which are set by InitializeColumns; the
			// constructor does not call it.
			DataError += new DataGridViewDataErrorEventHandler(ConditionDataGridView_DataError);
			EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(ConditionDataGridView_EditingControlShowing);
			RowsAdded += new DataGridViewRowsAddedEventHandler(ConditionDataGridView_RowsAdded);
			CellPainting += new DataGridViewCellPaintingEventHandler(ConditionDataGridView_CellPainting);
		}

		/// <summary>
		/// Exposes addingRows so code in the same assembly can suppress the edit and row-added
		/// handling while it fills rows.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool AddingTemplateRows
		{
			get
			{
				return addingRows;
			}
			set
			{
				addingRows = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsClearingRows
		{
			get
			{
				return isClearingRows;
			}
			set
			{
				isClearingRows = value;
			}
		}

		internal bool NeedsRefresh
		{
			get
			{
				return needsRefresh;
			}
			set
			{
				needsRefresh = value;
			}
		}

		/// <summary>
		/// Returns the live root rather than a copy, so a caller's changes act on the grid's model
		/// until the next rebuild replaces it.
		/// </summary>
		public PropertyCondition Conditions
		{
			get
			{
				return conditions;
			}
		}

		/// <summary>
		/// Returns the conditions covered by a selection of two or more rows when they all share
		/// one parent group, or null otherwise; whole subgroups inside the range come back as
		/// single entries.
		/// </summary>
		private List<PropertyCondition> GroupableConditions
		{
			get
			{
				if (this.SelectedRows == null || this.SelectedRows.Count == 0 || this.SelectedRows.Count == 1) return null;
				int firstIndex = this.SelectedRows[0].Index;
				int lastIndex = this.SelectedRows[this.SelectedRows.Count - 1].Index;

				// A selection whose first listed row lies past the last condition row, such as the
				// trailing new row, cannot be grouped.
				if (firstIndex > conditions.LastRowIndex) return null;

				List<PropertyCondition> matches = new List<PropertyCondition>();
				// The last selected row's index is passed as the lower bound and the first's as
				// the upper bound, so this relies on SelectedRows listing higher row indexes
				// first; SelectedGroup pairs the indexes the same way.
				this.GetConditions(conditions, lastIndex, firstIndex, matches);

				// check that all conditions are in the same PropertyMixedCondition
				bool allTheSame = true;
				PropertyMixedCondition sameParent = null;
				foreach (PropertyCondition c in matches)
				{
					if (sameParent == null)
					{
						sameParent = this.SearchParentCondition(conditions, c);
					}
					else if (sameParent != this.SearchParentCondition(conditions, c))
					{
						allTheSame = false;
						break;
					}
				}

				// Example: with the root holding row 0, a group of rows 1 and 2, and row 3,
				// selecting rows 1 to 3 yields the group and row 3, both children of the root, so
				// the list is returned; selecting rows 2 and 3 yields row 2 from the group and row
				// 3 from the root, so null is returned.
				if (allTheSame)
					return matches;
				else
					return null;
			}
		}

		/// <summary>
		/// False when the selection is exactly an existing group, so a group cannot be wrapped
		/// alone in a new one; otherwise true when GroupableConditions finds a shared parent.
		/// </summary>
		private bool CanGroupSelectedConditions
		{
			get
			{
				if (this.SelectedGroup != null) return false;
				List<PropertyCondition> conditionCandidates = this.GroupableConditions;
				return conditionCandidates != null && !conditionCandidates.IsEmpty;
			}
		}

		/// <summary>
		/// Finds the registered group whose first and last rows match the two ends of the selection
		/// exactly; a selection covering only part of a group, or more than it, gives null.
		/// </summary>
		private PropertyMixedCondition SelectedGroup
		{
			get
			{
				if (this.SelectedRows == null || this.SelectedRows.Count == 0) return null;
				int firstIndex = this.SelectedRows[0].Index;
				int lastIndex = this.SelectedRows[this.SelectedRows.Count - 1].Index;
				foreach (PropertyMixedCondition c in groupingConditions)
				{
					if (c.FirstRowIndex == lastIndex && c.LastRowIndex == firstIndex)
					{
						return c;
					}
				}
				return null;
			}
		}

		private bool CanUngroupSelectedConditions
		{
			get
			{
				if (this.SelectedGroup == null) return false;
				return true;
			}
		}

		/// <summary>
		/// Raises Application.Idle before a mouse-down starts editing, so idle-time handlers run
		/// before the editing control appears.
		/// </summary>
		internal override void BeforeEditingInCellMouseDown()
		{
			System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
		}

		/// <summary>
		/// Drops the selection when focus moves away, so the selection-based menu actions start
		/// fresh on return.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			this.ClearSelection();
		}

		private void OnRowsGrouped()
		{
			if (RowsGrouped != null)
				RowsGrouped(this, null);
		}

		private void OnRowsUnGrouped()
		{
			if (RowsUnGrouped != null)
				RowsUnGrouped(this, null);
		}

		/// <summary>
		/// Remove all columns and add new ones.
		/// </summary>
		public void InitializeColumns()
		{
			// Columns are created in this fixed order: grouping, condition operator, property,
			// property operator, value. Some methods address cells by literal position (0, 2, 3,
			// 4) instead of the index fields, so this order has to stay in step with them.
			this.Columns.Clear();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConditionDataGridView));

			// adds row grouping column
			groupingColumnIndex = this.AddColumn(@"[", typeof(string));

			ComboBoxEnum comboBoxConditionOperator = new ComboBoxEnum();
			comboBoxConditionOperator.EnumTypeFullName = typeof(ConditionOperator).FullName;
			comboBoxConditionOperator.MinimumValue = (int)ConditionOperator.And;
			conditionOperatorColumnIndex = this.AddEditingColumn(resources.GetString("Condition Operator"), comboBoxConditionOperator);

			// adds property column
			DataGridViewEditingColumn propertyColumn = new DataGridViewEditingColumn();
			propertyColumn.Name = resources.GetString("Property");
			propertyColumn.CellTemplate = new DataGridViewButtonCell();
			propertyColumn.DefaultCellStyle.BackColor = Colors.DialogBackColor;
			propertyColumn.DefaultCellStyle.ForeColor = Colors.DialogTextColor;
			propertyColumnIndex = this.Columns.Add(propertyColumn);

			// adds property operator column
			ComboBoxEnum comboBoxDefinitionOperator = new ComboBoxEnum();
			comboBoxDefinitionOperator.EnumTypeFullName = typeof(PropertyOperator).FullName;
			comboBoxDefinitionOperator.MinimumValue = (int)PropertyOperator.Equals;
			propertyOperatorColumnIndex = this.AddEditingColumn(resources.GetString("Property Operator"), comboBoxDefinitionOperator);

			// adds property value column
			DataGridViewEditingColumn propertyValueColumn = new DataGridViewEditingColumn();
			propertyValueColumn.Name = resources.GetString("Value");
			propertyValueColumn.CellTemplate = new DynamicPropertyEditingControlCell();
			propertyValueColumnIndex = this.Columns.Add(propertyValueColumn);

			// horizontal scroll bar fix
			this.Columns[groupingColumnIndex].Width = 50;
			// The grouping column is 50 pixels wide, room for brackets up to nesting level 3 at 10
			// pixels per level; a level-4 bracket's vertical line would land on the cell's left
			// edge, since (4 + 1) * 10 = 50.
			this.Columns[propertyColumnIndex].Width = 250;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle_RowHeaders = new DataGridViewCellStyle();

			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// this
			// 
			this.BackgroundColor = Colors.DialogBackColor;
			this.EnableHeadersVisualStyles = false;
			this.ColumnHeadersVisible = true;
			this.GridColor = Colors.DialogBackColor;
			this.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;

			dataGridViewCellStyle_RowHeaders.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle_RowHeaders.BackColor = Colors.DialogBackColor;
			dataGridViewCellStyle_RowHeaders.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle_RowHeaders.ForeColor = Colors.DialogBackColor;
			dataGridViewCellStyle_RowHeaders.SelectionBackColor = Colors.ActiveTopColor;
			dataGridViewCellStyle_RowHeaders.SelectionForeColor = Colors.DialogSelectedTextColor;
			dataGridViewCellStyle_RowHeaders.WrapMode = DataGridViewTriState.True;

			this.RowHeadersDefaultCellStyle = dataGridViewCellStyle_RowHeaders;
			this.RowHeadersWidth = 20;
			this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Depth-first search for the group that directly holds the field condition stored at
		/// inRowIndex; returns null when no field condition has that row index.
		/// </summary>
		private PropertyMixedCondition SearchParentCondition(PropertyMixedCondition inParentMixedCondition, int inRowIndex)
		{
			PropertyMixedCondition searchedPropertyMixedCondition = null;
			foreach (PropertyCondition condition in inParentMixedCondition.Conditions)
			{
				PropertyFieldCondition fieldCondition = condition as PropertyFieldCondition;
				if (fieldCondition != null && fieldCondition.RowIndex == inRowIndex)
				{
					// we found it !
					searchedPropertyMixedCondition = inParentMixedCondition;
					break;
				}
				else
				{
					PropertyMixedCondition mixedCondition = condition as PropertyMixedCondition;
					if (mixedCondition != null)
					{
						searchedPropertyMixedCondition = SearchParentCondition(mixedCondition, inRowIndex);
						if (searchedPropertyMixedCondition != null)
						{
							// we found it !
							break;
						}
					}
				}
			}
			return searchedPropertyMixedCondition;
		}

		/// <summary>
		/// The same depth-first search, but matching by reference so it works for groups as well as
		/// field conditions; returns the root itself when inCondition is a direct child of it.
		/// </summary>
		private PropertyMixedCondition SearchParentCondition(PropertyMixedCondition inParentMixedCondition, PropertyCondition inCondition)
		{
			PropertyMixedCondition searchedPropertyMixedCondition = null;
			foreach (PropertyCondition condition in inParentMixedCondition.Conditions)
			{
				if (condition == inCondition)
				{
					// we found it !
					searchedPropertyMixedCondition = inParentMixedCondition;
					break;
				}
				else
				{
					PropertyMixedCondition mixedCondition = condition as PropertyMixedCondition;
					if (mixedCondition != null)
					{
						searchedPropertyMixedCondition = SearchParentCondition(mixedCondition, inCondition);
						if (searchedPropertyMixedCondition != null)
						{
							// we found it !
							break;
						}
					}
				}
			}
			return searchedPropertyMixedCondition;
		}

		/// <summary>
		/// Depth-first search for the field condition whose RowIndex equals inRowIndex, or null
		/// when none has it.
		/// </summary>
		private PropertyFieldCondition SearchFieldCondition(PropertyMixedCondition inParentMixedCondition, int inRowIndex)
		{
			PropertyFieldCondition searchedPropertyFieldCondition = null;
			foreach (PropertyCondition condition in inParentMixedCondition.Conditions)
			{
				PropertyFieldCondition fieldCondition = condition as PropertyFieldCondition;
				if (fieldCondition != null && fieldCondition.RowIndex == inRowIndex)
				{
					// we found it !
					searchedPropertyFieldCondition = fieldCondition;
					break;
				}
				else
				{
					PropertyMixedCondition mixedCondition = condition as PropertyMixedCondition;
					if (mixedCondition != null)
					{
						searchedPropertyFieldCondition = SearchFieldCondition(mixedCondition, inRowIndex);
						if (searchedPropertyFieldCondition != null)
						{
							// we found it !
							break;
						}
					}
				}
			}
			return searchedPropertyFieldCondition;
		}

		/// <summary>
		/// Adds to ioConditions every field condition whose row lies in the inclusive range and
		/// every group lying wholly inside it; a group that only overlaps the range is searched
		/// into, so its matching children are added one by one.
		/// </summary>
		private void GetConditions(
			PropertyMixedCondition inParentCondition,
			int inFirstIndex,
			int inLastIndex,
			List<PropertyCondition> ioConditions)
		{
			foreach (PropertyCondition condition in inParentCondition.Conditions)
			{
				PropertyFieldCondition fieldCondition = condition as PropertyFieldCondition;
				if (fieldCondition != null && fieldCondition.RowIndex >= inFirstIndex && fieldCondition.RowIndex <= inLastIndex)
				{
					ioConditions.Add(fieldCondition);
				}

				PropertyMixedCondition mixedCondition = condition as PropertyMixedCondition;
				if (mixedCondition != null)
				{
					if (mixedCondition.FirstRowIndex >= inFirstIndex && mixedCondition.LastRowIndex <= inLastIndex)
					{
						ioConditions.Add(mixedCondition);
					}
					else
					{
						GetConditions(mixedCondition, inFirstIndex, inLastIndex, ioConditions);
					}
				}
			}
		}

		/// <summary>
		/// For a row already in the tree, copies the new definition, operator and value onto the
		/// stored condition and rewrites its joining operator; for an unknown row, appends the
		/// condition to the root and refreshes levels and indexes.
		/// </summary>
		private void AddOrUpdateFieldCondition(int inRowIndex, PropertyFieldCondition inFieldCondition, ConditionOperator inConditionOperator)
		{
			PropertyFieldCondition existingPropertyFieldCondition = this.SearchFieldCondition(conditions, inRowIndex);
			if (existingPropertyFieldCondition != null)
			{
				existingPropertyFieldCondition.PropertyDefinition = inFieldCondition.PropertyDefinition;
				existingPropertyFieldCondition.PropertyOperator = inFieldCondition.PropertyOperator;
				existingPropertyFieldCondition.Value = inFieldCondition.Value;
				// Row 0 has nothing before it to join to, so for an existing row 0 the operator is
				// not stored.
				if (inRowIndex != 0)
				{
					PropertyMixedCondition parentMixedCondition = this.SearchParentCondition(conditions, inRowIndex);
					// The operator on a group's first row joins the whole group to what precedes
					// it, so it belongs to the enclosing group; climb while the row opens the
					// current group. Example: with the root holding row 0 and a group of rows 1
					// and 2, editing row 1's operator climbs from the group to the root, which
					// then stores the operator between row 0 and the group.
					while ((inRowIndex == parentMixedCondition.FirstRowIndex) && (parentMixedCondition != conditions))
					{
						parentMixedCondition = this.SearchParentCondition(conditions, parentMixedCondition);
					}
					parentMixedCondition.SetConditionOperator(inRowIndex, inConditionOperator);
				}
			}
			else
			{
				// new condition
				conditions.AddCondition(inFieldCondition, inConditionOperator);
				// Refreshes grouping levels and row ranges after the tree gained a member.
				conditions.UpdateGroupingLevelAndIndexes();
			}
		}

		/// <summary>
		/// Removes the field condition on the given row from its parent, shifts stored row indexes
		/// to follow the removal, and dissolves a non-root group left with one member through
		/// UngroupCondition, which also rebuilds the grid. Returns without change when no condition
		/// has that row, such as the trailing new row.
		/// </summary>
		private void RemoveFieldCondition(int inRowIndex)
		{
			PropertyMixedCondition parentMixedCondition = this.SearchParentCondition(conditions, inRowIndex);
			if (parentMixedCondition == null) return;

			PropertyFieldCondition fieldCondition = this.SearchFieldCondition(conditions, inRowIndex);
			if (parentMixedCondition != null)
			{
				// remove condition from parent condition
				parentMixedCondition.RemoveCondition(fieldCondition);
			}
			// get other rows above
			this.conditions.UpdateRowIndexesDeep(inRowIndex, -1);
			this.conditions.UpdateGroupingLevelAndIndexes();
			// Example: deleting row 2 from a group of rows 1 and 2 leaves the group holding only
			// row 1, so the group is removed and row 1 rejoins the enclosing group.
			if (parentMixedCondition != conditions && parentMixedCondition.Conditions.Count == 1)
			{
				PropertyMixedCondition emptyCondition = parentMixedCondition;
				parentMixedCondition = this.SearchParentCondition(conditions, emptyCondition);
				UngroupCondition(emptyCondition);
			}
		}

		/// <summary>
		/// Adds one row for the definition stored in the column's Key; does nothing when Key is not
		/// an IPropertyDefinition.
		/// </summary>
		internal virtual void AddRow(
			DataGridViewColumn inColumn,
			PropertyOperator inOperator,
			object inValue,
			ConditionOperator inLineOperator)
		{
			IPropertyDefinition propertyDefinition = inColumn.Key as IPropertyDefinition;
			if (propertyDefinition == null) return;

			ComboBoxEnum comboBoxPropertyOperator = new ComboBoxEnum();
			comboBoxPropertyOperator.EnumTypeFullName = typeof(PropertyOperator).FullName;
			comboBoxPropertyOperator.MinimumValue = (int)PropertyOperator.Equals;
			comboBoxPropertyOperator.SelectedValue = (int)inOperator;

			ComboBoxEnum comboBoxConditionOperator = new ComboBoxEnum();
			comboBoxConditionOperator.EnumTypeFullName = typeof(ConditionOperator).FullName;
			comboBoxConditionOperator.MinimumValue = (int)ConditionOperator.None;
			comboBoxConditionOperator.SelectedValue = (int)inLineOperator;

			if (propertyDefinition.Type != PropertyType.Boolean)
			{
				if (inLineOperator == ConditionOperator.None)
				{
					// Rows.Add places the row ahead of the trailing new row, so the added row is
					// reached below as Rows.Count - 2.
					Rows.Add(
							null,
							null,
							propertyDefinition,
							comboBoxPropertyOperator.SelectedValue,
							null);
				}
				else
				{
					Rows.Add(
							null,
							comboBoxConditionOperator.SelectedValue,
							propertyDefinition,
							comboBoxPropertyOperator.SelectedValue,
							null);
				}

				(Rows[Rows.Count - 2].Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell).PropertyType = propertyDefinition.Type;
				(Rows[Rows.Count - 2].Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell).Value = inValue;
			}
			else
			{
				// Boolean properties get a DataGridViewBooleanPropertyCell instead of the column's
				// template cell, so the row is built separately with CreateCells and the cell
				// swapped in before the row is added.
				DataGridViewBooleanPropertyCell valueDataGridViewCell = new DataGridViewBooleanPropertyCell();
				valueDataGridViewCell.Value = inValue;
				DataGridViewRow tempRow = new DataGridViewRow();
				if (inLineOperator == ConditionOperator.None)
				{
					tempRow.CreateCells(
					this,
						null,
						null,
						propertyDefinition,
						comboBoxPropertyOperator.SelectedValue,
						null);
				}
				else
				{
					tempRow.CreateCells(
						this,
						null,
						comboBoxConditionOperator.SelectedValue,
						propertyDefinition,
						comboBoxPropertyOperator.SelectedValue,
						null);
				}

				tempRow.Cells.RemoveAt(3);
				tempRow.Cells.Insert(3, valueDataGridViewCell);
				Rows.Add(tempRow);
			}
		}

		/// <summary>
		/// Adds a row for the given property and returns its index, which CreateConditionRows
		/// stores as the condition's RowIndex; returns -1 and adds nothing when the property is
		/// null.
		/// </summary>
		internal int AddRow(
			IPropertyDefinition inProperty,
			PropertyOperator inOperator,
			object inValue,
			ConditionOperator inLineOperator)
		{
			if (inProperty == null) return -1;

			int index = 0;

			ComboBoxEnum comboBoxPropertyOperator = new ComboBoxEnum();
			comboBoxPropertyOperator.EnumTypeFullName = typeof(PropertyOperator).FullName;
			comboBoxPropertyOperator.MinimumValue = (int)PropertyOperator.Equals;
			comboBoxPropertyOperator.SelectedValue = (int)inOperator;
			// The operator combo hides every operator that the property's type does not accept.
			comboBoxPropertyOperator.SkippedValues.Clear();
			foreach (PropertyOperator mop in System.Enum.GetValues(typeof(PropertyOperator)))
			{
				if (!inProperty.Type.AcceptsOperator(mop))
				{
					comboBoxPropertyOperator.SkippedValues.AddIfNew((int)mop);
				}
			}

			ComboBoxEnum comboBoxConditionOperator = new ComboBoxEnum();
			comboBoxConditionOperator.EnumTypeFullName = typeof(ConditionOperator).FullName;
			comboBoxConditionOperator.MinimumValue = (int)ConditionOperator.None;
			comboBoxConditionOperator.SelectedValue = (int)inLineOperator;
			// With only the trailing new row present the grid is empty, so the first row gets None
			// as its joining operator even when inLineOperator is And or Or.
			if (Rows.Count == 1)
				comboBoxConditionOperator.SelectedValue = (int)ConditionOperator.None;

			// Each row gets its own operator combo as editing template, so the offered operators
			// follow that row's property type; as in the other overload, the added row is reached
			// as Rows.Count - 2.
			if (inProperty.Type != PropertyType.Boolean)
			{
				if (inLineOperator == ConditionOperator.None)
				{
					index = Rows.Add(
							null,
							null,
							inProperty,
							comboBoxPropertyOperator.SelectedValue,
							null);
				}
				else
				{
					index = Rows.Add(
							null,
							comboBoxConditionOperator.SelectedValue,
							inProperty,
							comboBoxPropertyOperator.SelectedValue,
							null);
				}

				(Rows[Rows.Count - 2].Cells[propertyOperatorColumnIndex] as IDataGridViewEditingCell).EditingControlTemplate = comboBoxPropertyOperator;
				(Rows[Rows.Count - 2].Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell).PropertyType = inProperty.Type;
				(Rows[Rows.Count - 2].Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell).Value = inValue;
			}
			else
			{
				DataGridViewBooleanPropertyCell valueDataGridViewCell = new DataGridViewBooleanPropertyCell();
				valueDataGridViewCell.Value = inValue;
				DataGridViewRow tempRow = new DataGridViewRow();
				if (inLineOperator == ConditionOperator.None)
				{
					tempRow.CreateCells(
					this,
						null,
						null,
						inProperty,
						comboBoxPropertyOperator.SelectedValue,
						null);
				}
				else
				{
					tempRow.CreateCells(
						this,
						null,
						comboBoxConditionOperator.SelectedValue,
						inProperty,
						comboBoxPropertyOperator.SelectedValue,
						null);
				}
				(tempRow.Cells[propertyOperatorColumnIndex] as IDataGridViewEditingCell).EditingControlTemplate = comboBoxPropertyOperator;

				// Swaps in the Boolean value cell at position 4, the value column in the order
				// InitializeColumns creates.
				tempRow.Cells.RemoveAt(4);
				tempRow.Cells.Insert(4, valueDataGridViewCell);
				index = Rows.Add(tempRow);
			}

			return index;
		}

		/// <summary>
		/// Throws InvalidCastException when inProperty is not an IPropertyDefinition, and
		/// NullReferenceException when it is null.
		/// </summary>
		protected PropertyType GetPropertyType(object inProperty)
		{
			return ((IPropertyDefinition)inProperty).Type;
		}

		/// <summary>
		/// Rebuilds the grid from inConditions: clears rows and groups, then, if inConditions is a
		/// PropertyMixedCondition, takes its clone as the new root and adds one row per field
		/// condition. Null or any other condition type leaves an empty grid with a fresh empty
		/// root.
		/// </summary>
		public void InitializeFromConditions(PropertyCondition inConditions)
		{
			groupingConditions.Clear();

			try
			{
				isClearingRows = true;
				Rows.Clear();
				conditions = new PropertyMixedCondition();
			}
			finally
			{
				isClearingRows = false;
			}

			if (inConditions == null)
				return;

			if (!(inConditions is PropertyMixedCondition))
				return;

			// Rows are built from the clone, and the clone becomes the root that later edits
			// change; callers read the result back through Conditions.
			conditions = (PropertyMixedCondition)inConditions.Clone();
			try
			{
				// Held during row creation so the RowsAdded and CellValueChanged handlers skip
				// these rows; the finally block clears it even if row creation throws.
				addingRows = true;
				CreateConditionRows(conditions, ConditionOperator.None);
			}
			finally
			{
				addingRows = false;
			}

			if (conditions != null)
				conditions.UpdateGroupingLevelAndIndexes();
		}

		/// <summary>
		/// Appends a condition to the root and rebuilds the grid. On an empty grid a group replaces
		/// the whole tree and a field condition gets None; otherwise a None operator is turned into
		/// And, since only the first condition may lack one.
		/// </summary>
		public void AddCondition(PropertyCondition inPropertyCondition, ConditionOperator inOperator)
		{
			if (inPropertyCondition == null)
				return;

			ConditionOperator addOperator = inOperator;

			if (conditions.ConditionsCount == 0)
			{
				if (inPropertyCondition is PropertyMixedCondition)
				{
					InitializeFromConditions(inPropertyCondition);
					return;
				}
				else
				{
					addOperator = ConditionOperator.None;
				}
			}
			else if (inOperator == ConditionOperator.None)
			{
				addOperator = ConditionOperator.And;
			}

			conditions.AddCondition(inPropertyCondition, addOperator);
			conditions.UpdateGroupingLevelAndIndexes();

			InitializeFromConditions(conditions);
		}

		/// <summary>
		/// Walks the tree depth-first in child order, adding one row per field condition, so row
		/// order follows tree order. And and Or conditions pass their own operator to every child;
		/// a group passes the operator it received to its first child and, for each later child,
		/// the operator it stores for that child.
		/// </summary>
		private void CreateConditionRows(PropertyCondition inPropertyCondition, ConditionOperator inOperator)
		{
			PropertyAndCondition andPropertyCondition = inPropertyCondition as PropertyAndCondition;
			if (andPropertyCondition != null)
			{
				for (int j = 0; j < andPropertyCondition.Conditions.Count; j++)
				{
					CreateConditionRows(andPropertyCondition.Conditions[j], ConditionOperator.And);
				}
				return;
			}

			PropertyOrCondition orPropertyCondition = inPropertyCondition as PropertyOrCondition;
			if (orPropertyCondition != null)
			{
				for (int j = 0; j < orPropertyCondition.Conditions.Count; j++)
				{
					CreateConditionRows(orPropertyCondition.Conditions[j], ConditionOperator.Or);
				}
				return;
			}

			PropertyMixedCondition mixedPropertyCondition = inPropertyCondition as PropertyMixedCondition;
			if (mixedPropertyCondition != null)
			{
				// The root is not a group of its own and gets no bracket.
				if (mixedPropertyCondition != conditions)
				{
					groupingConditions.Add(mixedPropertyCondition);
				}

				for (int j = 0; j < mixedPropertyCondition.Conditions.Count; j++)
				{
					PropertyCondition condition = mixedPropertyCondition.Conditions[j];
					if (j == 0)
					{
						CreateConditionRows(condition, inOperator);
					}
					else
					{
						CreateConditionRows(condition, mixedPropertyCondition.GetConditionOperator(condition));
					}
				}
				return;
			}

			PropertyFieldCondition propertyFieldCondition = inPropertyCondition as PropertyFieldCondition;
			if (propertyFieldCondition != null)
			{
				IPropertyDefinition mProp = null;
				if (propertyFieldCondition.PropertyDefinition != null)
				{
					mProp = propertyFieldCondition.PropertyDefinition as IPropertyDefinition;
				}
				// The returned row index becomes the condition's RowIndex, tying the tree node to
				// its grid row; a null definition gives -1.
				propertyFieldCondition.RowIndex = AddRow(
					mProp,
					propertyFieldCondition.PropertyOperator,
					propertyFieldCondition.Value,
					inOperator);
				return;
			}
		}

		/// <summary>
		/// Builds a condition from the row's cells, or returns null when the property or operator
		/// cell is empty. Date-time properties are compared by whole day, so the value is widened
		/// to the bounds of its day; other types yield a single field condition holding the cell's
		/// value.
		/// </summary>
		private PropertyCondition GetConditionFromRow(DataGridViewRow inRow)
		{
			System.Windows.Forms.DataGridViewCell propertyCell = inRow.Cells[propertyColumnIndex];
			if (propertyCell == null) return null;

			IPropertyDefinition property = propertyCell.Value as IPropertyDefinition;
			if (property == null) return null;

			System.Windows.Forms.DataGridViewCell propertyOperatorCell = inRow.Cells[propertyOperatorColumnIndex];
			if (propertyOperatorCell.Value == null) return null;
			// The cell holds a boxed int, which must be unboxed as int before it is narrowed to
			// byte and cast to the enum.
			PropertyOperator propertyOperator = (PropertyOperator)(byte)(int)propertyOperatorCell.Value;

			System.Windows.Forms.DataGridViewCell propertyValueCell = inRow.Cells[propertyValueColumnIndex];
			// An empty text cell gets an empty TextProperty or LocalizableTextProperty, so the
			// condition carries a value of the right type instead of null.
			if (propertyValueCell is DataGridViewTextBoxCell && propertyValueCell.Value == null)
			{
				if (propertyValueCell.ValueType == typeof(TextProperty))
				{
					propertyValueCell.Value = new TextProperty("");
				}
				else if(propertyValueCell.ValueType == typeof(LocalizableTextProperty))
				{
					propertyValueCell.Value = new LocalizableTextProperty("");
				}
			}

			PropertyCondition propertyCondition = null;
			if (property.Type.TypeId == PropertyTypeId.DateTime)
			{
				if (propertyValueCell.Value == null || !(propertyValueCell.Value is DateTimeProperty))
				{
					propertyCondition = new PropertyFieldCondition(property, propertyOperator, null);
				}
				else
				{
					DateTimeProperty value = propertyValueCell.Value as DateTimeProperty;
					DateTime valueDateTime = value.Value;

					// valueDateTimeDay is midnight at the start of the value's day and
					// valueDateTimeDayEnd the last millisecond of that day; for a value at 14:30
					// they are 00:00:00.000 and 23:59:59.999 of the same day.
					DateTime valueDateTimeDay = new DateTime(valueDateTime.Year, valueDateTime.Month, valueDateTime.Day, 0, 0, 0);
					DateTime valueDateTimeDayEnd = valueDateTimeDay.Add(new TimeSpan(0, 23, 59, 59, 999));

					// Equals becomes a group matching from midnight of the day up to, but
					// excluding, midnight of the next day, so any time within the day matches.
					if (propertyOperator == PropertyOperator.Equals)
					{
						PropertyMixedCondition logicalCondition = new PropertyMixedCondition();
						PropertyFieldCondition condition1 = new PropertyFieldCondition(
							property, PropertyOperator.GreaterThanOrEquals, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDay, DateTimeFormatFlags.Date)));
						logicalCondition.AddCondition(condition1);
						valueDateTimeDayEnd = valueDateTimeDay.Add(new TimeSpan(1, 0, 0, 0));
						PropertyFieldCondition condition2 = new PropertyFieldCondition(
							property,	PropertyOperator.LessThan, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDayEnd, DateTimeFormatFlags.Date)));
						logicalCondition.AddCondition(condition2, ConditionOperator.And);
						propertyCondition = logicalCondition;
					}
					else if (propertyOperator == PropertyOperator.Different)
					{
						// Different is the complement: before the day's midnight, or at or after
						// the next midnight.
						PropertyMixedCondition logicalCondition = new PropertyMixedCondition();
						PropertyFieldCondition condition1 = new PropertyFieldCondition(
							property, PropertyOperator.LessThan, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDay, DateTimeFormatFlags.Date)));
						logicalCondition.AddCondition(condition1);
						valueDateTimeDayEnd = valueDateTimeDay.Add(new TimeSpan(1, 0, 0, 0));
						PropertyFieldCondition condition2 = new PropertyFieldCondition(
							property,	PropertyOperator.GreaterThanOrEquals, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDayEnd, DateTimeFormatFlags.Date)));
						logicalCondition.AddCondition(condition2, ConditionOperator.Or);
						propertyCondition = logicalCondition;
					}
					else if (propertyOperator == PropertyOperator.GreaterThan)
					{
						// GreaterThan compares against the day's last millisecond, so later times
						// on the same day do not match; LessThanOrEquals below uses the same bound
						// so all of that day matches.
						propertyCondition = new PropertyFieldCondition(
							property, PropertyOperator.GreaterThan, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDayEnd, DateTimeFormatFlags.Date)));
					}
					else if (propertyOperator == PropertyOperator.GreaterThanOrEquals)
					{
						propertyCondition = new PropertyFieldCondition(
							property, PropertyOperator.GreaterThanOrEquals, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDay, DateTimeFormatFlags.Date)));
					}
					else if (propertyOperator == PropertyOperator.LessThan)
					{
						propertyCondition = new PropertyFieldCondition(
							property, PropertyOperator.LessThan, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDay, DateTimeFormatFlags.Date)));
					}
					else if (propertyOperator == PropertyOperator.LessThanOrEquals)
					{
						propertyCondition = new PropertyFieldCondition(
							property, PropertyOperator.LessThanOrEquals, new DateTimeProperty(new DateTimeWithFormat(valueDateTimeDayEnd, DateTimeFormatFlags.Date)));
					}
					else
					{
						// Any other operator yields null, which OnCellValueChanged then stores
						// nowhere.
						propertyCondition = null;
					}
				}
			}
			else
			{
				propertyCondition = new PropertyFieldCondition(property, propertyOperator, (Property)propertyValueCell.Value);
			}

			return propertyCondition;
		}

		/// <summary>
		/// Reads the joining operator of a row; an empty cell, as on row 0, gives None.
		/// </summary>
		private ConditionOperator GetConditionOperatorFromRow(DataGridViewRow inRow)
		{
			System.Windows.Forms.DataGridViewCell c = inRow.Cells[conditionOperatorColumnIndex];
			ConditionOperator cop;
			if (c.Value == null)
			{
				cop = ConditionOperator.None;
			}
			else
			{
				ComboBoxEnum comboBoxConditionOperator = new ComboBoxEnum();
				comboBoxConditionOperator.EnumTypeFullName = typeof(ConditionOperator).FullName;
				comboBoxConditionOperator.MinimumValue = (int)ConditionOperator.None;
				comboBoxConditionOperator.SelectedValue = (int)c.Value;
				cop = (ConditionOperator)(byte)comboBoxConditionOperator.SelectedValue;
			}
			return cop;
		}

		/// <summary>
		/// Hooks TextChanged on text box and date picker editors so typing sets needsRefresh;
		/// OnCellEndEdit removes the hook.
		/// </summary>
		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			base.OnEditingControlShowing(e);

			currentTextBox = this.EditingControl as TextBox;
			if (currentTextBox != null)
			{
				currentTextBox.TextChanged += new EventHandler(control_TextChanged);
			}

			currentDateTimePicker = this.EditingControl as DateTimePicker;
			if (currentDateTimePicker != null)
			{
				currentDateTimePicker.TextChanged += new EventHandler(control_TextChanged);
			}
		}

		/// <summary>
		/// Dissolves a group: removes it from its parent and reinserts each child there with the
		/// operator read from the child's row (a field's own row, or a subgroup's first row), then
		/// rebuilds the grid and raises RowsUnGrouped. The operators are read before
		/// InitializeFromConditions, while the stored row indexes still match the grid.
		/// </summary>
		private void UngroupCondition(PropertyMixedCondition inGroup)
		{
			PropertyMixedCondition mixedParent = this.SearchParentCondition(conditions, inGroup);

			mixedParent.RemoveCondition(inGroup);

			ConditionOperator cop = ConditionOperator.None;
			// A group starting at row 0 has no operator of its own, so the operator on the row
			// just after the group is put at the front of the parent's operator list when it is
			// not None.
			if (inGroup.FirstRowIndex == 0)
			{
				// insert at the beginning of the list
				ConditionOperator bcop = this.GetConditionOperatorFromRow((DataGridViewRow)Rows[inGroup.LastRowIndex + 1]);
				if (bcop != ConditionOperator.None)
				{
					mixedParent.ConditionOperators.Insert(0, bcop);
				}
			}
			for (int i = 0; i < inGroup.Conditions.Count; i++)
			{
				PropertyCondition child = inGroup.Conditions[i];
				PropertyFieldCondition fieldChild = child as PropertyFieldCondition;
				if (fieldChild != null)
				{
					cop = this.GetConditionOperatorFromRow((DataGridViewRow)Rows[fieldChild.RowIndex]);
				}
				PropertyMixedCondition mixedChild = child as PropertyMixedCondition;
				if (mixedChild != null)
				{
					cop = this.GetConditionOperatorFromRow((DataGridViewRow)Rows[mixedChild.FirstRowIndex]);
				}
				mixedParent.InsertCondition(
					child,
					cop);
			}

			conditions.UpdateGroupingLevelAndIndexes();
			InitializeFromConditions(conditions);
			this.Invalidate();
			OnRowsUnGrouped();
		}

		/// <summary>
		/// Builds and shows a context menu for the clicked row. When at most one row is selected,
		/// only the clicked row is selected, while a wider selection is kept so the actions apply
		/// to it. Group appears only when the selection can be grouped, Ungroup only when it
		/// exactly matches a group, and Delete whenever rows are selected; no menu opens when no
		/// item applies.
		/// </summary>
		protected void BuildRowContextMenu(int inRowIndex)
		{
			//deselect all the rows
			if (this.SelectedRows == null || this.SelectedRows.Count <= 1)
			{
				this.ClearSelection();
				this.Rows[inRowIndex].Selected = true;
			}

			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

			System.Resources.ResourceManager r = new System.Resources.ResourceManager(typeof(ConditionDataGridView));

			if (this.CanGroupSelectedConditions)
			{
				ToolStripMenuItem itemGroup = new ToolStripMenuItem();
				itemGroup.Text = r.GetString("Group Conditions");
				itemGroup.Click += new System.EventHandler(this.GroupConditionsMenuItem_Click);
				contextMenuStrip.Items.Add(itemGroup);
			}

			if (this.CanUngroupSelectedConditions)
			{
				ToolStripMenuItem itemUngroup = new ToolStripMenuItem();
				itemUngroup.Text = r.GetString("Ungroup Conditions");
				itemUngroup.Click += new System.EventHandler(this.UngroupConditionsMenuItem_Click);
				contextMenuStrip.Items.Add(itemUngroup);
			}

			if (this.SelectedRows != null && this.SelectedRows.Count > 0)
			{
				ToolStripMenuItem itemDelete = new ToolStripMenuItem();
				itemDelete.Text = WX.Resources.Manager.GetString("Delete");
				itemDelete.Click += new System.EventHandler(this.DeleteConditionsMenuItem_Click);
				contextMenuStrip.Items.Add(itemDelete);
			}

			if (contextMenuStrip.Items.Count > 0)
			{
				contextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
			}
		}

		/// <summary>
		/// Moves the selected conditions out of their shared parent into a new group, inserts that
		/// group back into the parent and rebuilds. The first member gets None and later members
		/// the operator from their grid row, a subgroup using its first row. Reached only from the
		/// menu item that exists while CanGroupSelectedConditions holds, so the list is not null
		/// here.
		/// </summary>
		private void GroupConditionsMenuItem_Click(object sender, EventArgs e)
		{
			List<PropertyCondition> selectedConditions = this.GroupableConditions;
			PropertyMixedCondition conditionParent = this.SearchParentCondition(conditions, selectedConditions[0]);
			foreach (PropertyCondition childCondition in selectedConditions)
			{
				conditionParent.RemoveCondition(childCondition);
			}
			// create new mixed condition on the fly
			PropertyMixedCondition mixedCondition = new PropertyMixedCondition();

			ConditionOperator cop = ConditionOperator.None;
			foreach (PropertyCondition condition in selectedConditions)
			{
				PropertyFieldCondition fieldCondition = condition as PropertyFieldCondition;
				if (fieldCondition != null)
				{
					// get selected operator:
					if (mixedCondition.Conditions.Count == 0)
					{
						cop = ConditionOperator.None;
					}
					else
					{
						cop = this.GetConditionOperatorFromRow((DataGridViewRow)Rows[fieldCondition.RowIndex]);
					}
				}
				PropertyMixedCondition subMixedCondition = condition as PropertyMixedCondition;
				if (subMixedCondition != null)
				{
					if (mixedCondition.Conditions.Count == 0)
					{
						cop = ConditionOperator.None;
					}
					else
					{
						cop = this.GetConditionOperatorFromRow((DataGridViewRow)Rows[subMixedCondition.FirstRowIndex]);
					}
				}
				mixedCondition.AddCondition(condition, cop);
			}
			// Computes the new group's row range from its members' row indexes; the following
			// lines depend on it.
			mixedCondition.UpdateGroupingLevelAndIndexes();

			// The group's joining operator comes from its first row, or, when it starts at row 0
			// and so has none, from the row just after it. Example: grouping rows 1 and 2 reads
			// row 1's operator; grouping rows 0 and 1 reads row 2's.
			int displayedConditionIndex = 0;
			if (mixedCondition.FirstRowIndex == 0)
			{
				displayedConditionIndex = mixedCondition.LastRowIndex + 1;
			}
			else
			{
				displayedConditionIndex = mixedCondition.FirstRowIndex;
			}

			// insert new mixed condition into last parent
			conditionParent.InsertCondition(
				mixedCondition,
				this.GetConditionOperatorFromRow((DataGridViewRow)Rows[displayedConditionIndex]));

			// refresh display
			InitializeFromConditions(conditions);
			this.Invalidate();

			OnRowsGrouped();
		}

		/// <summary>
		/// Deletes the conditions of every selected row, raises RowsRemoved with the first
		/// collected index and the number of rows, and rebuilds the grid from the pruned tree.
		/// </summary>
		private void DeleteConditionsMenuItem_Click(object sender, EventArgs e)
		{
			IntList rowsChosenForRemoval = new IntList();
			foreach (DataGridViewRow row in this.SelectedRows)
			{
				rowsChosenForRemoval.Add(row.Index);
			}

			foreach (int rowIndex in rowsChosenForRemoval)
			{
				RemoveFieldCondition(rowIndex);
			}
			this.OnRowsRemoved(new DataGridViewRowsRemovedEventArgs(rowsChosenForRemoval[0], rowsChosenForRemoval.Count));
			InitializeFromConditions(this.conditions);
		}

		private void UngroupConditionsMenuItem_Click(object sender, EventArgs e)
		{
			UngroupCondition(this.SelectedGroup);
		}

		private void control_TextChanged(object sender, EventArgs e)
		{
			needsRefresh = true;
		}

		/// <summary>
		/// Editing of the condition operator on row 0 is cancelled, since the first condition has
		/// no predecessor to join.
		/// </summary>
		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);

			System.Windows.Forms.DataGridViewCell cell = this.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.RowIndex == 0
							&& e.ColumnIndex == conditionOperatorColumnIndex)
			{
				e.Cancel = true;
				return;
			}
		}

		/// <summary>
		/// Unhooks the TextChanged handler attached in OnEditingControlShowing; removing a freshly
		/// created delegate works because delegates compare equal when target and method match.
		/// </summary>
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);

			if (addingRows) // used to avoid adding rows events handling
				return;

			if (currentTextBox != null)
			{
				currentTextBox.TextChanged -= new EventHandler(control_TextChanged);
				currentTextBox = null;
			}

			if (currentDateTimePicker != null)
			{
				currentDateTimePicker.TextChanged -= new EventHandler(control_TextChanged);
				currentDateTimePicker = null;
			}
		}

		/// <summary>
		/// Feeds an edited row back into the tree. A property change first retypes the row's
		/// operator and value cells, then the row is turned into a condition and stored by row
		/// index. A date-time Equals or Different row yields a two-part group whose parts are
		/// stored at consecutive row indexes starting from this row, after which the grid is
		/// rebuilt.
		/// </summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			try
			{
				if (addingRows) // used to avoid adding rows events handling
					return;

				DataGridViewRow inRow = (DataGridViewRow)Rows[e.RowIndex];

				// update properties
				if (propertyColumnIndex == e.ColumnIndex)
				{
					UpdateCellsTypes(inRow as DataGridViewRow);
				}

				PropertyCondition propertyCondition = this.GetConditionFromRow(inRow);
				PropertyFieldCondition fieldCondition = propertyCondition as PropertyFieldCondition;
				if (fieldCondition != null)
				{
					// first row, update its index number
					fieldCondition.RowIndex = e.RowIndex;
					// The row's current operator goes along with the condition; for an existing
					// row 0 it is not stored.
					this.AddOrUpdateFieldCondition(e.RowIndex, fieldCondition, this.GetConditionOperatorFromRow(inRow));
					return;
				}
				PropertyMixedCondition mixedCondition = propertyCondition as PropertyMixedCondition;
				if (mixedCondition != null)
				{
					// update last added row indexes
					for (int i = 0; i < mixedCondition.Conditions.Count; i++)
					{
						PropertyFieldCondition child = mixedCondition.Conditions[i] as PropertyFieldCondition;
						child.RowIndex = inRow.Index + i;
						ConditionOperator condition = ConditionOperator.None;
						// The first part takes the row's operator, or None on row 0; each later
						// part takes the operator the group stores before it, at
						// ConditionOperators[i - 1].
						if (i == 0)
						{
							if (inRow.Index == 0)
							{
								condition = ConditionOperator.None;
							}
							else
							{
								condition = this.GetConditionOperatorFromRow(inRow);
							}
						}
						else
						{
							condition = mixedCondition.ConditionOperators[i - 1];
						}
						this.AddOrUpdateFieldCondition(child.RowIndex, child, condition);
					}

					this.InitializeFromConditions(conditions);
				}
			}
			finally
			{
				// Runs in finally so the CellValueChanged event is raised even when the method
				// returns early, including while addingRows is set.
				base.OnCellValueChanged(e);
			}
		}

		protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseUp(e);

			// A right-click on a data row opens the context menu; clicks on the column header row
			// or the row header column go no further.
			if (e.Button == MouseButtons.Right && e.RowIndex != -1)
			{
				BuildRowContextMenu(e.RowIndex);
				return;
			}

			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			DataGridViewRow row = Rows[e.RowIndex] as DataGridViewRow;
			if (row != null)
			{
				System.Windows.Forms.DataGridViewCell cell = row.Cells[e.ColumnIndex];
				if (cell != null)
				{
					if (e.ColumnIndex == propertyColumnIndex)
					{
						SelectPropertyCommandCall(e);
					}

					// A condition operator cell on any row but the first is made editable when it
					// holds no And or Or value.
					if (e.ColumnIndex == conditionOperatorColumnIndex && Rows.Count >= 2 && e.RowIndex != 0)
					{
						System.Windows.Forms.DataGridViewCell conditionCell = row.Cells[conditionOperatorColumnIndex];
						if (conditionCell.Value == null || (int)conditionCell.Value < (int)ConditionOperator.And)
						{
							conditionCell.ReadOnly = false;
						}
					}
				}
			}

		}

		/// <summary>
		/// Called only by the default GetSelectPropertyCommand; derived classes override one of the
		/// two.
		/// </summary>
		protected virtual System.Collections.Generic.IEnumerable<IPropertyDefinition> GetPropertyDefinitions()
		{
			throw new NotImplementedException("GetPropertyDefinitions must be overridden because GetSelectPropertyCommand is not overridden.");
		}

		protected virtual SelectPropertyCommand GetSelectPropertyCommand()
		{
			SelectPropertyCommand selectPropertyCommand = new SelectPropertyCommand();
			selectPropertyCommand.PropertyDefinitions = GetPropertyDefinitions();
			return selectPropertyCommand;
		}

		/// <summary>
		/// Lets the user pick a property for the clicked button cell. A chosen identifier is
		/// resolved through GetPropertyDefinition and written to the cell, which raises
		/// OnCellValueChanged and retypes the row. Cancelling on a row without a property removes
		/// that row's condition and rebuilds.
		/// </summary>
		protected virtual void SelectPropertyCommandCall(DataGridViewCellMouseEventArgs e)
		{
			DataGridViewRow row = Rows[e.RowIndex] as DataGridViewRow;
			if (row == null) return;

			System.Windows.Forms.DataGridViewButtonCell cell = row.Cells[e.ColumnIndex] as System.Windows.Forms.DataGridViewButtonCell;
			if (cell == null) return;

			SelectPropertyCommand selectPropertyCommand = GetSelectPropertyCommand();
			selectPropertyCommand.DoInvoke();
			// Any identifier other than Gun.Empty is looked up; Gun.Empty takes the removal path
			// below.
			if (selectPropertyCommand.PropertyDefinitionIdentifier != Gun.Empty)
			{
				cell.Value = GetPropertyDefinition(selectPropertyCommand.PropertyDefinitionIdentifier);
			}
			else
			{
				// force row deletion
				if (row.Cells[2].Value == null)
				{
					// Position 2 is the property column in the order InitializeColumns creates, so
					// only rows still lacking a property are removed.
					RemoveFieldCondition(e.RowIndex);
					this.OnRowsRemoved(new DataGridViewRowsRemovedEventArgs(e.RowIndex, 1));
					InitializeFromConditions(this.Conditions);
				}
			}
		}

		/// <summary>
		/// Selected row indexes are collected before base.OnKeyDown runs, since the base handling
		/// of Delete can remove rows and change the selection; on Delete the collected rows'
		/// conditions are removed and the grid rebuilt.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			IntList rowsChosenForRemoval = new IntList();
			foreach (DataGridViewRow row in this.SelectedRows)
			{
				rowsChosenForRemoval.Add(row.Index);
			}

			base.OnKeyDown(e);

			if (e.KeyCode == Keys.Delete)
			{
				foreach (int rowIndex in rowsChosenForRemoval)
				{
					RemoveFieldCondition(rowIndex);
				}
				InitializeFromConditions(conditions);
			}
		}

		/// <summary>
		/// Brings a row's operator and value cells in line with the property now in its property
		/// cell. The operator cell gets a new combo template hiding the operators the property type
		/// rejects, and a current operator that becomes hidden is replaced by the first offered
		/// one. The value cell is replaced only when the property's type differs from the cell's
		/// current type, which drops the old value.
		/// </summary>
		protected void UpdateCellsTypes(DataGridViewRow inRow)
		{
			DataGridViewButtonCell propertyCell = inRow.Cells[propertyColumnIndex] as DataGridViewButtonCell;
			DataGridViewComboBoxCell propertyOperatorCell = inRow.Cells[propertyOperatorColumnIndex] as DataGridViewComboBoxCell;

			// The operator is read before the template changes; a row that yields no field
			// condition, such as a date-time Equals row, falls back to Equals.
			PropertyFieldCondition fieldCondition = GetConditionFromRow(inRow) as PropertyFieldCondition;
			PropertyOperator currentOperator = PropertyOperator.Equals;
			if (fieldCondition != null)
			{
				currentOperator = fieldCondition.PropertyOperator;
			}

			IDataGridViewGenericEditingControl comboBoxTemplatePropertyOperator = DataGridView.GetEditingControlTemplateForCell(propertyOperatorCell);

			IPropertyDefinition property = propertyCell.Value as IPropertyDefinition;
			if (property == null)
			{
				return;
			}

			ComboBoxEnum comboBoxPropertyOperator = comboBoxTemplatePropertyOperator as ComboBoxEnum;
			// Returns without change when the cell's current template is not a ComboBoxEnum.
			if (comboBoxPropertyOperator == null) return;

			ComboBoxEnum comboBoxPropertyOperatorNew = new ComboBoxEnum();
			comboBoxPropertyOperatorNew.EnumTypeFullName = typeof(PropertyOperator).FullName;
			comboBoxPropertyOperatorNew.MinimumValue = (int)PropertyOperator.Equals;
			comboBoxPropertyOperatorNew.SkippedValues.Clear();
			foreach (PropertyOperator mop in System.Enum.GetValues(typeof(PropertyOperator)))
			{
				if (!property.Type.AcceptsOperator(mop))
				{
					comboBoxPropertyOperatorNew.SkippedValues.AddIfNew((int)mop);
				}
			}

			propertyOperatorCell.EditingControlTemplate = comboBoxPropertyOperatorNew;
			comboBoxPropertyOperatorNew.SortsValues = false;
			if (comboBoxPropertyOperatorNew.SkippedValues.Contains((int)currentOperator))
			{
				// select the first option if currentOperator is not valid
				comboBoxPropertyOperatorNew.SelectedIndex = 0;
				propertyOperatorCell.Value = comboBoxPropertyOperatorNew.SelectedValue;
			}
			else
			{
				comboBoxPropertyOperatorNew.SelectedValue = (int)currentOperator;
				propertyOperatorCell.Value = (int)currentOperator;
			}

			// Only the two kinds of value cell this grid creates are retyped; any other cell is
			// left alone.
			if (!(inRow.Cells[propertyValueColumnIndex] is DynamicPropertyEditingControlCell) &&
							!(inRow.Cells[propertyValueColumnIndex] is DataGridViewBooleanPropertyCell))
			{
				return;
			}

			DynamicPropertyEditingControlCell propertyValueCell = inRow.Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell;
			DataGridViewBooleanPropertyCell booleanPropertyValueCell = inRow.Cells[propertyValueColumnIndex] as DataGridViewBooleanPropertyCell;

			PropertyType currentPropertyType;
			if (propertyValueCell != null)
			{
				currentPropertyType = propertyValueCell.PropertyType;

			}
			else
			{
				currentPropertyType = PropertyType.Boolean;
			}
			PropertyType selectedPropertyType = property.Type;

			if (currentPropertyType == selectedPropertyType)
				return;

			// Example: changing a row from a text property to a Boolean one installs a Boolean
			// cell defaulting to false; changing it back installs a dynamic cell of the new type
			// with a null value.
			if (selectedPropertyType == PropertyType.Boolean)
			{
				DataGridViewBooleanPropertyCell template = new DataGridViewBooleanPropertyCell();
				template.SetDefaultNewRowValue(new BooleanProperty(false));
				inRow.Cells[propertyValueColumnIndex] = template;
			}
			else
			{
				DynamicPropertyEditingControlCell template = new DynamicPropertyEditingControlCell();
				template.SetDefaultNewRowValue(null);
				template.Value = null;
				template.PropertyType = selectedPropertyType;
				inRow.Cells[propertyValueColumnIndex] = template;
			}
		}

		/// <summary>
		/// Handles selection changes in a combo box editor in column 0 and, like UpdateCellsTypes,
		/// swaps the row's value cell when the selected item's property type differs from the
		/// current one; the selected item must be an IPropertyDefinition for GetPropertyType to
		/// succeed.
		/// </summary>
		protected void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox c = sender as ComboBox;
			if (c.EditingControlDataGridView.CurrentCell == null || c.EditingControlDataGridView.CurrentCell.ColumnIndex != 0)
				return;

			if (c.SelectedIndex == -1)
				return;

			DynamicPropertyEditingControlCell propertyValueCell =
				c.EditingControlDataGridView.Rows[c.EditingControlRowIndex].Cells[propertyValueColumnIndex] as DynamicPropertyEditingControlCell;

			DataGridViewBooleanPropertyCell booleanPropertyValueCell =
				c.EditingControlDataGridView.Rows[c.EditingControlRowIndex].Cells[propertyValueColumnIndex] as DataGridViewBooleanPropertyCell;

			if (propertyValueCell == null && booleanPropertyValueCell == null)
				return;

			PropertyType currentPropertyType;
			if (propertyValueCell != null)
			{
				currentPropertyType = propertyValueCell.PropertyType;

			}
			else
			{
				currentPropertyType = PropertyType.Boolean;
			}
			PropertyType selectedPropertyType = GetPropertyType(c.SelectedItem);

			if (currentPropertyType == selectedPropertyType)
				return;

			int rowIndex = c.EditingControlDataGridView.CurrentCell.RowIndex;
			if (selectedPropertyType == PropertyType.Boolean)
			{
				DataGridViewBooleanPropertyCell template = new DataGridViewBooleanPropertyCell();
				template.SetDefaultNewRowValue(new BooleanProperty(false));
				DataGridViewRow dataGridViewRow = (DataGridViewRow)Rows[rowIndex];
				if (dataGridViewRow != null)
				{
					dataGridViewRow.Cells[propertyValueColumnIndex] = template;
				}
			}
			else
			{
				DynamicPropertyEditingControlCell template = new DynamicPropertyEditingControlCell();
				template.SetDefaultNewRowValue(null);
				template.Value = null;
				template.PropertyType = selectedPropertyType;
				DataGridViewRow dataGridViewRow = (DataGridViewRow)Rows[rowIndex];
				if (dataGridViewRow != null)
				{
					dataGridViewRow.Cells[propertyValueColumnIndex] = template;
				}
			}
		}

		#region DataGridView events

		private void ConditionDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// in this method we catch all errors in cells merely to avoid crashes
		}

		/// <summary>
		/// Hooks ComboBox_SelectedIndexChanged only for editors in column 0, which must then be a
		/// ComboBox or the cast throws.
		/// </summary>
		private void ConditionDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (this.CurrentCell == null || this.CurrentCell.ColumnIndex != 0)
				return;

			// see http://forums.microsoft.com/MSDN/ShowPost.aspx?PostID=1520777&SiteID=1 : "there is a problem with comboboxes and datagridviews"
			((System.Windows.Forms.ComboBox)e.Control).SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
		}

		/// <summary>
		/// Sets default joining operators for rows added outside a rebuild: the first row gets None
		/// and becomes read-only, and once more than two rows exist, the row before the added one
		/// gets And when its operator is empty or below And.
		/// </summary>
		private void ConditionDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (addingRows)
				return;

			DataGridViewRow row = (DataGridViewRow)Rows[e.RowIndex];
			if (row.Cells.Count < 2)
				return;

			System.Windows.Forms.DataGridViewCell lastRowConditionCell = row.Cells[conditionOperatorColumnIndex];
			if (e.RowIndex == 0)
			{
				lastRowConditionCell.Value = (int)ConditionOperator.None;
				lastRowConditionCell.ReadOnly = true;
				return;
			}
			// Example: when row 2 is added and the grid then holds three rows, row 1's operator
			// becomes And if it was empty.
			if (Rows.Count > 2)
			{
				// get last added line (if any)
				System.Windows.Forms.DataGridViewCell editableRowConditionCell = Rows[e.RowIndex - 1].Cells[conditionOperatorColumnIndex];
				if (editableRowConditionCell.Value == null || (int)editableRowConditionCell.Value < (int)ConditionOperator.And)
				{
					editableRowConditionCell.Value = (int)ConditionOperator.And;
				}
			}
		}
		#endregion

		#region Draw custom symbols
		/// <summary>
		/// Paints the grouping column itself: fills the cell with its back color, then draws a
		/// bracket for each group whose vertical line sits (GroupingLevel + 1) * groupingStep
		/// pixels left of the cell's right edge, so deeper groups are drawn further left. Example:
		/// a level-0 group's line is 10 pixels from the edge, a level-1 group's 20.
		/// </summary>
		private void ConditionDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex == 0 && e.RowIndex >= 0)
			{
				using (Brush gridBrush = new SolidBrush(this.GridColor))
				using (Brush backColorBrush = new SolidBrush(e.CellStyle.BackColor))
				{
					e.Graphics.FillRectangle(backColorBrush, e.CellBounds);

					foreach (PropertyMixedCondition c in groupingConditions)
					{
						if (c != conditions)
						{
							// The opening row draws a stroke inward from the right edge near the
							// top and then down; the last row mirrors it at the bottom, and rows
							// between get only the vertical line. A group on a single row meets
							// both the first and last cases.
							if (c.FirstRowIndex == e.RowIndex)
							{
								Point upperPoint = new Point(e.CellBounds.Right, e.CellBounds.Top + symbolMargin);
								Point middlePoint = new Point(e.CellBounds.Right - (c.GroupingLevel + 1) * groupingStep, upperPoint.Y);
								Point bottomPoint = new Point(middlePoint.X, e.CellBounds.Bottom);
								e.Graphics.DrawLine(Pens.Black, upperPoint, middlePoint);
								e.Graphics.DrawLine(Pens.Black, middlePoint, bottomPoint);
							}
							if (e.RowIndex > c.FirstRowIndex && e.RowIndex < c.LastRowIndex)
							{
								Point upperPoint = new Point(e.CellBounds.Right - (c.GroupingLevel + 1) * groupingStep, e.CellBounds.Top);
								Point bottomPoint = new Point(upperPoint.X, e.CellBounds.Bottom);
								e.Graphics.DrawLine(Pens.Black, upperPoint, bottomPoint);
							}
							if (c.LastRowIndex == e.RowIndex)
							{
								Point upperPoint = new Point(e.CellBounds.Right - (c.GroupingLevel + 1) * groupingStep, e.CellBounds.Top);
								Point middlePoint = new Point(upperPoint.X, e.CellBounds.Bottom - symbolMargin);
								Point bottomPoint = new Point(e.CellBounds.Right, middlePoint.Y);
								e.Graphics.DrawLine(Pens.Black, upperPoint, middlePoint);
								e.Graphics.DrawLine(Pens.Black, middlePoint, bottomPoint);
							}
						}
					}
					// Marking the event handled stops the default painting of these cells, so
					// their own content is not drawn.
					e.Handled = true;
				}
			}
		}
		#endregion
	}
}
