using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents conditions of which at least one must be satisfied.
	/// </summary>
	[Serializable]
	[Guid("29d0a290-95a3-461a-ac57-63c7dfcfd7a6")]
	public class PropertyOrCondition : PropertyLogicalCondition
	{
		public PropertyOrCondition()
		{
		}
		public PropertyOrCondition(IEnumerable<PropertyCondition> inConditions)
			: base(inConditions)
		{
		}
		public PropertyOrCondition(IReader inReader)
			: base(inReader)
		{
		}
		public PropertyOrCondition(PropertyOrCondition inOriginal)
			: base(inOriginal)
		{
		}

		/// <inheritdoc />
		public override PropertyConditionType Type => PropertyConditionType.Or;

		/// <inheritdoc />
		public override bool IsSatisfiedBy(UniversalPropertyList inProperties)
		{
			return Conditions.Any(lCondition => lCondition.IsSatisfiedBy(inProperties));
		}

		/// <summary>
		/// Gets a mixed condition joining the same conditions by or.
		/// </summary>
		/// <returns>mixed condition</returns>
		public PropertyMixedCondition GetEquivalentMixedCondition()
		{
			PropertyMixedCondition outCondition = new PropertyMixedCondition();
			foreach (PropertyCondition lCondition in Conditions)
			{
				outCondition.AddCondition(lCondition, ConditionOperator.Or);
			}
			return outCondition;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return new PropertyOrCondition(this);
		}
	}
}
