/*
 * Abstract base for attributes, which can be written out, cloned and report an estimated memory
 * size. Subclasses supply IsEmpty and Clone, and usually override IsEquivalentTo, Write and
 * FindMemoryUsage, calling the base versions. The base constructors read nothing and the base
 * Write writes nothing, so each subclass's reader constructor must read exactly what its Write
 * produced, in the same order.
 */
using System;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Attributes
{
	public abstract class Attribute : IWritable, ICloneable, IMemoryUsage
	{
		#region Constructors

		public Attribute()
		{
		}

		public Attribute(
			IReader inReader)
		{
		}

		public Attribute(Attribute inOriginal)
		{
		}

		#endregion Constructors

		#region Methods

		public virtual bool MustBeUpdatedInCopyUpdate
		{
			get
			{
				return false;
			}
		}

		public virtual bool MustBeRemovedWhenBasified
		{
			get
			{
				return false;
			}
		}

		public abstract bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// The default is reference identity; subclasses override this to compare their values.
		/// </summary>
		public virtual bool IsEquivalentTo(Attribute inAttribute)
		{
			return this == inAttribute;
		}

		/// <summary>
		/// The same reference, including both null, counts as equivalent, and exactly one null does
		/// not. Otherwise the result comes from the first argument's override.
		/// </summary>
		public static bool AreEquivalent(Attribute inAttribute1, Attribute inAttribute2)
		{
			if (inAttribute1 == inAttribute2)
				return true;

			if (inAttribute1 == null || inAttribute2 == null)
				return false;

			return inAttribute1.IsEquivalentTo(inAttribute2);
		}

		public void CheckIsNotEmpty()
		{
			if (IsEmpty)
				throw new Exception("Attribute is empty.");
		}

		public virtual void GetRequiredExtraAddIns(GuidList ioGuids)
		{
		}

		/// <summary>
		/// The base ignores inParent and just returns MustBeRemovedWhenBasified.
		/// </summary>
		public virtual bool CanBeRemovedWhenBasified(object inParent)
		{
			return MustBeRemovedWhenBasified;
		}

		public abstract Attribute Clone();

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// The base estimate is 3 × 4 = 12 bytes; subclasses add their own fields on top.
		/// </summary>
		public virtual long FindMemoryUsage()
		{
			long lMemorySize = 3 * sizeof(UInt32);
			return lMemorySize;
		}

		#endregion Methods

		#region IWritable Members

		public virtual void Write(IWriter inWriter)
		{
		}

		#endregion // IWritable Members
	}
}
