namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	using ZalsaNia.Kernel.SX.IO;

	/// <summary>
	/// Dictionary record identifier structure, given an object id, a major revision index and a localization id.
	/// </summary>
	public struct PdmDictionaryId
	{
		#region Private Fields

		private PdmObjectId objectId;
		private short majorRevisionIx;
		private PdmObjectId localizationId;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryId" /> class.
		/// </summary>
		public PdmDictionaryId(PdmObjectId inObjectId, short inMajorRevisionIx, PdmObjectId inLocalizationId)
		{
			objectId = inObjectId;
			majorRevisionIx = inMajorRevisionIx;
			localizationId = inLocalizationId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryId" /> class.
		/// </summary>
		public PdmDictionaryId(IReader inReader)
		{
			objectId = new PdmObjectId(inReader);
			majorRevisionIx = inReader.ReadInt16();
			localizationId = new PdmObjectId(inReader);
		}
		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the object id.
		/// </summary>
		public PdmObjectId ObjectId
		{
			get => objectId;

			set => objectId = value;
		}

		/// <summary>
		/// Gets or sets the major revision index.
		/// </summary>
		public short MajorRevisionIx
		{
			get => majorRevisionIx;

			set => majorRevisionIx = value;
		}

		/// <summary>
		/// Gets or sets the localization id.
		/// </summary>
		public PdmObjectId LocalizationId
		{
			get => localizationId;

			set => localizationId = value;
		}
		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Gets the minor revision id.
		/// </summary>
		/// <param name="inMinorRevisionIndex">Index of the in minor revision.</param>
		/// <returns></returns>
		public MinorRevisionId GetMinorRevisionId(short inMinorRevisionIndex)
		{
			// Combines the stored object and major revision with the given minor index.
			return new MinorRevisionId(objectId, majorRevisionIx, inMinorRevisionIndex);
		}

		#endregion Public Methods

		#region Internal Methods

		internal void Write(IWriter inWriter)
		{
			objectId.Write(inWriter);
			inWriter.Write(majorRevisionIx);
			localizationId.Write(inWriter);
		}

		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// Static comparer for the kernel data structures.
		/// </summary>
		/// <param name="inKey1">Key1 to compare.</param>
		/// <param name="inKey2">Key2 to compare.</param>
		/// <returns></returns>
		public static int Compare(PdmDictionaryId inKey1, PdmDictionaryId inKey2)
		{
			int lCmp = inKey1.ObjectId.CompareTo(inKey2.ObjectId);
			if (lCmp != 0)
			{
				return lCmp;
			}
			lCmp = inKey1.localizationId.CompareTo(inKey2.localizationId);
			if (lCmp != 0)
			{
				return lCmp;
			}
			return inKey1.MajorRevisionIx.CompareTo(inKey2.MajorRevisionIx);
		}

		#endregion Public Methods
	}
}
