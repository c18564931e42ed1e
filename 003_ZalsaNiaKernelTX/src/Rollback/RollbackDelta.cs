/*
 * Base for a recorded state change that can revert or reapply itself against a parent object, and
 * can also be serialized, cloned and sized in memory.
 */
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
	public abstract class RollbackDelta : IWritable, System.ICloneable, SX.IMemoryUsage
	{
		public RollbackDelta()
		{
		}

		public RollbackDelta(IReader inReader)
		{
		}

		public abstract void Rollback(object inParent);
		
		public abstract void RollForward(object inParent);
		
		public virtual void Write(IWriter inWriter)
		{
		}

		public abstract object Clone();

		public virtual long FindMemoryUsage()
		{
			return 12L;
		}
	}
}
