using System;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	using ZalsaNia.Kernel.SX.IO;

	/// <summary>
	/// A record of PDM Dictionary shows the translation of a string from default culture to an other culture.
	/// </summary>
	public sealed class PdmDictionaryRecord : IComparable
	{
		#region Private Fields

		private MinorRevisionId minorRevisionId;
		private PdmObjectId localizationId;
		private bool isInDynamicDictionary;
		private bool isInPropertyTable;
		private bool isParamatrizedText;
		private string contextString;
		private bool majorRevisionIsObsolete;
		private MinorRevisionId templateMinorRevisionId;
		private string localizedString;
		private bool? isLastInMajorRevision;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecord" /> class.
		/// </summary>
		public PdmDictionaryRecord()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecord" /> class.
		/// </summary>
		public PdmDictionaryRecord(MinorRevisionId inMinorRevisionId, PdmObjectId inLocalizationId, bool inIsInDynamicDictionary, bool inIsInPropertyTable, bool inIsParametrizedText, string inContextString, bool inMajorRevisionIsObsolete, MinorRevisionId inTemplateMinorRevisionId, string inLocalizedString, bool? inIsLastInMajorRevision)
		{
			minorRevisionId = inMinorRevisionId;
			localizationId = inLocalizationId;
			isInDynamicDictionary = inIsInDynamicDictionary;
			isInPropertyTable = inIsInPropertyTable;
			isParamatrizedText = inIsParametrizedText;
			contextString = inContextString;
			majorRevisionIsObsolete = inMajorRevisionIsObsolete;
			templateMinorRevisionId = inTemplateMinorRevisionId;
			localizedString = inLocalizedString;
			isLastInMajorRevision = inIsLastInMajorRevision;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecord" /> class.
		/// </summary>
		public PdmDictionaryRecord(IReader inReader)
		{
			minorRevisionId = new MinorRevisionId(inReader);
			localizationId = new PdmObjectId(inReader);
			isInDynamicDictionary = inReader.ReadBoolean();
			isInPropertyTable = inReader.ReadBoolean();
			isParamatrizedText = inReader.ReadBoolean();
			contextString = inReader.ReadString();
			majorRevisionIsObsolete = inReader.ReadBoolean();
			templateMinorRevisionId = new MinorRevisionId(inReader);
			localizedString = inReader.ReadString();
			// Dynamic dictionary records in files older than 7.1.214 used the "Designation"
			// domain, which is mapped to "Description" on load.
			if (inReader.FileVersion.IsBefore(7, 1, 214) && isInDynamicDictionary)
			{
				if (localizationId.Id.Domain == "Designation")
				{
					localizationId = new PdmObjectId(localizationId.ClassId, "Description", localizationId.Name);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryRecord" /> class.
		/// </summary>
		/// <param name="inOriginal">The in original.</param>
		public PdmDictionaryRecord(PdmDictionaryRecord inOriginal)
		{
			minorRevisionId = inOriginal.minorRevisionId;
			localizationId = inOriginal.localizationId;
			isInDynamicDictionary = inOriginal.isInDynamicDictionary;
			isInPropertyTable = inOriginal.isInPropertyTable;
			isParamatrizedText = inOriginal.isParamatrizedText;
			contextString = inOriginal.contextString;
			majorRevisionIsObsolete = inOriginal.majorRevisionIsObsolete;
			templateMinorRevisionId = inOriginal.templateMinorRevisionId;
			localizedString = inOriginal.localizedString;
		}
		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the minor revision id.
		/// </summary>
		public MinorRevisionId MinorRevisionId
		{
			get => minorRevisionId;

			set => minorRevisionId = value;
		}

		/// <summary>
		/// Gets the object id.
		/// </summary>
		public PdmObjectId ObjectId
		{
			get => minorRevisionId.ObjectId;
		}

		/// <summary>
		/// Gets the localization id.
		/// </summary>
		public PdmObjectId LocalizationId
		{
			get => localizationId;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is in dynamic dictionary.
		/// </summary>
		public bool IsInDynamicDictionary
		{
			get => isInDynamicDictionary;

			set => isInDynamicDictionary = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is in property table.
		/// </summary>
		public bool IsInPropertyTable
		{
			get => isInPropertyTable;

			set => isInPropertyTable = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is parametrized text.
		/// </summary>
		public bool IsParametrizedText
		{
			get => isParamatrizedText;

			set => isParamatrizedText = value;
		}

		/// <summary>
		/// Gets or sets the context string.
		/// </summary>
		public string ContextString
		{
			get => contextString;

			set => contextString = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [major revision is obsolete].
		/// </summary>
		public bool MajorRevisionIsObsolete
		{
			get => majorRevisionIsObsolete;

			set => majorRevisionIsObsolete = value;
		}

		/// <summary>
		/// Gets or sets the template minor revision id.
		/// </summary>
		public MinorRevisionId TemplateMinorRevisionId
		{
			get => templateMinorRevisionId;

			set => templateMinorRevisionId = value;
		}

		/// <summary>
		/// Gets or sets the localized string.
		/// </summary>
		public string LocalizedString
		{
			get => localizedString;

			set => localizedString = value;
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		public PdmDictionaryId Key
		{
			// Leaves out the minor revision index, so all minor revisions of one major revision
			// share a key.
			get => new PdmDictionaryId(minorRevisionId.ObjectId, minorRevisionId.MajorRevisionIndex, localizationId);
		}

		/// <summary>
		/// Gets the LastInMajorRevision.
		/// </summary>
		public bool IsLastInMajorRevision => isLastInMajorRevision.Value;

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string lResultString = "(" + contextString + ") ";
			if (isParamatrizedText)
			{
				lResultString += "G";
			}
			if (isInPropertyTable)
			{
				lResultString += "P";
			}
			if (isInDynamicDictionary)
			{
				lResultString += "DD";
			}
			lResultString += "  ";
			lResultString += minorRevisionId;
			lResultString += "  ";
			lResultString += localizationId;
			lResultString += " : ";
			lResultString += localizedString;
			return lResultString;
		}
		#endregion Public Methods

		#region Internal Methods

		internal void Write(IWriter inWriter)
		{
			minorRevisionId.Write(inWriter);
			localizationId.Write(inWriter);
			inWriter.Write(isInDynamicDictionary);
			inWriter.Write(isInPropertyTable);
			inWriter.Write(isParamatrizedText);
			inWriter.Write(contextString);
			inWriter.Write(majorRevisionIsObsolete);
			templateMinorRevisionId.Write(inWriter);
			inWriter.Write(localizedString);
		}

		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// Compares this instance with other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns></returns>
		public int CompareTo(object inOther)
		{
			PdmDictionaryRecord lOther = (PdmDictionaryRecord) inOther;
			int lCmp = PdmDictionaryId.Compare(Key, lOther.Key);
			if (lCmp != 0)
			{
				return lCmp;
			}
			return MinorRevisionId.MinorRevisionIndex.CompareTo(lOther.MinorRevisionId.MinorRevisionIndex);
		}
		#endregion Public Methods
	}
}
