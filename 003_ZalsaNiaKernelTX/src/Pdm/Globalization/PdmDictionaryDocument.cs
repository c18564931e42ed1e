using System;
using System.Globalization;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.SX.Collections;
using SX = ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Resource document containing the translation of a dictionary given a culture info.
	/// </summary>
	[Guid("3103EECE-9909-4643-B8C1-2ED6A1EADD89")]
	public sealed class PdmDictionaryDocument : ResourceDocument
	{
		#region Public Constants

		/// <summary>
		/// Resource document file extension.
		/// </summary>
		public const string FileExtension = ".TopDic";

		#endregion Public Constants

		#region Private Fields

		private PdmObjectId projectId = PdmObjectId.Empty;
		private PdmDictionary invariantDictionary;
		private PdmDictionary translatedDictionary;
		private IDocumentUserInterface userInterface;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryDocument" /> class.
		/// </summary>
		public PdmDictionaryDocument()
		{
			projectId = PdmObjectId.Empty;
			invariantDictionary = null;
			translatedDictionary = null;
			userInterface = null;
			MakeName();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryDocument" /> class.
		/// </summary>
		/// <param name="inReader">Data reader.</param>
		/// <param name="inPdmClient">Description of inPdmClient.</param>
		public PdmDictionaryDocument(IReader inReader, object inPdmClient) : base(inReader, inPdmClient)
		{
			// Files older than 7.16.111 have no project id, and the field then keeps the empty id.
			if (!inReader.FileVersion.IsBefore(7, 16, 111))
			{
				projectId = new PdmObjectId(inReader);
			}
			invariantDictionary = new PdmDictionary(inReader);
			translatedDictionary = new PdmDictionary(inReader);
			userInterface = null;

			// Files from 7.18.131 up to 7.18.179 may hold an extra integer list after a false
			// flag; it is read and discarded only so that the stream stays aligned.
			if (!inReader.FileVersion.IsBefore(7, 18, 131))
			{
				if (inReader.FileVersion.IsBefore(7, 18, 179) && !inReader.ReadBoolean())
				{
					new IntList(inReader);
				}
			}
		}
		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the id of the project owning the dictionary.
		/// </summary>
		public PdmObjectId ProjectId
		{
			get => projectId;

			set => projectId = value;
		}

		/// <summary>
		/// Gets or sets the invariant dictionary.
		/// </summary>
		public PdmDictionary InvariantDictionary
		{
			get => invariantDictionary;

			set
			{
				// The invariant dictionary is checked by LCID, while the translated one is checked
				// by reference against the invariant culture.
				if (value.Culture.LCID != CultureInfo.InvariantCulture.LCID)
				{
					throw new Exception("Invalid culture for invariant dictionary : should be the invariant culture.");
				}
				invariantDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the translated dictionary.
		/// </summary>
		public PdmDictionary TranslatedDictionary
		{
			get => translatedDictionary;

			set
			{
				if (value.Culture == CultureInfo.InvariantCulture)
				{
					throw new Exception("Invalid culture for translated dictionary : should not be the invariant culture.");
				}
				translatedDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the user interface.
		/// </summary>
		public override IDocumentUserInterface UserInterface
		{
			get => userInterface;

			set => userInterface = value;
		}

		/// <summary>
		/// Gets the localized name.
		/// </summary>
		public override string LocalizedName
		{
			get
			{
				string lName = Name.GetString(CurrentCulture);
				string lAddedLocalizationName = string.Empty;
				if (translatedDictionary != null)
				{
					lAddedLocalizationName = " - " + translatedDictionary.Culture.Name + " (" + translatedDictionary.Culture.DisplayName + ")";
					lName += lAddedLocalizationName;
				}
				return lName;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Makes the packs.
		/// </summary>
		/// <returns></returns>
		public SX.Collections.Generic.List<PdmDictionaryTranslationPack> MakePacks()
		{
			if ((invariantDictionary == null) || (translatedDictionary == null))
			{
				throw new Exception("Invalid call to PdmDictionaryDocument.MakePacks: one dictionary is null.");
			}

			SX.Collections.Generic.List<PdmDictionaryTranslationPack> lPacks = new SX.Collections.Generic.List<PdmDictionaryTranslationPack>();
			PdmDictionaryIdList lReferenceKeys = new PdmDictionaryIdList();
			PdmDictionaryIdList lTranslatedKeys = new PdmDictionaryIdList();
			SX.Collections.Generic.List<PdmDictionaryRevisionStringList> lReferenceStrings = new SX.Collections.Generic.List<PdmDictionaryRevisionStringList>();
			SX.Collections.Generic.List<PdmDictionaryRevisionStringList> lTranslatedStrings = new SX.Collections.Generic.List<PdmDictionaryRevisionStringList>();

			invariantDictionary.MakePacks(lReferenceKeys, lReferenceStrings);
			translatedDictionary.MakePacks(lTranslatedKeys, lTranslatedStrings);

			int lReferenceNdx = 0;
			int lTranslatedNdx = 0;

			// Both key lists come out sorted with the same comparer, so they are merged in one
			// pass: a key found on one side only gives a pack with the other side null, and equal
			// keys give one pack with both sides.
			while ((lReferenceNdx < lReferenceKeys.Count) && (lTranslatedNdx < lTranslatedKeys.Count))
			{
				PdmDictionaryId lReferenceKey = lReferenceKeys[lReferenceNdx];
				PdmDictionaryId lTranslatedKey = lTranslatedKeys[lTranslatedNdx];
				int lCompare = PdmDictionaryId.Compare(lReferenceKey, lTranslatedKey);

				if (lCompare < 0)
				{
					lPacks.Add(MakePack(lReferenceKey, lReferenceStrings[lReferenceNdx++], null));
				}
				else if (lCompare > 0)
				{
					lPacks.Add(MakePack(lTranslatedKey, null, lTranslatedStrings[lTranslatedNdx++]));
				}
				else
				{
					lPacks.Add(MakePack(lReferenceKey, lReferenceStrings[lReferenceNdx++], lTranslatedStrings[lTranslatedNdx++]));
				}
			}

			// Whatever is left on either side after the merge has no counterpart on the other
			// side.
			while (lReferenceNdx < lReferenceKeys.Count)
			{
				PdmDictionaryId lReferenceKey = lReferenceKeys[lReferenceNdx];
				lPacks.Add(MakePack(lReferenceKey, lReferenceStrings[lReferenceNdx++], null));
			}

			while (lTranslatedNdx < lTranslatedKeys.Count)
			{
				PdmDictionaryId lTranslatedKey = lTranslatedKeys[lTranslatedNdx];
				lPacks.Add(MakePack(lTranslatedKey, null, lTranslatedStrings[lTranslatedNdx++]));
			}

			return lPacks;
		}

		private PdmDictionaryTranslationPack MakePack(PdmDictionaryId inKey, PdmDictionaryRevisionStringList inStringsToLocalize, PdmDictionaryRevisionStringList inLocalizedStrings)
		{
			PdmDictionaryTranslationPack lPack = new PdmDictionaryTranslationPack(inKey);
			if (inStringsToLocalize != null)
			{
				lPack.StringsToLocalize = inStringsToLocalize;
			}
			if (inLocalizedStrings != null)
			{
				lPack.LocalizedStrings = inLocalizedStrings;
			}
			return lPack;
		}

		/// <summary>
		/// Updates the pack.
		/// </summary>
		/// <param name="inPack">The in pack.</param>
		/// <param name="inNewString">New in string.</param>
		/// <param name="inReplacesEvenIfInError">if set to <c>true</c> [in replaces even if in error].</param>
		/// <param name="outUpdatedNewString">The out updated new string.</param>
		/// <param name="outErrorMsg">The out error MSG.</param>
		public void UpdatePack(PdmDictionaryTranslationPack inPack, string inNewString, bool inReplacesEvenIfInError, out string outUpdatedNewString, out string outErrorMsg)
		{
			outUpdatedNewString = inNewString;
			outErrorMsg = null;

			switch (inPack.State)
			{
				case PdmDictionaryTranslationPackState.New: // cas 1 : Pas de faute de frappe (nouvelle clé).
				case PdmDictionaryTranslationPackState.Translated: // cas 2 : Pas de faute de frappe (traduction déjà faite (normalement)).
				case PdmDictionaryTranslationPackState.MinorChange: // cas 3 : Faute de frappe corrigée pour source modifiée
					translatedDictionary.ReplaceOrAddString(inPack, inNewString, inReplacesEvenIfInError, out outUpdatedNewString, out outErrorMsg);
					break;

				// Obsolete packs are never written, and the invariant dictionary is never changed
				// from here.
				case PdmDictionaryTranslationPackState.Obsolete:	// cas 4 : Faute de frappe corrigée pour source non modifiée
																	//NEVER MAKE CHANGES ON INVARIANT DICTIONARY
					break;
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void MakeName()
		{
			string lName = DocumentFactory.AutoClassName;
			Name = MakeLocalizableString(lName);
		}

		#endregion Private Methods

		#region Internal Methods

		/// <summary>
		/// Write the document to the specified writer.
		/// </summary>
		/// <param name="inWriter">Data writer</param>
		public override void Write(IWriter inWriter)
		{
			// Write preamble
			base.Write(inWriter);
			// The project id is written before the null checks, so an exception leaves a partly
			// written stream.
			projectId.Write(inWriter);
			if (invariantDictionary == null)
			{
				throw new Exception("Invalid dictionary document without reference dictionary");
			}
			if (translatedDictionary == null)
			{
				throw new Exception("Invalid dictionary document without translated dictionary");
			}
			invariantDictionary.Write(inWriter);
			translatedDictionary.Write(inWriter);
		}

		#endregion Internal Methods
	}
}
