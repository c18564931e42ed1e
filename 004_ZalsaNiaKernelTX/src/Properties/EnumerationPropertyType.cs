/*
 * Describes an enumeration property type built from a CLR enum that carries an explicit Guid
 * attribute, together with a static registry of all declared types. DeclareEnumerationType
 * validates the enum, reads its names, values and resource texts, stores the type under its Guid,
 * and inserts it into a second list ordered by localized name. SearchEnumerationType returns null
 * for an unknown Guid, while FindEnumerationType throws; EnumerationProperty.ToString relies on
 * the latter. Each type keeps the same EnumerationValue objects in two lists, one sorted by value
 * and one alphabetically. GetLocalizedName looks values up to turn numbers into display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <exclude/>
	[ Serializable ]
	public class EnumerationPropertyType : PropertyType
	{
		/// <summary>
		/// Compares by LocalizedName with culture-sensitive string comparison; a type without a
		/// localized name is compared by its Guid text instead.
		/// </summary>
		private class AlphabeticComparer : IComparer<EnumerationPropertyType>
		{
			/// <exclude/>
			public int Compare ( EnumerationPropertyType x, EnumerationPropertyType y )
			{
				return x.LocalizedName.CompareTo ( y.LocalizedName );
			}
		}

		private Guid enumGuid;
		private EnumerationValueList enumValues;
		private EnumerationValueList enumLocalizedValues;
		/// <summary>
		/// A SortedDictionary keyed by Guid, so DeclaredEnumerationTypes enumerates in Guid order,
		/// while sortedEnumerationTypes gives name order.
		/// </summary>
		private static System.Collections.Generic.SortedDictionary<Guid, EnumerationPropertyType> enumerationTypes = new System.Collections.Generic.SortedDictionary<Guid, EnumerationPropertyType>();
		private static SX.Collections.Generic.List<EnumerationPropertyType> sortedEnumerationTypes = new SX.Collections.Generic.List<EnumerationPropertyType>();
		private static IComparer<EnumerationPropertyType> AlphabeticSorter = new AlphabeticComparer ();
		private bool isGhost = false;
		private string localizedName;

		/// <summary>
		/// Guid.Empty when the type was declared through the two-argument overload.
		/// </summary>
		Guid requiredExtraAddin;

		/// <exclude/>
		public static EnumerationPropertyType SearchEnumerationType ( Guid inEnumGuid )
		{
			if ( enumerationTypes.TryGetValue ( inEnumGuid, out EnumerationPropertyType propType ) )
			{
				return propType;
			}
			else
			{
				return null;
			}
		}

		/// <exclude/>
		public static EnumerationPropertyType FindEnumerationType ( Guid inEnumGuid )
		{
			EnumerationPropertyType result = SearchEnumerationType ( inEnumGuid );
			if ( result == null )
			{
				throw new Exception ( "Enumeration property type not declared (GUID = " + inEnumGuid.ToString () + ")." );
			}
			return result;
		}

		/// <exclude/>
		public static void DeclareEnumerationType ( Type inEnumerationType, bool inIsGhost )
		{
			DeclareEnumerationType ( inEnumerationType, inIsGhost, Guid.Empty );
		}

		/// <exclude/>
		public static void DeclareEnumerationType ( Type inEnumerationType, bool inIsGhost, Guid inRequiredExtraAddIn )
		{
			// Declaring the same enum, or another enum with the same Guid, a second time throws
			// before any registry change.
			if ( SearchEnumerationType ( inEnumerationType.GUID ) != null )
			{
				throw new Exception ( "Enumeration property type already declared." );
			}
			EnumerationPropertyType t = new EnumerationPropertyType ( inEnumerationType, inIsGhost, inRequiredExtraAddIn );
			enumerationTypes.Add ( inEnumerationType.GUID, t );
			try
			{
				// If this insert throws, the error is reported and rethrown with a message saying
				// the localized name is already used by another type.
				sortedEnumerationTypes.InsertSorted ( t, AlphabeticSorter );
			}
			catch
			{
				string problemMsg = "The name of the enumeration property type " + inEnumerationType.ToString () + " cannot be \"" + t.LocalizedName + "\", because this name has already been used for another enumeration property type.";
				SX.UI.Reporting.ReportError ( problemMsg );
				throw new Exception ( problemMsg );
			}
		}

		/// <exclude/>
		public static IEnumerable<EnumerationPropertyType> DeclaredEnumerationTypes
		{
			get
			{
				return enumerationTypes.Values;
			}
		}

		/// <exclude/>
		public static IEnumerable<EnumerationPropertyType> SortedDeclaredEnumerationTypes
		{
			get
			{
				return sortedEnumerationTypes;
			}
		}

		/// <exclude/>
		public EnumerationPropertyType ()
		:	base ( PropertyTypeId.Enumeration )
		{
		}

		/// <summary>
		/// Throws through GetEnumerationGuid unless the type is an enum with an explicit
		/// GuidAttribute.
		/// </summary>
		private EnumerationPropertyType ( Type inEnumerationType, bool inIsGhost, Guid inRequiredExtraAddIn )
		:	base ( PropertyTypeId.Enumeration )
		{
			isGhost = inIsGhost;
			enumGuid = GetEnumerationGuid ( inEnumerationType );

			string [] valueTexts = Enum.GetNames ( inEnumerationType );
			enumValues = new EnumerationValueList ( valueTexts.Length );
			enumLocalizedValues = new EnumerationValueList ( valueTexts.Length );
			Array valueIndices = Enum.GetValues ( inEnumerationType );

			// The resource manager is tied to the enum type. "$EnumerationName" supplies the
			// type's display name, and "$" plus each member name supplies the value texts; a
			// missing key leaves the text null.
			ResourceManager stringRM = new ResourceManager ( inEnumerationType );
			localizedName = stringRM.GetString ( "$EnumerationName" );
			for ( int i = 0; i < valueTexts.Length; ++i )
			{
				// Convert.ToInt32 throws OverflowException for an underlying value outside the int
				// range, such as a large ulong member.
				int valueIndex = Convert.ToInt32 ( Enum.Parse ( inEnumerationType, valueTexts [ i ] ) );
				string valueText = stringRM.GetString ( "$" + valueTexts [ i ] );
				// The same object goes into both lists, so they differ only in the sort applied
				// below.
				EnumerationValue value = new EnumerationValue ( valueIndex, valueText );
				enumValues.Add ( value );
				enumLocalizedValues.Add ( value );
			}
			enumValues.SortByValues();
			enumLocalizedValues.SortAlphabetically();
			requiredExtraAddin = inRequiredExtraAddIn;
		}

		/// <exclude/>
		public EnumerationPropertyType ( Guid inEnumerationGuid )
		:	base ( PropertyTypeId.Enumeration )
		{
			// Builds an unregistered type with empty value lists and no localized name, so
			// LocalizedName falls back to the Guid text.
			isGhost = false;
			enumGuid = inEnumerationGuid;
			enumValues = new EnumerationValueList();
			enumLocalizedValues = new EnumerationValueList ();
		}

		/// <exclude/>
		public Guid EnumerationGuid
		{
			get
			{
				return enumGuid;
			}
		}

		/// <exclude/>
		public EnumerationValueList EnumerationValues
		{
			get
			{
				return enumValues;
			}
		}

		/// <exclude/>
		public EnumerationValueList EnumerationLocalizedValues
		{
			get
			{
				return enumLocalizedValues;
			}
		}

		/// <exclude/>
		public bool IsGhost
		{
			get
			{
				return isGhost;
			}
		}

		/// <exclude/>
		public string LocalizedName
		{
			get
			{
				// A null or empty localized name falls back to the Guid string, which keeps the
				// alphabetic comparer and error messages from working with a missing name.
				if ( ( localizedName != null ) && ( localizedName != string.Empty ) )
				{
					return localizedName;
				}
				else
				{
					return enumGuid.ToString ();
				}
			}
		}

		/// <exclude/>
		public Guid RequiredExtraAddin
		{
			get
			{
				return requiredExtraAddin;
			}
		}

		private static Guid GetEnumerationGuid ( Type inEnumType )
		{
			if ( inEnumType == null )
			{
				throw new Exception ( "Invalid enum type." );
			}
			if ( ! inEnumType.IsEnum )
			{
				throw new Exception ( string.Format ( "Type {0} can't be used as enumeration property type : it is not an enumeration.", inEnumType.FullName ) );
			}
			// Type.GUID returns a generated value even without the attribute, so the attribute is
			// checked explicitly before its Guid is trusted as the registry key.
			if ( inEnumType.GetCustomAttributes ( typeof ( GuidAttribute ), false ).Length == 0 )
			{
				throw new Exception ( string.Format ( "Type {0} can't be used as enumeration property type : it has no explicit GUID.", inEnumType.FullName ) );
			}
			return inEnumType.GUID;
		}

		/// <exclude/>
		public string GetLocalizedName ( int inValue )
		{
			// A value with no entry returns its number as text; for example, 7 gives "7".
			// SearchLocalizedName below returns null in that case instead.
			int index = enumValues.IndexOf ( inValue );
			if ( index == -1 )
			{
				return inValue.ToString ();
			}
			return enumValues [ index ].ValueText;
		}

		/// <exclude/>
		public string SearchLocalizedName(int inValue)
		{
			int index = enumValues.IndexOf(inValue);
			if (index == -1)
			{
				return null;
			}
			return enumValues[index].ValueText;
		}

		/// <exclude/>
		public override bool AcceptsProperty ( Property inProperty )
		{
			// A null property is accepted; other property kinds are rejected; an enumeration
			// property is accepted only if its Guid matches this type's.
			if ( inProperty == null )
			{
				return true;
			}
			if ( ! ( inProperty is EnumerationProperty enumProperty ) )
			{
				return false;
			}
			return enumProperty.EnumGuid == enumGuid;
		}

		/// <exclude/>
		public override Property MakeDefault ()
		{
			// The default is always 0, whether or not the enum declares that value; if it does
			// not, ToString shows "0".
			return new EnumerationProperty ( enumGuid, 0 );
		}

		/// <exclude/>
		public override bool Equals ( object o )
		{
			if ( ! base.Equals ( o ) )
			{
				return false;
			}
			if ( ! ( o is EnumerationPropertyType enumType ) )
			{
				return false;
			}
			// The base check runs first, and after it only the Guid decides; this matches the
			// fields GetHashCode combines.
			return enumGuid == enumType.enumGuid;
		}

		/// <exclude/>
		public override int GetHashCode ()
		{
			return TypeId.GetHashCode () ^ enumGuid.GetHashCode ();
		}

		/// <exclude/>
		public override string ToString ()
		{
			if ( ( localizedName != null ) && ( localizedName != string.Empty ) )
			{
				return localizedName;
			}
			// Unlike LocalizedName, this falls back to the base text rather than to the Guid.
			return base.ToString ();
		}
	}

	/// <exclude/>
	[ Serializable ]
	public sealed class EnumerationValue
	{
		/// <summary>
		/// Pairs an enum member's integer value with its resource text, which may be null if the
		/// resource key was missing.
		/// </summary>
		int underlyingValue;
		string valueText;

		/// <exclude/>
		public EnumerationValue ( int inUnderlyingValue, string inValueText )
		{
			underlyingValue = inUnderlyingValue;
			valueText = inValueText;
		}

		/// <exclude/>
		public int UnderlyingValue
		{
			get
			{
				return underlyingValue;
			}
		}

		/// <exclude/>
		public string ValueText
		{
			get
			{
				return valueText;
			}
		}

		/// <exclude/>
		public override string ToString ()
		{
			return valueText;
		}

		/// <exclude/>
		public static SX.Gun MakeStringId ( int inUnderlyingValue )
		{
			return new SX.Gun ( "Text", "Value " + inUnderlyingValue.ToString () );
		}
	}
}
