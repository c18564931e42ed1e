using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// Represents a list of substitutions of an instance, each written with its type.
	/// </summary>
	[Serializable]
	public sealed class InstanceSubstitutionList : List<InstanceSubstitution>
	{
		public InstanceSubstitutionList()
		{
		}
		public InstanceSubstitutionList(int inCapacity)
			: base(inCapacity)
		{
		}
		public InstanceSubstitutionList(IReader inReader, object inParent)
			: base(inReader, inParent)
		{
		}
		/// <summary>
		/// Creates a copy; the substitutions are cloned.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		public InstanceSubstitutionList(InstanceSubstitutionList inOriginal)
			: base(inOriginal, true)
		{
		}

		/// <inheritdoc />
		protected override InstanceSubstitution ReadNewObject(IReader inReader, object inParent)
		{
			return (InstanceSubstitution)Persistence.ReadNew(inReader, inParent);
		}
		/// <inheritdoc />
		protected override void WriteObject(InstanceSubstitution inObject, IWriter inWriter)
		{
			Persistence.Write(inObject, inWriter);
		}
	}
}
