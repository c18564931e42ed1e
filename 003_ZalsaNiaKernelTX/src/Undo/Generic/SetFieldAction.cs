/*
 * Undo action that restores a field by calling a setter delegate, with the old value on undo and
 * the new value on redo.
 */
namespace ZalsaNia.Kernel.TX.Undo.Generic
{
	public class SetFieldAction<T> : UndoAction
	{
		public delegate void SetFieldDelegate(T inFieldValue);

		public SetFieldAction(T inOldValue, T inNewValue, SetFieldDelegate inFieldDelegate)
		{
			oldValue = inOldValue;
			newValue = inNewValue;
			setFieldDelegate = inFieldDelegate;
		}

		public override void Undo(object inParent)
		{
			setFieldDelegate(oldValue);
		}

		public override void Redo(object inParent)
		{
			setFieldDelegate(newValue);
		}

		public override long FindMemoryUsage()
		{
			long result = base.FindMemoryUsage() + 16L + 32L;
			// Only the old value's size is added, and an IUndoable value reports its undo-specific
			// usage in preference to its general memory usage.
			if(oldValue is IUndoable)
			{
				result += ((IUndoable)(object)oldValue).FindUndoMemoryUsage();
			}
			else if(oldValue is SX.IMemoryUsage)
			{
				result += ((SX.IMemoryUsage)(object)oldValue).FindMemoryUsage();
			}
			return result;
		}

		private T oldValue;
		private T newValue;
		private SetFieldDelegate setFieldDelegate;
	}
}
