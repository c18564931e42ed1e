/*
 * List of MajorRevisionId that converts to and from lists of identifying strings and serializes as
 * a 32-bit count followed by each id's object id and index.
 */
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	[Serializable]
	public sealed class MajorRevisionIdList : List<MajorRevisionId>
	{
        #region Constructors (public) - Default

        public MajorRevisionIdList()
        {
        }

        public MajorRevisionIdList(int inCapacity)
            :
            base(inCapacity)
        {
        }

        #endregion Constructors (public) - Default

        #region Constructors (public) - Identifying strings

        /// <summary>
        /// Each string is parsed in order by MajorRevisionId.ParseIdentifyingString; a malformed
        /// entry throws and no list is returned. GetIdentifyingStrings produces input this
        /// constructor accepts.
        /// </summary>
        public MajorRevisionIdList(StringList inIdentifyingStrings)
            :
            base(inIdentifyingStrings.Count)
        {
            foreach (string identifyingString in inIdentifyingStrings)
            {
                Add(MajorRevisionId.ParseIdentifyingString(identifyingString));
            }
        }

        #endregion Constructors (public) - Identifying strings

        #region Serialization

        internal MajorRevisionIdList(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// The count read first seeds the capacity, and the loop reads one id per slot of it,
		/// matching Write.
		/// </summary>
		internal MajorRevisionIdList(SerializationBinaryReader inReader)
			: base(inReader.ReadInt32())
		{
			for (int i = 0; i < Capacity; i++)
			{
				Add(new MajorRevisionId(inReader));
			}
		}

		#endregion Serialization

		#region Public   methods

		public StringList GetIdentifyingStrings()
		{
			StringList identifyingStrings = new StringList(Count);

			for (int i = 0; i < Count; i++)
			{
				identifyingStrings.Add(this[i].GetIdentifyingString());
			}

			return identifyingStrings;
		}

		#endregion Public   methods

		#region Protected   methods

		/// <summary>
		/// Per-element read and write overrides of the base list; each element uses the layout of
		/// MajorRevisionId.Write.
		/// </summary>
		protected override MajorRevisionId ReadNewObject(IReader inReader, object inParent)
		{
			return new MajorRevisionId(inReader);
		}

		protected override void WriteObject(MajorRevisionId inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}

		#endregion Protected   methods

		#region ISerializable

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (var writer = new SerializationBinaryWriter(info))
			{
				Write(writer);
			}
		}

		internal void Write(SerializationBinaryWriter inWriter)
		{
			// Count goes first so the reader knows how many ids follow.
			inWriter.Write(Count);

			foreach (MajorRevisionId revisionId in this)
			{
				revisionId.Write(inWriter);
			}
		}

		#endregion ISerializable
	}
}
