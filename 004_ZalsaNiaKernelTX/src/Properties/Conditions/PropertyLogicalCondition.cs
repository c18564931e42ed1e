using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ConditionList = ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Properties.Conditions.PropertyCondition>;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents conditions joined by logical operators.
	/// </summary>
	[Serializable]
	public abstract class PropertyLogicalCondition : PropertyCondition
	{
		/// <summary>
		/// Creates an instance without conditions.
		/// </summary>
		protected PropertyLogicalCondition()
		{
		}
		/// <summary>
		/// Creates an instance joining conditions.
		/// </summary>
		/// <param name="inConditions"> conditions</param>
		protected PropertyLogicalCondition(IEnumerable<PropertyCondition> inConditions)
		{
			conditions.AddRange(inConditions);
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		protected PropertyLogicalCondition(IReader inReader)
		{
			int lCount = inReader.ReadInt32();
			for (int i = 0; i < lCount; i++)
			{
				conditions.Add((PropertyCondition)Persistence.ReadNew(inReader));
			}
		}
		/// <summary>
		/// Creates a copy; the conditions are cloned.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		protected PropertyLogicalCondition(PropertyLogicalCondition inOriginal)
		{
			foreach (PropertyCondition lCondition in inOriginal.conditions)
			{
				conditions.Add((PropertyCondition)lCondition.Clone());
			}
		}

		/// <summary>
		/// Gets the conditions.
		/// </summary>
		public ConditionList Conditions => conditions;

		/// <summary>
		/// Adds a condition.
		/// </summary>
		/// <param name="inCondition"> condition</param>
		public void AddCondition(PropertyCondition inCondition)
		{
			AddCondition(inCondition, ConditionOperator.And);
		}
		/// <summary>
		/// Adds a condition, joined to the previous one by an operator where the kind of condition allows a choice.
		/// </summary>
		/// <param name="inCondition"> condition</param>
		/// <param name="inOperator"> operator joining it to the previous condition</param>
		public virtual void AddCondition(PropertyCondition inCondition, ConditionOperator inOperator)
		{
			conditions.Add(inCondition);
		}

		/// <inheritdoc />
		public override void Write(IWriter inWriter)
		{
			inWriter.Write(conditions.Count);
			foreach (PropertyCondition lCondition in conditions)
			{
				Persistence.Write(lCondition, inWriter);
			}
		}

		#region Private

		private ConditionList conditions = new ConditionList();

		#endregion
	}
}
