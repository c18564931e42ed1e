using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using Directory = System.IO.Directory;
using File = System.IO.File;
using FileStream = System.IO.FileStream;
using Path = System.IO.Path;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Class containing the strings of a dictionary given a culture.
	/// </summary>
	public sealed class PdmDictionary
	{
		#region Private Fields

		private CultureInfo culture;
		private PdmDictionaryRecordList records;
		/// <summary>
		/// Groups records by object id and localization id; it is filled only by AddRecord, and a
		/// dictionary that was read from a stream leaves it null.
		/// </summary>
		private Dictionary<KeyValuePair<PdmObjectId, PdmObjectId>, PdmDictionaryRecordList> recordsByIds;
		private Dictionary<string, SX.Collections.Generic.List<PdmDictionaryRecord>> recordsByString;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionary"/> class.
		/// </summary>
		/// <param name="inCulture">The culture.</param>
		public PdmDictionary(CultureInfo inCulture)
		{
			culture = inCulture;
			records = new PdmDictionaryRecordList();
			recordsByIds = new Dictionary<KeyValuePair<PdmObjectId, PdmObjectId>, PdmDictionaryRecordList>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionary"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		public PdmDictionary(IReader inReader)
		{
			culture = new CultureInfo(inReader.ReadInt32());
			records = new PdmDictionaryRecordList(inReader, this);
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the culture.
		/// </summary>
		public CultureInfo Culture
		{
			get => culture;

			set => culture = value;
		}

		/// <summary>
		/// Gets the records.
		/// </summary>
		public PdmDictionaryRecordList Records
		{
			get => records;
		}

		/// <summary>
		/// Built lazily from all records and grouped by translated text; it is set to null whenever
		/// records change in a way it cannot follow, and is rebuilt on the next read.
		/// </summary>
		private Dictionary<string, SX.Collections.Generic.List<PdmDictionaryRecord>> RecordsByString
		{
			get
			{
				if (recordsByString == null)
				{
					recordsByString = new Dictionary<string, SX.Collections.Generic.List<PdmDictionaryRecord>>();
					foreach (PdmDictionaryRecord lRecord in records)
					{
						if (!recordsByString.TryGetValue(lRecord.LocalizedString, out SX.Collections.Generic.List<PdmDictionaryRecord> lRecords))
						{
							lRecords = new SX.Collections.Generic.List<PdmDictionaryRecord>();
							recordsByString.Add(lRecord.LocalizedString, lRecords);
						}
						lRecords.Add(lRecord);
					}
				}
				return recordsByString;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Adds the record.
		/// </summary>
		/// <param name="inRecord">The in record.</param>
		public void AddRecord(PdmDictionaryRecord inRecord)
		{
			KeyValuePair<PdmObjectId, PdmObjectId> lKey = new KeyValuePair<PdmObjectId, PdmObjectId>(inRecord.ObjectId, inRecord.LocalizationId);
			// The first record has nothing to search among, so it is added directly and the string
			// index is dropped so that it is rebuilt on next use.
			if (records.Count == 0)
			{
				records.Add(inRecord);
				recordsByIds.Add(lKey, new PdmDictionaryRecordList { inRecord });
				recordsByString = null;
				return;
			}

			// Records stay ordered by object, localization, major revision and then minor
			// revision, so a binary search finds an exact match or, as a complement, the index to
			// insert at.
			int lIx = records.BinarySearch(inRecord, records);
			if (lIx >= 0)
			{
				// Il existe déjà un enregistrement pour l'objet,
				// la révision et la localisation considérés
				PdmDictionaryRecord lRecord = records[lIx];
				// An existing record is kept as it is: its flags are only ever turned on here,
				// never off, and its text changes only when the incoming record is parametrized.
				if (!lRecord.IsInDynamicDictionary && inRecord.IsInDynamicDictionary)
				{
					lRecord.IsInDynamicDictionary = true;
				}
				if (!lRecord.IsInPropertyTable && inRecord.IsInPropertyTable)
				{
					lRecord.IsInPropertyTable = true;
				}
				if (inRecord.IsParametrizedText)
				{
					lRecord.LocalizedString = inRecord.LocalizedString;
					lRecord.ContextString = inRecord.ContextString;
					lRecord.IsParametrizedText = true;
				}
			}
			else // sinon : pas d'enregistrement existant pour cette révision et cette localisation
			{
				// The complement of a negative search result is the insertion point that keeps the
				// order; for example -3 becomes 2.
				lIx = ~lIx;
				records.Insert(lIx, inRecord);

				if (!recordsByIds.TryGetValue(lKey, out PdmDictionaryRecordList lRecords))
				{
					lRecords = new PdmDictionaryRecordList();
					recordsByIds.Add(lKey, lRecords);
				}
				lRecords.InsertSorted(inRecord);

				// Going through the property builds the string index first when it has been
				// dropped, so the new record is added to a complete index and not to an empty one.
				if (!RecordsByString.TryGetValue(inRecord.LocalizedString, out SX.Collections.Generic.List<PdmDictionaryRecord> lList))
				{
					lList = new SX.Collections.Generic.List<PdmDictionaryRecord>();
					RecordsByString.Add(inRecord.LocalizedString, lList);
				}
				lList.Add(inRecord);
			}
		}

		/// <summary>
		/// Searches the records.
		/// </summary>
		/// <param name="inLocalizedString">The in localized string.</param>
		/// <returns></returns>
		public SX.Collections.Generic.List<PdmDictionaryRecord> SearchRecords(string inLocalizedString)
		{
			RecordsByString.TryGetValue(inLocalizedString, out SX.Collections.Generic.List<PdmDictionaryRecord> lList);
			return lList;
		}

		/// <summary>
		/// Searches the record.
		/// </summary>
		/// <param name="inMinorRevisionId">The in minor revision id.</param>
		/// <param name="inLocalizationId">The in localization id.</param>
		/// <returns></returns>
		public PdmDictionaryRecord SearchRecord(MinorRevisionId inMinorRevisionId, PdmObjectId inLocalizationId)
		{
			return records.SearchRecord(inMinorRevisionId, inLocalizationId);
		}

		/// <summary>
		/// Searches the records.
		/// </summary>
		/// <param name="inObjectId">The in object id.</param>
		/// <param name="inLocalizationId">The in localization id.</param>
		/// <returns></returns>
		public PdmDictionaryRecordList SearchRecords(PdmObjectId inObjectId, PdmObjectId inLocalizationId)
		{
			PdmDictionaryRecordList lList = null;
			recordsByIds.TryGetValue(new KeyValuePair<PdmObjectId, PdmObjectId>(inObjectId, inLocalizationId), out lList);
			return lList;
		}

		/// <summary>
		/// Replaces the or add string.
		/// </summary>
		/// <param name="inPack">The in pack.</param>
		/// <param name="inNewString">New in string.</param>
		/// <param name="inReplacesEvenIfInError">if set to <c>true</c> [in replaces even if in error].</param>
		/// <param name="outUpdatedNewString">The out updated new string.</param>
		/// <param name="outErrorMsg">The out error MSG.</param>
		public void ReplaceOrAddString(PdmDictionaryTranslationPack inPack, string inNewString, bool inReplacesEvenIfInError, out string outUpdatedNewString, out string outErrorMsg)
		{
			outErrorMsg = null;
			outUpdatedNewString = inNewString;

			// An empty translation deletes the record for this revision and localization instead
			// of storing an empty string; the probe record matches on key and minor revision only.
			if (inNewString == string.Empty)
			{
				PdmDictionaryRecord lDummyRecord = new PdmDictionaryRecord(inPack.GetTranslationMinorRevisionId(), inPack.Id.LocalizationId, false, false, false, string.Empty, false, MinorRevisionId.Empty, string.Empty, null);
				int lIx = records.IndexOf(lDummyRecord, records);
				if (lIx != -1)
				{
					records.RemoveAt(lIx);
				}
				return;
			}

			string lStringToLocalize = inPack.StringsToLocalize.GetLastString();
			// When the source text holds substitutions, their reference values are copied into the
			// translation and the prefix is added, so both texts carry the same parameters.
			if (SX.String.HasSubstitutions(lStringToLocalize))
			{
				SX.String.ExtractSubstitutions(lStringToLocalize, false, out Dictionary<string, string> lReferenceSubstitutions);
				outUpdatedNewString = SX.String.AddSubstitutionValues(outUpdatedNewString, lReferenceSubstitutions, ref outErrorMsg);
				outUpdatedNewString = SX.String.AddSubstitutionPrefix(outUpdatedNewString);
				// If the substitutions do not match, the dictionary is left unchanged unless the
				// caller asks to write the translation anyway; the error message is still
				// returned.
				if (outErrorMsg != null && !inReplacesEvenIfInError)
				{
					return;
				}
			}

			PdmDictionaryRecord lNewRecord = new PdmDictionaryRecord(inPack.GetTranslationMinorRevisionId(), inPack.Id.LocalizationId, inPack.IsInDynamicDictionary, inPack.IsInPropertyTable, inPack.IsParametrized, inPack.ContextString, inPack.IsObsolete, inPack.TemplateMinorRevisionId, outUpdatedNewString, null);
			PdmDictionaryRevisionString lRevisionString = new PdmDictionaryRevisionString(lNewRecord.MinorRevisionId.MinorRevisionIndex, lNewRecord.IsInDynamicDictionary, lNewRecord.IsInPropertyTable, lNewRecord.IsParametrizedText, lNewRecord.ContextString, lNewRecord.MajorRevisionIsObsolete, lNewRecord.TemplateMinorRevisionId, lNewRecord.LocalizedString);
			PdmDictionaryRevisionStringList lRevisionStringList = new PdmDictionaryRevisionStringList();
			lRevisionStringList.Add(lRevisionString);
			// The pack now shows only the new translation, so the translator sees what was stored.
			inPack.LocalizedStrings = lRevisionStringList;
			int lIx2 = records.IndexOf(lNewRecord, records);
			if (lIx2 == -1)
			{
				records.InsertSorted(lNewRecord, records);
			}
			else
			{
				records.ReplaceAt(lIx2, lNewRecord);
			}
			// The string index cannot follow replacements or removals, so it is dropped and
			// rebuilt later.
			recordsByString = null;
		}

		/// <summary>
		/// Makes the packs.
		/// </summary>
		/// <param name="ioKeys">The io keys.</param>
		/// <param name="ioStrings">The io strings.</param>
		public void MakePacks(PdmDictionaryIdList ioKeys, SX.Collections.Generic.List<PdmDictionaryRevisionStringList> ioStrings)
		{
			records.MakePacks(ioKeys, ioStrings);
		}

		/// <summary>
		/// Saves the dictionary to given file name.
		/// </summary>
		/// <param name="inFileName">The in file name.</param>
		public void SaveAs(string inFileName)
		{
			string lDir = Path.GetDirectoryName(inFileName);
			try
			{
				Directory.CreateDirectory(lDir);
			}
			catch (Exception pException)
			{
				// A failure to create the folder is rethrown as an undoable exception that keeps
				// only the message.
				throw new UndoableException(pException.Message);
			}
			// The file is written to a temporary name and only then put in place of the target, so
			// a failed write leaves the previous file untouched.
			FileStream lWriteFile = new FileStream(inFileName + ".tmp", FileMode.Create, FileAccess.Write, FileShare.None);
			SX.IO.BinaryWriter lDictionaryWriter = new SX.IO.BinaryWriter(lWriteFile);
			lDictionaryWriter.Write("ZalsaNia");
			lDictionaryWriter.Write((int) SX.Version.Current);
			Write(lDictionaryWriter);
			lDictionaryWriter.Close();
			File.Delete(inFileName);
			File.Move(inFileName + ".tmp", inFileName);
		}

		/// <summary>
		/// Opens the dictionary.
		/// </summary>
		/// <param name="inFullName">The in full name.</param>
		/// <param name="inCulture">The in culture.</param>
		/// <returns></returns>
		public static PdmDictionary OpenDictionary(string inFullName, CultureInfo inCulture)
		{
			using (FileStream lReadFile = new FileStream(inFullName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				IReader lReader = new SX.IO.BinaryReader(lReadFile);
				string lCareString = lReader.ReadString();
				// The header string and the version number come before the dictionary; the version
				// is given to the reader before the content is parsed because parsing depends on
				// it.
				if (lCareString != "ZalsaNia")
				{
					throw new Exception("Not a ZalsaNia file.");
				}
				lReader.FileVersion = (SX.Version) lReader.ReadInt32();
				PdmDictionary lDictionary = new PdmDictionary(lReader);
				// A file whose stored culture is not the expected one is rejected even though it
				// was read without error.
				if (!lDictionary.Culture.Equals(inCulture))
				{
					throw new Exception("Invalid dictionary culture.");
				}
				return lDictionary;
			}
		}

		#endregion Public Methods

		#region Internal Methods

		/// <summary>
		/// Writes the culture as its LCID and then the records; the reading constructor expects
		/// exactly this order.
		/// </summary>
		internal void Write(IWriter inWriter)
		{
			inWriter.Write(culture.LCID);
			records.Write(inWriter);
		}

		#endregion Internal Methods

		#region Public Static Methods

		/// <summary>
		/// Analyzes the dictionary file name.
		/// </summary>
		/// <param name="inFileFullName">Full name of the in file.</param>
		/// <param name="outCulture">The out culture.</param>
		/// <returns></returns>
		public static string AnalyzeDictionaryFileName(string inFileFullName, out CultureInfo outCulture)
		{
			// The culture is taken from the last dotted part of the name, for example
			// "Texts.fr-FR" gives "Texts" and fr-FR; a name without a dot, or with a part that is
			// not a culture, gives the invariant culture.
			string lFileName = Path.GetFileNameWithoutExtension(inFileFullName);
			int lIx = SX.String.IndexOfLastChar(lFileName, '.');
			if (lIx == -1)
			{
				outCulture = CultureInfo.InvariantCulture;
			}
			else
			{
				string lStr = lFileName.Substring(lIx + 1);
				try
				{
					outCulture = new CultureInfo(lStr);
				}
				catch
				{
					outCulture = CultureInfo.InvariantCulture;
				}
				lFileName = lFileName.Substring(0, lIx);
			}
			return lFileName;
		}

		#endregion Public Static Methods
	}
}
