/*
 * Ordered list of rollback deltas that are reverted or reapplied as a unit. Static helpers write
 * and read the list behind a presence flag, so a null list survives serialization.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
	public sealed class RollbackDeltaList : List<RollbackDelta>
	{
		public static readonly RollbackDeltaList Empty = new RollbackDeltaList();

		public RollbackDeltaList()
		{
		}

		public RollbackDeltaList(RollbackDeltaList inOriginal) : base(inOriginal, true)
		{
		}

		public RollbackDeltaList(IReader inReader) : base(inReader, null)
		{
		}

		public void Rollback(object inParent)
		{
			// Reverts from last to first, so each delta is undone against the state it produced.
			for(int index = Count - 1; index >= 0; --index)
			{
				this[index].Rollback(inParent);
			}
		}

		public void RollForward(object inParent)
		{
			// Reapplies deltas in their recorded order, the reverse of Rollback.
			for(int index = 0; index < Count; ++index)
			{
				this[index].RollForward(inParent);
			}
		}

		public void Dispose()
		{
			for(int index = 0; index < Count; ++index)
			{
				if(this[index] is System.IDisposable)
				{
					((System.IDisposable)(object) this[index]).Dispose();
				}
			}
		}

		public static RollbackDeltaList ReadNull(IReader inReader)
		{
			bool flag = inReader.ReadBoolean();
			if(flag)
			{
				return new RollbackDeltaList(inReader);
			}
			else
			{
				return null;
			}
		}

		public static void WriteNull(RollbackDeltaList inRollbackDeltas, IWriter inWriter)
		{
			if(inRollbackDeltas == null)
			{
				// ReadNull mirrors this: false means null, and true means the list follows.
				inWriter.Write(false);
			}
			else
			{
				inWriter.Write(true);
				inRollbackDeltas.Write(inWriter);
			}
		}
	}
}
