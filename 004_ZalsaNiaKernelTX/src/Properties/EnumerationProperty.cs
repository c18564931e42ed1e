/*
 * Holds an integer enumeration value tagged with the Guid of its enumeration type. ToString turns
 * the value into display text through the EnumerationPropertyType registry, so the Guid must have
 * been declared there, or FindEnumerationType throws. Equals(object), GetHashCode and CompareTo
 * look only at the integer value, whereas Satisfies compares both Guid and value. Both writer
 * overloads emit base data, the Guid, then the value, and the reader constructors consume them in
 * that order. GetIdentifyingString and ParseIdentifyingString round-trip the pair as "guid,value".
 */
using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// The SerializationInfo constructor routes through SerializationBinaryReader, so runtime
	/// serialization reuses the same field layout as the binary writer overload.
	/// </summary>
	[ Serializable ]
    public class EnumerationProperty : Property
	{
		private Guid enumGuid;
		private int enumValue;

		/// <exclude/>
		public EnumerationProperty ( Guid inEnumerationGuid, int inEnumerationValue )
		{
			enumGuid = inEnumerationGuid;
			enumValue = inEnumerationValue;
		}

		/// <exclude/>
		public EnumerationProperty ( IReader inReader )
		:	base ( inReader )
		{
			// The Guid comes before the value, matching Write.
			SX.Guid.Read ( inReader, ref enumGuid );
			enumValue = inReader.ReadInt32 ();
		}

		/// <exclude/>
		public EnumerationProperty ( EnumerationProperty inOriginal )
		:	base ( inOriginal )
		{
			enumGuid = inOriginal.enumGuid;
			enumValue = inOriginal.enumValue;
		}

		/// <exclude/>
		internal EnumerationProperty ( SerializationInfo info, StreamingContext context )
		:	this ( new SerializationBinaryReader ( info ) )
		{
		}

		/// <exclude/>
		 internal EnumerationProperty ( SerializationBinaryReader inReader )
		:	base ( inReader )
		{
			SX.Guid.Read ( inReader, ref enumGuid );
			enumValue = inReader.ReadInt32 ();
		}

		/// <exclude/>
		public override object Clone ()
		{
			return new EnumerationProperty ( this );
		}

		/// <exclude/>
		public override PropertyTypeId TypeId
		{
			get
			{
				return PropertyTypeId.Enumeration;
			}
		}

		/// <exclude/>
		public Guid EnumGuid
		{
			get
			{
				return enumGuid;
			}
		}

		/// <exclude/>
		public int Value
		{
			get
			{
				return enumValue;
			}
			set
			{
				enumValue = value;
			}
		}

		/// <exclude/>
		public override int LocalizedCompareTo ( Property inOther )
		{
			if ( ! ( inOther is EnumerationProperty ) )
			{
				return -1;
			}
			// Compares display texts rather than numbers, so the order follows the localized
			// names; both sides need a declared Guid for ToString to succeed.
			return ToString ().CompareTo ( inOther.ToString () );
		}

		/// <exclude/>
		public override string ToString()
		{
			EnumerationPropertyType type = EnumerationPropertyType.FindEnumerationType ( enumGuid );
			// A value with no entry in the declared type falls back to its number as text.
			return type.GetLocalizedName ( enumValue );
		}

		/// <exclude/>
		public override bool Equals ( object inObject )
		{
			EnumerationProperty enumProperty = inObject as EnumerationProperty;
			if ( enumProperty == null )
			{
				return false;
			}
			// The Guid is not compared, so values from two different enumerations that share the
			// same number are equal here.
			return enumValue == enumProperty.enumValue;
		}

		/// <exclude/>
		public override int GetHashCode()
		{
			return enumValue.GetHashCode ();
		}

		/// <exclude/>
		public string GetIdentifyingString ()
		{
			// Guid.ToString's default format contains hyphens but no commas, so the first comma in
			// this string always separates the two parts.
			return enumGuid.ToString () + "," + enumValue.ToString ();
		}

		/// <exclude/> 
		public static EnumerationProperty ParseIdentifyingString ( string inString )
		{
			// Without a comma, IndexOf returns -1 and Substring throws. A malformed Guid or number
			// throws from the Guid constructor or from int.Parse.
			int comaPos = inString.IndexOf ( ',' );
			string guidStr = inString.Substring ( 0, comaPos );
			string valStr = inString.Substring ( comaPos+1 );
			Guid enumGuid = new Guid ( guidStr );
			int enumValue = int.Parse ( valStr );
			return new EnumerationProperty ( enumGuid, enumValue );
		}

		/// <exclude/>
		public override bool Satisfies ( PropertyOperator inOperator, Property inValue )
		{
			EnumerationProperty enumProperty = inValue as EnumerationProperty;
			if ( enumProperty == null )
			{
				return false;
			}
			switch ( inOperator )
			{
				case PropertyOperator.Equals:
					// Only Equals and Different are supported here; the ordering operators reach
					// the NotImplementedException below.
					return ( enumGuid == enumProperty.enumGuid ) && ( enumValue == enumProperty.enumValue );
				case PropertyOperator.Different:
					return ( enumGuid != enumProperty.enumGuid ) || ( enumValue != enumProperty.enumValue );
			}
			throw new NotImplementedException ( "Condition can't be evaluated" );
		}

		/// <exclude/>
		public override void Write ( IWriter inWriter )
		{
			base.Write ( inWriter );
			SX.Guid.Write ( enumGuid, inWriter );
			inWriter.Write ( enumValue );
		}

		/// <exclude/>
		internal override void Write ( SerializationBinaryWriter inWriter )
		{
			base.Write ( inWriter );
			SX.Guid.Write ( enumGuid, inWriter );
			inWriter.Write ( enumValue );
		}

		/// <exclude/>
		public override int CompareTo ( Property inOther )
		{
			if ( ! ( inOther is EnumerationProperty tempEnum ) )
			{
				return -1;
			}

			// Only the integer values decide; the Guid plays no part in ordering.
			if ( enumValue == tempEnum.enumValue )
			{
				return 0;
			}
			else
			{
				return enumValue.CompareTo ( tempEnum.enumValue );
			}
		}

		/// <exclude/>
		public override bool Equals ( Property inOther )
		{
			return CompareTo ( inOther ) == 0;
		}
	}
}
