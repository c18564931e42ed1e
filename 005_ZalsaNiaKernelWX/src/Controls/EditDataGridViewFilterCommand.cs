/*
 * Shows a modal box for one grid column's filter: a drop-down of conditions, a text box for the
 * condition value and a checked list of the values met in the column. The constructor takes the
 * current state, replacing null sets and lists with empty ones, and Invoke builds and shows the
 * box. On OK the three results are rebuilt from the box and exposed through FilteringValues,
 * CurrentCondition and ConditionValues; otherwise NotifyCancel is called and they keep their
 * initial values.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Edits the filter of a grid column: the values of the column to keep (checked among the values met in it) and
	/// a condition with its value. Canceled when the edit box is closed without OK.
	/// </summary>
	internal sealed class EditDataGridViewFilterCommand : MenuCommand
	{
		#region Fields

		private readonly string headerText;
		private readonly Set<string> valuesCache;
		private readonly DataGridViewFilterCondition conditions;
		private Set<string> filteringValues;
		private DataGridViewFilterCondition currentCondition;
		private List<object> conditionValues;

		#endregion Fields

		#region Constructors

		public EditDataGridViewFilterCommand(string inHeaderText, Set<string> inFilteringValues, Set<string> inValuesCache, DataGridViewFilterCondition inConditions, DataGridViewFilterCondition inCurrentCondition, List<object> inConditionValues)
		{
			headerText = inHeaderText;
			filteringValues = inFilteringValues ?? new Set<string>();
			valuesCache = inValuesCache ?? new Set<string>();
			conditions = inConditions;
			currentCondition = inCurrentCondition;
			conditionValues = inConditionValues ?? new List<object>();
		}

		#endregion Constructors

		#region Properties

		/// <summary>The values kept by the filter.</summary>
		public Set<string> FilteringValues
		{
			get { return filteringValues; }
		}

		public DataGridViewFilterCondition CurrentCondition
		{
			get { return currentCondition; }
		}

		/// <summary>The value of the condition (none or one).</summary>
		public List<object> ConditionValues
		{
			get { return conditionValues; }
		}

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}

		#endregion Properties

		#region Methods

		protected override void Invoke()
		{
			using (Form lForm = new Form { Text = headerText, FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, Width = 280, Height = 360 })
			{
				System.Windows.Forms.ComboBox lConditionBox = new System.Windows.Forms.ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
				lConditionBox.Items.Add(DataGridViewFilterCondition.None);
				foreach (DataGridViewFilterCondition lCondition in Enum.GetValues(typeof(DataGridViewFilterCondition)))
				{
					// Each enum value other than None is offered when all its bits are set in
					// conditions, in enum order after None, which is always offered first.
					if (lCondition != DataGridViewFilterCondition.None && (conditions & lCondition) == lCondition)
					{
						lConditionBox.Items.Add(lCondition);
					}
				}
				// A current condition the column does not offer falls back to None.
				lConditionBox.SelectedItem = lConditionBox.Items.Contains(currentCondition) ? (object)currentCondition : DataGridViewFilterCondition.None;
				// Only the first condition value is shown, converted to text.
				System.Windows.Forms.TextBox lValueBox = new System.Windows.Forms.TextBox { Dock = DockStyle.Top, Text = conditionValues.Count > 0 ? Convert.ToString(conditionValues[0]) : string.Empty };
				CheckedListBox lValuesBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
				foreach (string lValue in valuesCache)
				{
					// Each cached value is listed once, checked when the current filter keeps it.
					lValuesBox.Items.Add(lValue, filteringValues.Contains(lValue));
				}
				FlowLayoutPanel lButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				System.Windows.Forms.Button lCancel = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				System.Windows.Forms.Button lOK = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK };
				lButtons.Controls.Add(lCancel);
				lButtons.Controls.Add(lOK);
				// The fill list is added first and the buttons last, so docking places the buttons
				// at the bottom, then the condition box and the value box at the top with the
				// condition box above, and the list takes the space left.
				lForm.Controls.Add(lValuesBox);
				lForm.Controls.Add(lValueBox);
				lForm.Controls.Add(lConditionBox);
				lForm.Controls.Add(lButtons);
				lForm.AcceptButton = lOK;
				lForm.CancelButton = lCancel;

				if (lForm.ShowDialog() != DialogResult.OK)
				{
					NotifyCancel();
					return;
				}

				// New instances replace the fields, so the set and list given to the constructor
				// are not changed.
				filteringValues = new Set<string>();
				foreach (string lValue in lValuesBox.CheckedItems)
				{
					filteringValues.Add(lValue);
				}
				currentCondition = (DataGridViewFilterCondition)lConditionBox.SelectedItem;
				conditionValues = new List<object>();
				// The value is kept as the typed string, and only for a real condition with
				// non-empty text, so None always ends with no condition value.
				if (currentCondition != DataGridViewFilterCondition.None && lValueBox.Text.Length > 0)
				{
					conditionValues.Add(lValueBox.Text);
				}
			}
		}

		#endregion Methods
	}
}
