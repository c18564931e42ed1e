/*
 * Stores a document identifier together with a sorted, duplicate-free list of integer element ids
 * as a Property value. The constructor and Parse both sort and deduplicate their input.
 * AddElementId and RemoveElementId locate positions through IndexOf's binary search so that the
 * order stays intact, and Contains and CompareTo depend on that order. Values round-trip in binary
 * through Write and the IReader constructor, and as text through ToString and Parse. Equals,
 * Satisfies and ordering all go through CompareTo, which looks at the identifier first and the
 * list content second.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	[ Guid ( "1BF6778B-4E47-4C78-AD5C-36D9C3CCDA29" ) ]
	public class ElementListProperty : Property
	{
		/// <summary>
		/// Shared instance made by the parameterless constructor, so it has an empty identifier and
		/// no ids.
		/// </summary>
		public static ElementListProperty Empty = new ElementListProperty ();

		/// <summary>
		/// ToString writes with this character and Parse splits on it, so changing it changes the
		/// stored text format in both directions.
		/// </summary>
		private static char separator = ':';

		private string pdmDocumentId;
		/// <summary>
		/// Kept ascending with no repeats; IndexOf's binary search and the insert position in
		/// AddElementId both rely on this.
		/// </summary>
		private IntList elementIdList = new IntList();

		public ElementListProperty ()
		{
			this.pdmDocumentId = string.Empty;
		}

		public ElementListProperty ( string inPdmDocumentId, IEnumerable<int> inElementIds )
		{
			// A null identifier is rejected, but a null id sequence just leaves the list empty.
			// For example, ids {5, 2, 5} end up as [2, 5] after the sort and the removal of
			// repeats.
			this.pdmDocumentId = inPdmDocumentId ?? throw new ArgumentNullException ( "inPdmDocumentId" );
			if ( inElementIds != null )
			{
				this.elementIdList.AddRange ( inElementIds );
				this.elementIdList.Sort ();
				ListBooleanOperator.RemoveMultiplesSorted ( this.elementIdList );
			}
		}

		/// <summary>
		/// Reads in exactly the order Write writes: base data, then the identifier string, then the
		/// list.
		/// </summary>
		protected ElementListProperty ( IReader inReader )
		:	base ( inReader )
		{
			this.pdmDocumentId = inReader.ReadString ();
			this.elementIdList = new IntList ( inReader );
		}

		protected ElementListProperty ( ElementListProperty inOriginal )
		:	base ( inOriginal )
		{
			this.pdmDocumentId = inOriginal.pdmDocumentId;
			this.elementIdList = new IntList ( inOriginal.elementIdList );
		}

		public string PdmDocumentId
		{
			get
			{
				return this.pdmDocumentId;
			}
			set
			{
				this.pdmDocumentId = value ?? throw new ArgumentNullException ( "value" );
			}
		}

		public IEnumerable<int> ElementIds
		{
			get
			{
				// Hands out the field itself, typed as IEnumerable, rather than building a new
				// sequence.
				return this.elementIdList;
			}
		}

		public int ElementIdsCount
		{
			get
			{
				return this.elementIdList.Count;
			}
		}

		public override PropertyTypeId TypeId
		{
			get
			{
				return PropertyTypeId.Unknown;
			}
		}

		public override object Clone()
		{
			return new ElementListProperty ( this );
		}

		private void CheckPdmDocumentId()
		{
			if ( this.pdmDocumentId == null )
			{
				throw new Exception ( "Invalid PDM document identifier: " + this.pdmDocumentId );
			}
		}

		/// <summary>
		/// An empty list returns -1 without searching. Since -1 is ~0, AddElementId then inserts at
		/// position 0.
		/// </summary>
		private int IndexOf ( int inElementId )
		{
			if ( this.elementIdList.Count == 0 )
			{
				return -1;
			}
			return BinarySearcher.Search ( this.elementIdList, inElementId );
		}

		public bool Contains ( int inElementId )
		{
			return this.IndexOf ( inElementId ) >= 0;
		}

		/// <summary>
		/// A negative search result is treated as the complement of the insertion point. For
		/// example, adding 3 to [2, 5] searches to ~1, the complement gives 1, and the list becomes
		/// [2, 3, 5]. An id already present returns false and changes nothing.
		/// </summary>
		public bool AddElementId ( int inElementId )
		{
			int index = this.IndexOf ( inElementId );
			if ( index >= 0 )
			{
				return false;
			}
			index = ~index;
			this.elementIdList.Insert ( index, inElementId );
			return true;
		}

		/// <summary>
		/// Returns false and leaves the list unchanged when the id is absent.
		/// </summary>
		public bool RemoveElementId ( int inElementId )
		{
			int index = this.IndexOf ( inElementId );
			if ( index < 0 )
			{
				return false;
			}
			this.elementIdList.RemoveAt ( index );
			return true;
		}

		public void ClearElementIds ()
		{
			this.elementIdList.Clear();
		}

		/// <summary>
		/// Writes the identifier, one separator, then each id preceded by a separator. Identifier
		/// "D" with [2, 5] gives "D::2:5", and an empty list gives "D:". Parse skips the empty
		/// piece that the doubled separator produces.
		/// </summary>
		public override string ToString ()
		{
			StringBuilder stringBuilder = new StringBuilder ();
			stringBuilder.Append ( this.pdmDocumentId );
			stringBuilder.Append ( ElementListProperty.separator );
			foreach ( int value in this.elementIdList )
			{
				stringBuilder.Append ( ElementListProperty.separator );
				stringBuilder.Append ( value );
			}
			return stringBuilder.ToString ();
		}

		/// <summary>
		/// Anything that is not an ElementListProperty, including null, makes CompareTo return -1,
		/// so the result is false.
		/// </summary>
		public override bool Equals ( object inObject )
		{
			return this.CompareTo ( inObject as ElementListProperty ) == 0;
		}

		public override int GetHashCode ()
		{
			return SX.String.GetHashCode ( this.pdmDocumentId ) ^ this.elementIdList.GetContentHashCode ();
		}

		/// <summary>
		/// Splits on the separator and takes the first piece as the identifier. Non-empty remaining
		/// pieces go through int.Parse, which throws on non-numeric text, and the list is then
		/// sorted and deduplicated. For example, "D::5:2:5" gives identifier "D" and ids [2, 5].
		/// Only the first piece becomes the identifier, so an identifier containing the separator
		/// does not survive a round trip.
		/// </summary>
		public override void Parse ( string inString, out int outErrIx )
		{
			outErrIx = 0;
			string[] array = inString.Split ( new char[]
			{
				ElementListProperty.separator
			} );
			if ( array.Length == 0 )
			{
				outErrIx = inString.Length;
				return;
			}
			this.pdmDocumentId = array [ 0 ];
			this.elementIdList.Clear ();
			for ( int i = 1; i < array.Length; i++ )
			{
				if ( array [ i ].Length == 0 )
				{
					continue;
				}
				this.elementIdList.Add ( int.Parse ( array [ i ] ) );
			}
			this.elementIdList.Sort ();
			ListBooleanOperator.RemoveMultiplesSorted ( this.elementIdList );
		}

		/// <summary>
		/// A value of another property kind yields false. The six comparison operators map onto the
		/// sign of CompareTo, and any other operator throws.
		/// </summary>
		public override bool Satisfies ( PropertyOperator inOperator, Property inValue )
		{
			ElementListProperty elementListProperty = inValue as ElementListProperty;
			if ( elementListProperty == null )
			{
				return false;
			}
			switch ( inOperator )
			{
				case PropertyOperator.Equals:
					return this.CompareTo ( elementListProperty ) == 0;
				case PropertyOperator.Different:
					return this.CompareTo ( elementListProperty ) != 0;
				case PropertyOperator.LessThan:
					return this.CompareTo ( elementListProperty ) < 0;
				case PropertyOperator.LessThanOrEquals:
					return this.CompareTo ( elementListProperty ) <= 0;
				case PropertyOperator.GreaterThan:
					return this.CompareTo ( elementListProperty ) > 0;
				case PropertyOperator.GreaterThanOrEquals:
					return this.CompareTo ( elementListProperty ) >= 0;
			}
			throw new NotImplementedException ( "Condition can't be evaluated" );
		}

		/// <summary>
		/// The field order here must match the IReader constructor.
		/// </summary>
		public override void Write ( IWriter inWriter )
		{
			base.Write ( inWriter );
			inWriter.Write ( this.pdmDocumentId );
			this.elementIdList.Write ( inWriter );
		}

		public override int CompareTo ( Property inOther )
		{
			// Any other property kind, or null, sorts before this one.
			if ( ! ( inOther is ElementListProperty elementListProperty ) )
			{
				return -1;
			}

			// The identifier decides first; list content only breaks ties between equal
			// identifiers.
			int result = SX.String.LogicalComparer.Compare ( this.pdmDocumentId, elementListProperty.pdmDocumentId );
			if ( result != 0 )
			{
				return result;
			}

			result = ListEditor.CompareContent ( this.elementIdList, elementListProperty.elementIdList );
			if ( result != 0 )
			{
				return result;
			}
			return 0;
		}

		public override bool Equals ( Property inOther )
		{
			return this.CompareTo ( inOther ) == 0;
		}
	}
}
