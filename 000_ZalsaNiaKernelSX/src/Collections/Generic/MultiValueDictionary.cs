using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Dictionary holding several values for a key, in the order they were added.
	/// </summary>
	public class MultiValueDictionary<TKey, TValue>
	{
		#region Fields

		private readonly Dictionary<TKey, List<TValue>> mValues;

		#endregion

		#region Constructors

		public MultiValueDictionary(int inCapacity)
		{
			mValues = new Dictionary<TKey, List<TValue>>(inCapacity);
		}

		public MultiValueDictionary(IEqualityComparer<TKey> inComparer)
		{
			mValues = new Dictionary<TKey, List<TValue>>(inComparer);
		}

		#endregion

		#region Properties

		public IEnumerable<TKey> Keys => mValues.Keys;

		#endregion

		#region Methods

		public void Add(TKey inKey, TValue inValue)
		{
			if (!mValues.TryGetValue(inKey, out List<TValue> lValues))
			{
				lValues = new List<TValue>();
				mValues.Add(inKey, lValues);
			}
			lValues.Add(inValue);
		}

		/// <summary>
		/// The values of inKey, none when the key was never added.
		/// </summary>
		public IEnumerable<TValue> GetValues(TKey inKey)
		{
			return mValues.TryGetValue(inKey, out List<TValue> lValues) ? lValues : (IEnumerable<TValue>)System.Array.Empty<TValue>();
		}

		#endregion
	}
}
