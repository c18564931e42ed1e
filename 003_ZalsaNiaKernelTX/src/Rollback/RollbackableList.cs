/*
 * List of rollbackable objects that passes the completion of a rollback or roll-forward to each
 * member, in list order.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Rollback
{
	public sealed class RollbackableList : List<IRollbackable>
	{
		public RollbackableList()
		{
		}

		public RollbackableList(int inCapacity) : base(inCapacity)
		{
		}

		public void CompleteRollback()
		{
			foreach(IRollbackable rollbackable in this)
			{
				rollbackable.CompleteRollback();
			}
		}

		public void CompleteRollForward()
		{
			foreach(IRollbackable rollbackable in this)
			{
				rollbackable.CompleteRollForward();
			}
		}
	}
}
