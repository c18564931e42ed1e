/*
 * Represents one element as a Property: a document identifier plus an integer element id. The text
 * form is "identifier:element", produced by ToString and read back by Parse, which splits at the
 * last colon. Write and the IReader constructor carry the same two fields in binary. Ordering is
 * by identifier, with null first, and then by element id. Satisfies and Equals(Property) come from
 * CompareTo, while Equals(object) compares the fields directly.
 */
using System;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	[ Guid ( "CABD9B27-F75C-458B-8A39-2B568BBB35EF" ) ]
	public class ElementProperty : Property
	{
		/// <summary>
		/// Holds a null identifier, unlike the parameterless constructor, which uses an empty
		/// string. CompareTo sorts a null identifier before any non-null one.
		/// </summary>
		public static ElementProperty Empty = new ElementProperty ( null, 0 );

		private string pdmDocumentId;
		private int elementId;

		public ElementProperty ()
		{
			this.pdmDocumentId = string.Empty;
			this.elementId = 0;
		}

		public ElementProperty ( string inPdmDocumentId, int inElementId )
		{
			// No null check, so a null identifier can be stored; CompareTo has explicit branches
			// for it.
			this.pdmDocumentId = inPdmDocumentId;
			this.elementId = inElementId;
		}

		public ElementProperty ( IReader inReader )
		:	base ( inReader )
		{
			this.pdmDocumentId = inReader.ReadString();
			this.elementId = inReader.ReadInt32();
		}

		public ElementProperty ( ElementProperty inOriginal )
		:	base ( inOriginal )
		{
			this.pdmDocumentId = inOriginal.pdmDocumentId;
			this.elementId = inOriginal.elementId;
		}

		public override object Clone()
		{
			return new ElementProperty ( this );
		}

		public string PdmDocumentId
		{
			get
			{
				return pdmDocumentId;
			}
			set
			{
				pdmDocumentId = value;
			}
		}

		public int ElementId
		{
			get
			{
				return elementId;
			}
			set
			{
				this.elementId = value;
			}
		}

		public override PropertyTypeId TypeId
		{
			get
			{
				return PropertyTypeId.Unknown;
			}
		}

		public override string ToString()
		{
			return this.pdmDocumentId + ":" + this.elementId.ToString();
		}

		public override bool Equals ( object inObject )
		{
			ElementProperty elementProperty = inObject as ElementProperty;
			if ( elementProperty == null )
			{
				return false;
			}
			return this.pdmDocumentId == elementProperty.pdmDocumentId && this.elementId == elementProperty.elementId;
		}

		public override int GetHashCode()
		{
			return this.pdmDocumentId.GetHashCode() ^ this.elementId.GetHashCode();
		}

		public override void Parse ( string inString, out int outErrIx )
		{
			outErrIx = 0;

			int col;
			// Scans backward for the last colon, so the identifier may itself contain colons. For
			// example, "A:B:12" gives identifier "A:B" and element 12. Without a colon, outErrIx
			// is set to the string length and both fields stay unchanged. A non-numeric tail makes
			// int.Parse throw.
			int i = inString.Length - 1;
			while ( i >= 0 )
			{
				if ( inString [ i ] == ':' )
				{
					break;
				}
				i--;
			}
			if ( i == -1 )
			{
				outErrIx = inString.Length;
				return;
			}
			col = i;

			pdmDocumentId = inString.Substring ( 0, col );
			elementId = int.Parse ( inString.Substring ( i + 1, inString.Length - i - 1 ) );
		}

		public override bool Satisfies ( PropertyOperator inOperator, Property inValue )
		{
			ElementProperty elementProperty = inValue as ElementProperty;
			if ( elementProperty == null )
			{
				return false;
			}
			switch ( inOperator )
			{
				case PropertyOperator.Equals:
					return this.CompareTo ( elementProperty ) == 0;
				case PropertyOperator.Different:
					return this.CompareTo ( elementProperty ) != 0;
				case PropertyOperator.LessThan:
					return this.CompareTo ( elementProperty ) < 0;
				case PropertyOperator.LessThanOrEquals:
					return this.CompareTo ( elementProperty ) <= 0;
				case PropertyOperator.GreaterThan:
					return this.CompareTo ( elementProperty ) > 0;
				case PropertyOperator.GreaterThanOrEquals:
					return this.CompareTo ( elementProperty ) >= 0;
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
			inWriter.Write ( this.elementId );
		}

		public override int CompareTo ( Property inOther )
		{
			if ( ! ( inOther is ElementProperty elementProperty ) )
			{
				return -1;
			}
			else if ( this.pdmDocumentId == null && elementProperty.pdmDocumentId == null )
			{
				return 0;
			}
			else if ( this.pdmDocumentId == null )
			{
				return -1;
			}
			else if ( elementProperty.pdmDocumentId == null )
			{
				return 1;
			}
			// string.CompareTo uses the current culture, so the order of identifiers can depend on
			// culture settings.
			int result = this.pdmDocumentId.CompareTo ( elementProperty.pdmDocumentId );
			if ( result != 0 )
			{
				return result;
			}
			return this.elementId.CompareTo ( elementProperty.elementId );
		}

		public override bool Equals ( Property inOther )
		{
			return this.CompareTo ( inOther ) == 0;
		}
	}
}
