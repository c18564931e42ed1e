using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents conditions each joined to the previous one by its own operator, and/or, and
	/// grouped as in brackets by nesting. And binds tighter than or. Operator i joins condition i
	/// and condition i + 1. Editors show each field condition on a row: a group spans the rows of
	/// its fields.
	/// </summary>
	[Serializable]
	[Guid("0cccc888-5a97-4366-8561-e562bc437bfa")]
	public class PropertyMixedCondition : PropertyLogicalCondition
	{
		public PropertyMixedCondition()
		{
		}
		public PropertyMixedCondition(IReader inReader)
			: base(inReader)
		{
			conditionOperators = new ConditionOperatorList(inReader);
		}
		public PropertyMixedCondition(PropertyMixedCondition inOriginal)
			: base(inOriginal)
		{
			conditionOperators = new ConditionOperatorList(inOriginal.conditionOperators);
			firstRowIndex = inOriginal.firstRowIndex;
			lastRowIndex = inOriginal.lastRowIndex;
			groupingLevel = inOriginal.groupingLevel;
		}

		/// <summary>
		/// Gets the operators; operator i joins condition i and condition i + 1.
		/// </summary>
		public ConditionOperatorList ConditionOperators => conditionOperators;
		/// <summary>
		/// Gets the number of conditions.
		/// </summary>
		public int ConditionsCount => Conditions.Count;
		/// <summary>
		/// Gets the first row of the fields of the group.
		/// </summary>
		public int FirstRowIndex => firstRowIndex;
		/// <summary>
		/// Gets the last row of the fields of the group.
		/// </summary>
		public int LastRowIndex => lastRowIndex;
		/// <summary>
		/// Gets the depth of the group: 0 for the outermost one.
		/// </summary>
		public int GroupingLevel => groupingLevel;

		/// <inheritdoc />
		public override PropertyConditionType Type => PropertyConditionType.Mixed;

		/// <inheritdoc />
		public override void AddCondition(PropertyCondition inCondition, ConditionOperator inOperator)
		{
			if (Conditions.Count > 0)
			{
				conditionOperators.Add(inOperator);
			}
			base.AddCondition(inCondition, inOperator);
		}
		/// <summary>
		/// Inserts a condition at the place of its first row, joined to the previous condition by an
		/// operator; at the first place, the operator joining it to the next one must already be there.
		/// </summary>
		/// <param name="inCondition"> condition</param>
		/// <param name="inOperator"> operator joining it to the previous condition</param>
		public void InsertCondition(PropertyCondition inCondition, ConditionOperator inOperator)
		{
			int lIx = 0;
			while (lIx < Conditions.Count && GetFirstRowIndex(Conditions[lIx]) < GetFirstRowIndex(inCondition))
			{
				lIx++;
			}
			Conditions.Insert(lIx, inCondition);
			if (lIx > 0)
			{
				conditionOperators.Insert(lIx - 1, inOperator);
			}
		}
		/// <summary>
		/// Removes a condition with the operator joining it to the previous one (to the next one for the first).
		/// </summary>
		/// <param name="inCondition"> condition</param>
		public void RemoveCondition(PropertyCondition inCondition)
		{
			int lIx = Conditions.IndexOf(inCondition);
			if (lIx < 0)
			{
				return;
			}
			Conditions.RemoveAt(lIx);
			if (conditionOperators.Count > 0)
			{
				conditionOperators.RemoveAt(lIx == 0 ? 0 : lIx - 1);
			}
		}
		/// <summary>
		/// Gets the operator joining a condition to the previous one; None for the first.
		/// </summary>
		/// <param name="inCondition"> condition</param>
		/// <returns>operator</returns>
		public ConditionOperator GetConditionOperator(PropertyCondition inCondition)
		{
			int lIx = Conditions.IndexOf(inCondition);
			return lIx > 0 ? conditionOperators[lIx - 1] : ConditionOperator.None;
		}
		/// <summary>
		/// Sets the operator joining the condition starting at a row to the previous one.
		/// </summary>
		/// <param name="inRowIndex"> first row of the condition</param>
		/// <param name="inOperator"> operator</param>
		public void SetConditionOperator(int inRowIndex, ConditionOperator inOperator)
		{
			for (int i = 1; i < Conditions.Count; i++)
			{
				if (GetFirstRowIndex(Conditions[i]) == inRowIndex)
				{
					conditionOperators[i - 1] = inOperator;
				}
			}
		}
		/// <summary>
		/// Moves by an offset the rows of the fields, at any depth, from a row on.
		/// </summary>
		/// <param name="inRowIndex"> first row moved</param>
		/// <param name="inOffset"> offset</param>
		public void UpdateRowIndexesDeep(int inRowIndex, int inOffset)
		{
			List<PropertyFieldCondition> lFields = new List<PropertyFieldCondition>();
			GetDeepChildFieldConditions(lFields);
			foreach (PropertyFieldCondition lField in lFields)
			{
				if (lField.RowIndex >= inRowIndex)
				{
					lField.RowIndex += inOffset;
				}
			}
		}
		/// <summary>
		/// Sets the depth and the first and last rows of this group and of the groups in it, from the rows of the fields.
		/// </summary>
		public void UpdateGroupingLevelAndIndexes()
		{
			UpdateGroupingLevelAndIndexes(0);
		}
		/// <summary>
		/// Adds the field conditions at any depth to a list, in order.
		/// </summary>
		/// <param name="ioFieldConditions"> list</param>
		public void GetDeepChildFieldConditions(List<PropertyFieldCondition> ioFieldConditions)
		{
			foreach (PropertyCondition lCondition in Conditions)
			{
				if (lCondition is PropertyFieldCondition lField)
				{
					ioFieldConditions.Add(lField);
				}
				else if (lCondition is PropertyMixedCondition lMixed)
				{
					lMixed.GetDeepChildFieldConditions(ioFieldConditions);
				}
			}
		}

		/// <summary>
		/// Evaluates the conditions from left to right, and before or.
		/// </summary>
		public override bool IsSatisfiedBy(UniversalPropertyList inProperties)
		{
			bool lResult = false;
			bool lTerm = true;
			for (int i = 0; i < Conditions.Count; i++)
			{
				if (i > 0 && conditionOperators[i - 1] == ConditionOperator.Or)
				{
					lResult |= lTerm;
					lTerm = true;
				}
				lTerm = lTerm && Conditions[i].IsSatisfiedBy(inProperties);
			}
			return lResult || lTerm;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return new PropertyMixedCondition(this);
		}

		/// <inheritdoc />
		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			conditionOperators.Write(inWriter);
		}

		#region Private

		private void UpdateGroupingLevelAndIndexes(int inGroupingLevel)
		{
			groupingLevel = inGroupingLevel;
			foreach (PropertyCondition lCondition in Conditions)
			{
				(lCondition as PropertyMixedCondition)?.UpdateGroupingLevelAndIndexes(inGroupingLevel + 1);
			}
			firstRowIndex = Conditions.Count > 0 ? GetFirstRowIndex(Conditions[0]) : -1;
			lastRowIndex = Conditions.Count > 0 ? GetLastRowIndex(Conditions[Conditions.Count - 1]) : -1;
		}

		private static int GetFirstRowIndex(PropertyCondition inCondition)
		{
			return (inCondition as PropertyFieldCondition)?.RowIndex ?? ((PropertyMixedCondition)inCondition).firstRowIndex;
		}

		private static int GetLastRowIndex(PropertyCondition inCondition)
		{
			return (inCondition as PropertyFieldCondition)?.RowIndex ?? ((PropertyMixedCondition)inCondition).lastRowIndex;
		}

		private ConditionOperatorList conditionOperators = new ConditionOperatorList();
		private int firstRowIndex = -1;
		private int lastRowIndex = -1;
		private int groupingLevel;

		#endregion
	}
}
