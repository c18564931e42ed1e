/*
 * Evaluates a group of property conditions that holds only when every member condition holds.
 * Instances can be built empty, from a sequence of conditions, read from a reader, or copied from
 * another one, which is also how Clone works. GetEquivalentMixedCondition re-expresses the same
 * conditions as a mixed condition, joining each one with And.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents conditions of which every must be satisfied.
	/// </summary>
	[Serializable]
	[Guid("d0fa1ff3-e7aa-4950-ab38-a4abd94323c1")]
	public class PropertyAndCondition : PropertyLogicalCondition
	{
		public PropertyAndCondition()
		{
		}
		public PropertyAndCondition(IEnumerable<PropertyCondition> inConditions)
			: base(inConditions)
		{
		}
		public PropertyAndCondition(IReader inReader)
			: base(inReader)
		{
		}
		public PropertyAndCondition(PropertyAndCondition inOriginal)
			: base(inOriginal)
		{
		}

		/// <inheritdoc />
		public override PropertyConditionType Type => PropertyConditionType.And;

		/// <inheritdoc />
		public override bool IsSatisfiedBy(UniversalPropertyList inProperties)
		{
			// Enumerable.All stops at the first condition that fails. It returns true for an empty
			// list, so an And condition with no members is satisfied by any properties.
			return Conditions.All(lCondition => lCondition.IsSatisfiedBy(inProperties));
		}

		/// <summary>
		/// Gets a mixed condition joining the same conditions by and.
		/// </summary>
		/// <returns>mixed condition</returns>
		public PropertyMixedCondition GetEquivalentMixedCondition()
		{
			PropertyMixedCondition outCondition = new PropertyMixedCondition();
			foreach (PropertyCondition lCondition in Conditions)
			{
				// Conditions are added in list order, each with And, so the mixed condition keeps
				// the same meaning.
				outCondition.AddCondition(lCondition, ConditionOperator.And);
			}
			return outCondition;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return new PropertyAndCondition(this);
		}
	}
}
