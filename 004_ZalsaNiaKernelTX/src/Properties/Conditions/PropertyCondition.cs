using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents a condition on the properties of an object: a condition on one property, or
	/// conditions joined by and/or. Written with <see cref="Persistence"/>.
	/// </summary>
	[Serializable]
	public abstract class PropertyCondition : ICloneable, IWritable
	{
		/// <summary>
		/// Gets the type of the condition.
		/// </summary>
		public abstract PropertyConditionType Type { get; }

		/// <summary>
		/// Indicates whether a set of properties satisfies the condition.
		/// </summary>
		/// <param name="inProperties"> properties, by definition</param>
		/// <returns>whether satisfied</returns>
		public abstract bool IsSatisfiedBy(UniversalPropertyList inProperties);

		/// <inheritdoc />
		public abstract object Clone();
		/// <inheritdoc />
		public abstract void Write(IWriter inWriter);
	}
}
