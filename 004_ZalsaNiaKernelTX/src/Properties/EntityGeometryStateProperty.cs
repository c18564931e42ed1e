/*
 * Describes an entity geometry state as a Property: a document identifier, an entity id and an
 * operation id. The text form is "identifier:entity@operation", produced by ToString and read back
 * by Parse. Write and the IReader constructor carry the same three fields in binary, in the same
 * order. CompareTo orders by identifier (null first), then by entity, then by operation. Satisfies
 * and Equals(Property) are built on CompareTo, while Equals(object) compares the three fields
 * directly.
 */
using System;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	[ Guid ( "BA4C04EA-9A3B-4E25-A8C2-C956AD5E90B9" ) ]
	public class EntityGeometryStateProperty : Property
	{
		/// <summary>
		/// Uses a null identifier with both ids at 0; CompareTo sorts it before any instance that
		/// has a non-null identifier.
		/// </summary>
		public static EntityGeometryStateProperty Empty = new EntityGeometryStateProperty ( null, 0, 0 );

		private string pdmDocumentId;
		private int entityId;
		private int operationId;

		public EntityGeometryStateProperty ()
		{
			this.pdmDocumentId = string.Empty;
			this.entityId = 0;
			this.operationId = 0;
		}

		/// <summary>
		/// The identifier is stored without a null check.
		/// </summary>
		public EntityGeometryStateProperty ( string inPdmDocumentId, int inEntityId, int InOperationId )
		{
			this.pdmDocumentId = inPdmDocumentId;
			this.entityId = inEntityId;
			this.operationId = InOperationId;
		}

		public EntityGeometryStateProperty ( IReader inReader )
		:	base ( inReader )
		{
			this.pdmDocumentId = inReader.ReadString();
			this.entityId = inReader.ReadInt32();
			this.operationId = inReader.ReadInt32();
		}

		public EntityGeometryStateProperty ( EntityGeometryStateProperty inOriginal )
		:	base ( inOriginal )
		{
			this.pdmDocumentId = inOriginal.pdmDocumentId;
			this.entityId = inOriginal.entityId;
			this.operationId = inOriginal.operationId;
		}

		public override object Clone()
		{
			return new EntityGeometryStateProperty ( this );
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

		public int EntityId
		{
			get
			{
				return entityId;
			}
			set
			{
				this.entityId = value;
			}
		}

		public int OperationId
		{
			get
			{
				return operationId;
			}
			set
			{
				this.operationId = value;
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
			// For example, identifier "D", entity 7 and operation 3 give "D:7@3".
			return this.pdmDocumentId + ":" + this.entityId.ToString() + "@" + this.operationId.ToString();
		}

		public override bool Equals ( object inObject )
		{
			EntityGeometryStateProperty entityGeometryStateProperty = inObject as EntityGeometryStateProperty;
			if ( entityGeometryStateProperty == null )
			{
				return false;
			}
			return this.pdmDocumentId == entityGeometryStateProperty.pdmDocumentId && this.entityId == entityGeometryStateProperty.entityId && this.operationId == entityGeometryStateProperty.operationId;
		}

		public override int GetHashCode()
		{
			return this.pdmDocumentId.GetHashCode() ^ this.entityId.GetHashCode() ^ this.operationId.GetHashCode();
		}

		/// <summary>
		/// Finds the last '@' first, then the last ':' to its left. Tracing "A:B:7@3": '@' is at
		/// index 5 and ':' at index 3, which gives identifier "A:B", entity "7" and operation "3".
		/// If either mark is missing, outErrIx becomes the string length and no field is changed.
		/// </summary>
		public override void Parse ( string inString, out int outErrIx )
		{
			outErrIx = 0;

			int col, cost;
			int i = inString.Length - 1;

			while ( i >= 0 )
			{
				if ( inString [ i ] == '@' )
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
			cost = i;

			// The colon search starts left of the '@', so any colon after it stays in the
			// operation text and makes int.Parse throw.
			i = cost - 1;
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
			// The entity text is the span strictly between the colon and the '@'; an empty span
			// makes int.Parse throw.
			entityId = int.Parse ( inString.Substring ( i + 1, cost - i - 1 ) );
			operationId = int.Parse ( inString.Substring ( cost + 1, inString.Length - cost - 1 ) );
		}

		/// <summary>
		/// A value of another property kind gives false. The six comparison operators follow the
		/// sign of CompareTo, and any other operator throws.
		/// </summary>
		public override bool Satisfies ( PropertyOperator inOperator, Property inValue )
		{
			EntityGeometryStateProperty entityGeometryStateProperty = inValue as EntityGeometryStateProperty;
			if ( entityGeometryStateProperty == null )
			{
				return false;
			}
			switch ( inOperator )
			{
				case PropertyOperator.Equals:
					return this.CompareTo ( entityGeometryStateProperty ) == 0;
				case PropertyOperator.Different:
					return this.CompareTo ( entityGeometryStateProperty ) != 0;
				case PropertyOperator.LessThan:
					return this.CompareTo ( entityGeometryStateProperty ) < 0;
				case PropertyOperator.LessThanOrEquals:
					return this.CompareTo ( entityGeometryStateProperty ) <= 0;
				case PropertyOperator.GreaterThan:
					return this.CompareTo ( entityGeometryStateProperty ) > 0;
				case PropertyOperator.GreaterThanOrEquals:
					return this.CompareTo ( entityGeometryStateProperty ) >= 0;
			}
			throw new NotImplementedException ( "Condition can't be evaluated" );
		}

		/// <summary>
		/// The field order here must match the IReader constructor: base data, identifier, entity,
		/// operation.
		/// </summary>
		public override void Write ( IWriter inWriter )
		{
			base.Write ( inWriter );
			inWriter.Write ( this.pdmDocumentId );
			inWriter.Write ( this.entityId );
			inWriter.Write ( this.operationId );
		}

		public override int CompareTo ( Property inOther )
		{
			if ( ! ( inOther is EntityGeometryStateProperty entityGeometryStateProperty ) )
			{
				return -1;
			}
			else if ( this.pdmDocumentId == null && entityGeometryStateProperty.pdmDocumentId == null )
			{
				return 0;
			}
			else if ( this.pdmDocumentId == null )
			{
				return -1;
			}
			else if ( entityGeometryStateProperty.pdmDocumentId == null )
			{
				return 1;
			}
			// Culture-sensitive string comparison of the identifiers decides first.
			int result = this.pdmDocumentId.CompareTo ( entityGeometryStateProperty.pdmDocumentId );
			if ( result != 0 )
			{
				return result;
			}
			// Only equal identifiers reach this point. For example, with the same identifier and
			// entity 7, operation 3 sorts before operation 4.
			result = this.entityId.CompareTo ( entityGeometryStateProperty.entityId );
			if ( result != 0 )
			{
				return result;
			}
			return this.operationId.CompareTo ( entityGeometryStateProperty.operationId );
		}

		public override bool Equals ( Property inOther )
		{
			return this.CompareTo ( inOther ) == 0;
		}
	}
}
