/*
 * An IList<string> view over a LargeTextBox's lines. Reads go straight to the owner's list, while
 * writes go through the owner's insert, remove, replace and clear methods so longest-line
 * tracking, scroll bars and repainting stay in step.
 */
using System;
using System.Collections.Generic;



namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class LargeTextBoxLineCollection : IList<string>
	{
		#region Constructeur

		/// <summary>
		/// The text box this view reads from and writes to.
		/// </summary>
		LargeTextBox owner = null;
		internal LargeTextBoxLineCollection(LargeTextBox inOwner)
		{
			owner = inOwner;
		}

		#endregion

		#region IList<string> Members

		public int IndexOf(string inLine)
		{
			return owner.InternalLines.IndexOf(inLine);
		}

		public void Insert(int inIndex, string inLine)
		{
			owner.InsertLine(inIndex, inLine);
		}

		public void RemoveAt(int inIndex)
		{
			owner.RemoveLine(inIndex);
		}

		public string this[int inIndex]
		{
			get
			{
				return owner.InternalLines[inIndex];
			}
			set
			{
				// Assigning an item replaces the line in one update batch.
				owner.ReplaceLine(inIndex, value);
			}
		}

		#endregion

		#region ICollection<string> Members

		public void Add(string inLine)
		{
			owner.AddLine(inLine);
		}

		public void Clear()
		{
			owner.Clear();
		}

		public bool Contains(string inLine)
		{
			return owner.InternalLines.Contains(inLine);
		}

		public void CopyTo(string[] inArray, int inArrayIndex)
		{
			owner.InternalLines.CopyTo(inArray, inArrayIndex);
		}

		public int Count
		{
			get { return owner.InternalLines.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(string inLine)
		{
			return owner.RemoveLine(inLine);
		}

		#endregion

		#region IEnumerable<string> Members

		public IEnumerator<string> GetEnumerator()
		{
			// Returns the list's own enumerator, so changing the lines while enumerating throws
			// InvalidOperationException.
			return owner.InternalLines.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return owner.InternalLines.GetEnumerator();
		}

		#endregion
	}
}
