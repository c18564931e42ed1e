/*
 * Lets a user filter one grid column in two ways: by ticking the distinct values it holds, or by
 * choosing a condition with an operand typed as text, a number or a date. The constructor seeds a
 * per-value check map from the caller's current filter, then PopulateValues builds the list and
 * PopulateCondition builds the condition combo. ItemChecked and search events keep the list and
 * map in step. On accept, OnAccepted writes the results back into the filteringValues and
 * conditionValues collections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	internal partial class DataGridViewFilterDialog : DialogBox
	{
		private enum SelectType
		{
			All,
			None
		}
		
		private String columnName;
		/// <summary>
		/// Values that pass the filter; empty means no value filter, since OnAccepted empties it
		/// when every value is ticked.
		/// </summary>
		private Set<String> filteringValues;
		private Set<String> values;
		/// <summary>
		/// Checked state for each distinct value, kept apart from the list so ticks survive when a
		/// search hides rows.
		/// </summary>
		private Dictionary<String, Boolean> valuesChecked;
		private DataGridViewFilterCondition generalFilterCondition;
		private DataGridViewFilterCondition currentFilterCondition;
		private IList<Object> conditionValues;
		
		public DataGridViewFilterDialog(Command inCommand, String inColumnName, Set<String> inFilteringValues, Set<String> inValues, DataGridViewFilterCondition inGeneralFilterCondition, DataGridViewFilterCondition inCurrentFilterCondition, IList<Object> inConditionValues):
			base(inCommand)
		{
			InitializeComponent();
			if (inGeneralFilterCondition == DataGridViewFilterType.DateTime)
			{
				textBoxConditionFirst.IsShown = false;
				dateTimePickerConditionFirst.IsShown = true;
			}
			else
			{
				textBoxConditionFirst.IsShown = true;
				dateTimePickerConditionFirst.IsShown = false;
			}
			// values and inConditionValues must not be null, because values.Count and
			// conditionValues.Count are read without checks.
			this.filteringValues = inFilteringValues ?? new Set<String>();
			this.values = inValues;
			valuesChecked = new Dictionary<String, Boolean>(values.Count);
			foreach (String value in values)
			{
				valuesChecked.Add(value, filteringValues.Contains(value));
			}
			textBoxValuesSearch.WaterMarkTextAlign = HorizontalAlignment.Left;
			textBoxValuesSearch.ShowClearTextButton = true;
			listViewValues.CheckBoxes = true;
			listViewValues.View = View.Details;
			columnHeaderValue.Width = listViewValues.Width;
			PopulateValues();
			this.columnName = inColumnName;
			generalFilterCondition = inGeneralFilterCondition;
			currentFilterCondition = inCurrentFilterCondition;
			this.conditionValues = inConditionValues;
			labelCondition.Text = ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "{0}:", columnName);
			comboBoxEnumCondition.MinimumValue = 0;
			comboBoxEnumCondition.MaximumValue = int.MaxValue;
			comboBoxEnumCondition.PresetsValue = false;
			comboBoxEnumCondition.SortsValues = false;
			comboBoxEnumCondition.EnumTypeFullName = typeof(DataGridViewFilterCondition).FullName;
			comboBoxEnumCondition.SelectedValueChanged += ComboBoxEnumCondition_SelectedValueChanged;
			textBoxConditionFirst.WaterMarkTextAlign = HorizontalAlignment.Left;
			// Runs last because it reads generalFilterCondition, currentFilterCondition and
			// conditionValues, which are assigned just above.
			PopulateCondition();
		}

		private void ComboBoxEnumCondition_SelectedValueChanged(object sender, EventArgs e)
		{
			// Selecting the values 0, 1024 or 2048 disables both operand inputs; any other value
			// enables them.
			if (comboBoxEnumCondition.SelectedValue == 0 || comboBoxEnumCondition.SelectedValue == 1024 || comboBoxEnumCondition.SelectedValue == 2048)
			{
				textBoxConditionFirst.Enabled = false;
				dateTimePickerConditionFirst.Enabled = false;
			}
			else
			{
				textBoxConditionFirst.Enabled = true;
				dateTimePickerConditionFirst.Enabled = true;
			}
		}
		public DataGridViewFilterCondition CurrentFilterCondition
		{
			get {return currentFilterCondition;}
		}
		
		/// <summary>
		/// Rebuilds the list from the sorted keys, keeping those that contain the search text,
		/// ignoring case. "(All)" and "(None)" are inserted at indexes 0 and 1, which the other
		/// handlers rely on. The ItemChecked handler is detached while items are added so that
		/// pre-checked items do not fire it.
		/// </summary>
		private void PopulateValues()
		{
			listViewValues.BeginUpdate();
			listViewValues.ItemChecked -= listViewValues_ItemChecked;
			listViewValues.Items.Clear();
			ZalsaNia.Kernel.SX.Collections.Generic.List<String> keys = new ZalsaNia.Kernel.SX.Collections.Generic.List<String>(valuesChecked.Keys, false);
			keys.Sort();
			foreach (String value in keys)
			{
				if (String.IsNullOrEmpty(textBoxValuesSearch.Text) || (value.IndexOf(textBoxValuesSearch.Text, StringComparison.InvariantCultureIgnoreCase) != -1))
				{
					ListViewItem listViewItem = new ListViewItem(value);
					// A row's initial tick comes from filteringValues, not valuesChecked.
					listViewItem.Checked = filteringValues.Contains(value);
					listViewValues.Items.Add(listViewItem);
				}
			}
			ListViewItem noneItem = new ListViewItem(Resources.Manager.GetString("(None)"));
			noneItem.Tag = SelectType.None;
			listViewValues.Items.Insert(0, noneItem);
			ListViewItem allItem = new ListViewItem(Resources.Manager.GetString("(All)"));
			allItem.Tag = SelectType.All;
			listViewValues.Items.Insert(0, allItem);
			listViewValues.ItemChecked += listViewValues_ItemChecked;
			listViewValues.EndUpdate();
		}
		
		private void buttonClearFilter_Click(object sender, EventArgs e)
		{
			comboBoxEnumCondition.SelectedValue = 0;
			// If the text changes, textBoxValuesSearch_TextChanged repopulates the full list
			// before the next line indexes it.
			textBoxValuesSearch.Text = String.Empty;
			textBoxConditionFirst.Text = String.Empty;
			dateTimePickerConditionFirst.Value = DateTime.UtcNow;

			// Index 1 is "(None)", so checking it through the handler unticks every listed value.
			listViewValues.Items[1].Checked = true;
		}
		
		/// <summary>
		/// The handler detaches itself while it sets other items, so those changes do not re-enter
		/// it.
		/// </summary>
		private void listViewValues_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			listViewValues.ItemChecked -= listViewValues_ItemChecked;
			if (e.Item.Checked && (e.Item.Tag != null))
			{
				SelectType selectType = (SelectType)e.Item.Tag;
				// Only rows shown under the current search are changed and recorded in
				// valuesChecked.
				foreach (ListViewItem listViewItem in listViewValues.Items)
				{
					if (listViewItem.Tag != null)
						listViewItem.Checked = ((SelectType)listViewItem.Tag == selectType);
					else
					{
						listViewItem.Checked = (selectType == SelectType.All);
						valuesChecked[listViewItem.Text] = listViewItem.Checked;
					}
				}
			}
			else if (e.Item.Tag == null)
			{
				// shift counts how many of the two special rows are ticked, so CheckedItems minus
				// shift gives the ticked values. For example, with 3 value rows all ticked, 3
				// equals Items.Count - 2 = 3, so "(All)" is ticked.
				int shift = Convert.ToInt32(listViewValues.Items[0].Checked) + Convert.ToInt32(listViewValues.Items[1].Checked);
				if (listViewValues.CheckedItems.Count - shift == listViewValues.Items.Count - 2)
				{
					listViewValues.Items[0].Checked = true;
					listViewValues.Items[1].Checked = false;
				}
				else if ((listViewValues.CheckedItems.Count == 0) || (listViewValues.CheckedItems.Count - shift == 0))
				{
					listViewValues.Items[0].Checked = false;
					listViewValues.Items[1].Checked = true;
				}
				else
				{
					listViewValues.Items[0].Checked = false;
					listViewValues.Items[1].Checked = false;
				}
				valuesChecked[e.Item.Text] = e.Item.Checked;
			}
			listViewValues.ItemChecked += listViewValues_ItemChecked;
		}
		
		private void textBoxValuesSearch_TextChanged(object sender, EventArgs e)
		{
			PopulateValues();
		}
		
		private void PopulateCondition()
		{
			// Skips every nonzero enum value that shares no bit with generalFilterCondition. For
			// example, if the general value is 3, the value 4 is left out and 1 and 2 remain.
			IntList skippedValues = new IntList();
			System.Array dataGridViewFilterConditions = Enum.GetValues(typeof(DataGridViewFilterCondition));
			foreach (Int32 current in dataGridViewFilterConditions)
			{
				if (current != 0 && ((int)generalFilterCondition & current) == 0)
					skippedValues.Add(current);
			}
			comboBoxEnumCondition.SkippedValues = skippedValues;
			comboBoxEnumCondition.SelectedValue = (int)currentFilterCondition;
			if (conditionValues.Count == 0)
				return;
			// Only the first stored operand is shown, as text, even for dates.
			textBoxConditionFirst.Text = conditionValues[0].ToString();
		}
		
		/// <summary>
		/// Accepts any selection other than 0, 1024 or 2048. It also accepts 0 with an empty
		/// operand. Otherwise it rejects only a Number column whose operand does not parse as a
		/// double; for example, 1024 with the text "abc" is rejected.
		/// </summary>
		public override Boolean CanAccept(out String outError)
		{
			if (!base.CanAccept(out outError)) 
				return false;
			
			if ((comboBoxEnumCondition.SelectedValue != 0) && (comboBoxEnumCondition.SelectedValue != 1024) && (comboBoxEnumCondition.SelectedValue != 2048))
				return true;
			if ((comboBoxEnumCondition.SelectedValue == 0) && String.IsNullOrEmpty(textBoxConditionFirst.Text))
				return true;
			
			return (generalFilterCondition != DataGridViewFilterType.Number) || double.TryParse(textBoxConditionFirst.Text, out var temp);
		}
		
		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);
			// Rebuilt from valuesChecked, so values hidden by the search keep the ticks they were
			// given.
			filteringValues.Clear();
			foreach (String value in valuesChecked.Keys)
			{
				if (valuesChecked[value]) 
					filteringValues.Add(value);
			}
			if (filteringValues.Count == values.Count)
				filteringValues.Clear();
			currentFilterCondition = (DataGridViewFilterCondition)comboBoxEnumCondition.SelectedValue;
			// conditionValues receives at most one operand: the raw text, a parsed double (only
			// when the text is non-empty), or the picker's DateTime.
			conditionValues.Clear();
			if (comboBoxEnumCondition.SelectedValue != 0)
			{
				if (textBoxConditionFirst.IsShown)
				{
					if (generalFilterCondition == DataGridViewFilterType.Text)
						conditionValues.Add(textBoxConditionFirst.Text);
					else if (generalFilterCondition == DataGridViewFilterType.Number && !String.IsNullOrEmpty(textBoxConditionFirst.Text))
					{
						double.TryParse(textBoxConditionFirst.Text, out var num);
						conditionValues.Add(num);
					}
				}
				else if (dateTimePickerConditionFirst.IsShown && generalFilterCondition == DataGridViewFilterType.DateTime)
					conditionValues.Add(dateTimePickerConditionFirst.Value);
			}
		}
	}
}
