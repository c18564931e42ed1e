using System;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// List that raises events around each insertion, removal and clearing, and <see cref="Modified"/> after any of them.
	/// A replacement is a removal followed by an insertion.
	/// </summary>
	[Serializable]
	public class ListWithEvents<T> : List<T>
	{
		#region Event types

		public class InsertedEventArgs : EventArgs
		{
			public InsertedEventArgs(int inIndex)
			{
				Index = inIndex;
			}

			/// <summary>
			/// Index the element was inserted at.
			/// </summary>
			public int Index { get; }
		}

		public class RemovingEventArgs : EventArgs
		{
			public RemovingEventArgs(int inIndex)
			{
				Index = inIndex;
			}

			/// <summary>
			/// Index of the element about to be removed (it is still in the list).
			/// </summary>
			public int Index { get; }
		}

		public class RemovedEventArgs : EventArgs
		{
			public RemovedEventArgs(int inIndex, T inObject)
			{
				Index = inIndex;
				Object = inObject;
			}

			/// <summary>
			/// Index the element had.
			/// </summary>
			public int Index { get; }

			/// <summary>
			/// The element removed.
			/// </summary>
			public T Object { get; }
		}

		public delegate void InsertedEventHandler(object inSender, InsertedEventArgs inEventArgs);

		public delegate void RemovingEventHandler(object inSender, RemovingEventArgs inEventArgs);

		public delegate void RemovedEventHandler(object inSender, RemovedEventArgs inEventArgs);

		#endregion

		#region Events

		[field: NonSerialized]
		public event InsertedEventHandler Inserted;

		[field: NonSerialized]
		public event RemovingEventHandler Removing;

		[field: NonSerialized]
		public event RemovedEventHandler Removed;

		[field: NonSerialized]
		public event EventHandler Clearing;

		[field: NonSerialized]
		public event EventHandler Cleared;

		/// <summary>
		/// Raised after every change of the content.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler Modified;

		#endregion

		#region Changes

		public override void Insert(int inIx, T inObject)
		{
			if ((uint)inIx > (uint)Count)
				throw new ArgumentOutOfRangeException(nameof(inIx));
			OnInserting(inIx, inObject);
			base.Insert(inIx, inObject);
			Inserted?.Invoke(this, new InsertedEventArgs(inIx));
			Modified?.Invoke(this, EventArgs.Empty);
		}

		public override void RemoveAt(int inIx)
		{
			T lObject = this[inIx];
			Removing?.Invoke(this, new RemovingEventArgs(inIx));
			base.RemoveAt(inIx);
			OnRemoved(inIx, lObject);
			Removed?.Invoke(this, new RemovedEventArgs(inIx, lObject));
			Modified?.Invoke(this, EventArgs.Empty);
		}

		public override void ReplaceAt(int inIx, T inObject)
		{
			RemoveAt(inIx);
			Insert(inIx, inObject);
		}

		/// <summary>
		/// Raises <see cref="Clearing"/> while the elements are still there; each one then goes through <see cref="OnRemoved"/>.
		/// </summary>
		public override void Clear()
		{
			Clearing?.Invoke(this, EventArgs.Empty);
			T[] lObjects = ToArray();
			base.Clear();
			for (int i = 0; i < lObjects.Length; i++)
				OnRemoved(i, lObjects[i]);
			Cleared?.Invoke(this, EventArgs.Empty);
			Modified?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called before inObject is inserted at inIx.
		/// </summary>
		protected virtual void OnInserting(int inIx, T inObject)
		{
		}

		/// <summary>
		/// Called after inObject was removed from inIx.
		/// </summary>
		protected virtual void OnRemoved(int inIx, T inObject)
		{
		}

		/// <summary>
		/// A list of the same type with the same elements and no subscribers.
		/// </summary>
		public override object Clone()
		{
			ListWithEvents<T> lClone = (ListWithEvents<T>)base.Clone();
			lClone.Inserted = null;
			lClone.Removing = null;
			lClone.Removed = null;
			lClone.Clearing = null;
			lClone.Cleared = null;
			lClone.Modified = null;
			return lClone;
		}

		#endregion
	}
}
