using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Drafting
{
	/// <summary>
	/// To declare universal properties that are exportable to or importable from a drafting.
	/// </summary>
	public static class DraftablePropertyDefinitionStore
	{
		/// <summary>
		/// Enumerates the live dictionary values, so declaring a definition while a caller is still
		/// iterating makes that iteration throw.
		/// </summary>
		public static IEnumerable<UniversalPropertyDefinition> DraftablePropertyDefinitions
		{
			get { return draftablePropertyDefinitions.Values; }
		}

		public static void DeclareDraftableDefinition( UniversalPropertyDefinition inPropertyDefinition )
		{
			if ( inPropertyDefinition == null )
				throw new ArgumentNullException( "inPropertyDefinition" );

			// Keyed by Id, so declaring a second definition with the same Id throws instead of
			// replacing the first.
			draftablePropertyDefinitions.Add( inPropertyDefinition.Id, inPropertyDefinition );
		}

		public static bool IsDraftableUniversalPropertyDefinition( UniversalPropertyDefinition inPropertyDefinition )
		{
			if ( inPropertyDefinition == null )
				throw new ArgumentNullException( "inPropertyDefinition" );

			// Membership is decided by Id alone, so a different instance sharing the Id also
			// counts as draftable.
			return draftablePropertyDefinitions.ContainsKey( inPropertyDefinition.Id );
		}

		/// <summary>
		/// Returns null when no definition is declared under the id, rather than throwing.
		/// </summary>
		public static UniversalPropertyDefinition SearchDraftableUniversalPropertyDefinition( Gun inPropertyId )
		{
			if ( !draftablePropertyDefinitions.TryGetValue( inPropertyId, out UniversalPropertyDefinition result ) )
				return null;

			return result;
		}

		private static Dictionary<Gun, UniversalPropertyDefinition> draftablePropertyDefinitions;

		static DraftablePropertyDefinitionStore()
		{
			draftablePropertyDefinitions = new Dictionary<Gun, UniversalPropertyDefinition>();
		}
	}

	/// <summary>
	/// To declare formats for drafting activated document types.
	/// </summary>
	public static class DraftingFormatStore
	{
		/// <summary>
		/// Id of custom format. To declare through DeclareDraftingformat to get a localized name.
		/// </summary>
		public const string CustomFormatId = "$Custom Format";

		/// <summary>
		/// Immutable value holder; a default-constructed Format has all three strings null.
		/// </summary>
		public struct Format
		{
			private string					id;			// internal id
			private string					localizedName;
			private string					name;

			internal Format( string inId, string inLocalizedName, string inName )
			{
				id = inId;
				localizedName = inLocalizedName;
				name = inName;
			}

			/// <summary>
			/// Gets format internal id.
			/// </summary>
			public string Id
			{
				get { return id; }
			}

			/// <summary>
			/// Gets format localized name.
			/// </summary>
			public string LocalizedName
			{
				get { return localizedName; }
			}

			/// <summary>
			/// Gets format name.
			/// </summary>
			public string Name
			{
				get { return name; }
			}

			/// <summary>
			/// Returns a string that represents the current object.
			/// </summary>
			/// <returns>
			/// A string that represents the current object.
			/// </returns>
			public override string ToString()
			{
				// Shows the localized name, so a list bound to these formats displays that name
				// rather than the id.
				return localizedName;
			}
		}
		
		/// <summary>
		/// No argument checks and no duplicate check: the same id can be declared twice and both
		/// entries are kept, in declaration order.
		/// </summary>
		public static void DeclareDraftingformat( string inFormatId, string inFormatLocalizedName, string inFormatName )
		{
			formats.Add( new Format( inFormatId, inFormatLocalizedName, inFormatName ) );
		}

		public static ICollection<Format> Formats
		{
			// Wraps the live list in a read-only view on each call, so callers cannot add formats
			// except through DeclareDraftingformat.
			get { return new ReadOnlyCollectionAdapter<Format>( formats ); }
		}
		
		static private ZalsaNia.Kernel.SX.Collections.Generic.List<Format>		formats = new ZalsaNia.Kernel.SX.Collections.Generic.List<Format>();
	}
}
