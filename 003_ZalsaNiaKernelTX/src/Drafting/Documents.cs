/*
 * Two independent static registries record file extensions for document types, one for
 * multi-drafting providers and one for drafting providers. Each extension is declared either
 * directly or through a factory's FileExtension, and declaring the same extension twice in one
 * store throws. Membership queries check the stored extension strings. The factory listings look
 * up each stored extension in DocumentFactoryStore at enumeration time and skip extensions that
 * have no factory.
 */
using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Drafting
{
	/// <summary>
	/// To manage document types that can be activated by draftings that manage several drafting-providing documents.
	/// </summary>
	public static class MultiDraftingsProviderDocumentTypeStore
	{
		/// <summary>
		/// The iterator runs lazily, so a factory registered after its extension was declared is
		/// still found when this is enumerated.
		/// </summary>
		public static IEnumerable<IDocumentFactory> MultiDraftingsProviders
		{
			get
			{
				foreach ( var extension in providerFileExtensions )
				{
					var documentFactory = DocumentFactoryStore.SearchFactory( extension );

					if ( documentFactory != null )
						yield return documentFactory;
				}
			}
		}

		public static void DeclareMultiDraftingsProviderDocumentType( string inFileExtension )
		{
			// The extension must be non-empty and start with '.'. For example, ".abc" is accepted,
			// while "abc" and "a.bc" are rejected, because IndexOf returns -1 and 1 for them.
			if ( string.IsNullOrEmpty( inFileExtension ) || ( inFileExtension.IndexOf( '.' ) != 0 ) )
				throw new ArgumentException( "Invalid argument: " + inFileExtension, "inFileExtension" );

			// Add returns false for an extension that is already stored, and that case is reported
			// as a duplicate.
			if ( !providerFileExtensions.Add( inFileExtension ) )
				throw new ArgumentException( inFileExtension + " is already in store" );
		}

		public static void DeclareMultiDraftingsProviderDocumentType( IDocumentFactory inDocumentFactory )
		{
			if ( inDocumentFactory == null )
				throw new ArgumentNullException( "inDocumentFactory" );

			// Delegates to the string overload, so the factory's extension goes through the same
			// format and duplicate checks.
			DeclareMultiDraftingsProviderDocumentType( inDocumentFactory.FileExtension );
		}

		public static bool IsMultiDraftingsProviderDocumentType( string inFileExtension )
		{
			return providerFileExtensions.Contains( inFileExtension );
		}

		public static bool IsMultiDraftingsProviderDocumentType( IDocumentFactory inDocumentFactory )
		{
			if ( inDocumentFactory == null )
				throw new ArgumentNullException( "inDocumentFactory" );

			return IsMultiDraftingsProviderDocumentType( inDocumentFactory.FileExtension );
		}

		/// <summary>
		/// This set is static, so it is shared process-wide by every declaration and query in this
		/// class.
		/// </summary>
		private static Set<string>	providerFileExtensions = new Set<string>();
	}

	/// <summary>
	/// To manage document types that can be activated by drafting activated as well as being draftings that manage multiple drafting-providing documents.
	/// </summary>
	public static class DraftingProviderDocumentTypeStore
	{
		public static IEnumerable<IDocumentFactory> DraftingProviders
		{
			get
			{
				foreach ( var extension in providerFileExtensions )
				{
					var documentFactory = DocumentFactoryStore.SearchFactory( extension );

					if ( documentFactory != null )
						yield return documentFactory;
				}
			}
		}

		/// <summary>
		/// Unlike DraftingProviders, this also yields extensions that have no registered factory.
		/// </summary>
		public static IEnumerable<string> DraftingProviderExtensions
		{
			get { return providerFileExtensions; }
		}

		public static void DeclareDraftingProviderDocumentType( string inFileExtension )
		{
			// Same rule as the multi-drafting store: the extension must be non-empty and begin
			// with '.'.
			if ( string.IsNullOrEmpty( inFileExtension ) || ( inFileExtension.IndexOf( '.' ) != 0 ) )
				throw new ArgumentException( "Invalid argument: " + inFileExtension, "inFileExtension" );

			if ( !providerFileExtensions.Add( inFileExtension ) )
				throw new ArgumentException( inFileExtension + " is already in store" );
		}

		public static void DeclareDraftingProviderDocumentType( IDocumentFactory inDocumentFactory )
		{
			if ( inDocumentFactory == null )
				throw new ArgumentNullException( "inDocumentFactory" );

			DeclareDraftingProviderDocumentType( inDocumentFactory.FileExtension );
		}

		public static bool IsDraftingProviderDocumentType( string inFileExtension )
		{
			return providerFileExtensions.Contains( inFileExtension );
		}

		public static bool IsDraftingProviderDocumentType( IDocumentFactory inDocumentFactory )
		{
			if ( inDocumentFactory == null )
				throw new ArgumentNullException( "inDocumentFactory" );

			return IsDraftingProviderDocumentType( inDocumentFactory.FileExtension );
		}

		/// <summary>
		/// This set is separate from the multi-drafting store's set, so one extension may be
		/// declared in both stores.
		/// </summary>
		private static Set<string>	providerFileExtensions = new Set<string>();
	}
}
