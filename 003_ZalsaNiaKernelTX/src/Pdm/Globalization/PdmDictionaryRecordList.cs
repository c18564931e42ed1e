using System.Collections.Generic;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// List of dictionary records used in dictionary.
	/// </summary>
	public sealed class PdmDictionaryRecordList : SX.Collections.Generic.List<PdmDictionaryRecord>, IComparer<PdmDictionaryRecord>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecordList"/> class.
		/// </summary>
		public PdmDictionaryRecordList() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecordList"/> class.
		/// </summary>
		/// <param name="inCapacity">The in capacity.</param>
		public PdmDictionaryRecordList(int inCapacity) : base(inCapacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecordList" /> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		/// <param name="inParent">The in parent.</param>
		public PdmDictionaryRecordList(IReader inReader, object inParent) : base(inReader, inParent)
		{
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Searches the record.
		/// </summary>
		/// <param name="inMinorRevisionId">The in minor revision id.</param>
		/// <param name="inLocalizationId">The in localization id.</param>
		/// <returns></returns>
		public PdmDictionaryRecord SearchRecord(MinorRevisionId inMinorRevisionId, PdmObjectId inLocalizationId)
		{
			// A probe record that holds only the fields the comparer uses.
			PdmDictionaryRecord lRecord = new PdmDictionaryRecord(inMinorRevisionId, inLocalizationId, false, false, false, null, false, null, null, null);
			int lIndex = IndexOf(lRecord, this);
			if (lIndex == -1)
			{
				return null;
			}
			return this[lIndex];
		}

		/// <summary>
		/// Makes the packs.
		/// </summary>
		/// <param name="ioKeys">The io keys.</param>
		/// <param name="ioStrings">The io strings.</param>
		public void MakePacks(PdmDictionaryIdList ioKeys, SX.Collections.Generic.List<PdmDictionaryRevisionStringList> ioStrings)
		{
			PdmDictionaryRecordList lRevisionRecords = new PdmDictionaryRecordList();
			PdmDictionaryId lKey = new PdmDictionaryId();
			bool lIsFirstKey = true;
			// Le plus lourd est de modifier la liste des clés : on va donc les parcourir moins souvent.
			foreach (PdmDictionaryRecord lRecord in this)
			{
				if (lIsFirstKey)
				{
					lRevisionRecords.Add(lRecord);
					lKey = lRecord.Key;
					lIsFirstKey = false;
				}
				else
				{
					PdmDictionaryId lNewKey = lRecord.Key;
					if (PdmDictionaryId.Compare(lKey, lNewKey) != 0)
					{
						lRevisionRecords.AddPack(lKey, ioKeys, ioStrings);
						lRevisionRecords.Clear();
						lKey = lNewKey;
					}
					lRevisionRecords.Add(lRecord);
				}
			}
			// The last group has no following key to end it, so it is flushed here; an empty list
			// gives no packs.
			if (!lIsFirstKey && (lRevisionRecords.Count != 0))
			{
				lRevisionRecords.AddPack(lKey, ioKeys, ioStrings);
				lRevisionRecords.Clear();
			}
		}

		/// <summary>
		/// Adds the pack.
		/// </summary>
		/// <param name="inKey">The in key.</param>
		/// <param name="ioKeys">The io keys.</param>
		/// <param name="ioStrings">The io strings.</param>
		public void AddPack(PdmDictionaryId inKey, PdmDictionaryIdList ioKeys, SX.Collections.Generic.List<PdmDictionaryRevisionStringList> ioStrings)
		{
			// Keys and string lists are added in step, so the same index in both refers to the
			// same pack.
			ioKeys.Add(inKey);
			PdmDictionaryRevisionStringList lRevisionStringList = new PdmDictionaryRevisionStringList();
			foreach (PdmDictionaryRecord lRecord in this)
			{
				PdmDictionaryRevisionString lRevisionString = new PdmDictionaryRevisionString(lRecord.MinorRevisionId.MinorRevisionIndex, lRecord.IsInDynamicDictionary, lRecord.IsInPropertyTable, lRecord.IsParametrizedText, lRecord.ContextString, lRecord.MajorRevisionIsObsolete, lRecord.TemplateMinorRevisionId, lRecord.LocalizedString);
				lRevisionStringList.Add(lRevisionString);
			}
			ioStrings.Add(lRevisionStringList);
		}

		/// <summary>
		/// Reads the new object.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		/// <param name="inParent">The in parent.</param>
		/// <returns></returns>
		protected override PdmDictionaryRecord ReadNewObject(IReader inReader, object inParent)
		{
			return new PdmDictionaryRecord(inReader);
		}

		/// <summary>
		/// Writes the object.
		/// </summary>
		/// <param name="inObject">The in object.</param>
		/// <param name="inWriter">The in writer.</param>
		protected override void WriteObject(PdmDictionaryRecord inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}

		/// <summary>
		/// Compares the specified in record1.
		/// </summary>
		/// <param name="inRecord1">The in record1.</param>
		/// <param name="inRecord2">The in record2.</param>
		/// <returns></returns>
		public int Compare(PdmDictionaryRecord inRecord1, PdmDictionaryRecord inRecord2)
		{
			int lCmp = PdmDictionaryId.Compare(inRecord1.Key, inRecord2.Key);
			if (lCmp != 0)
			{
				return lCmp;
			}
			return inRecord1.MinorRevisionId.MinorRevisionIndex.CompareTo(inRecord2.MinorRevisionId.MinorRevisionIndex);
		}

		#endregion Public Methods
	}
}
