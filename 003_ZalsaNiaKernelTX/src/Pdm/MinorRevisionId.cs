using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Identifies a minor revision of a major revision of a PDM object; its identifying string is
	/// the one of the major revision followed by "_" and the minor index. Virtual instances derive from it.
	/// </summary>
	[Serializable]
	public class MinorRevisionId : IComparable, IComparable<MinorRevisionId>, IEquatable<MinorRevisionId>, IWritable, ISerializable
	{
		/// <summary>
		/// No revision.
		/// </summary>
		public static readonly MinorRevisionId Empty = new MinorRevisionId(MajorRevisionId.Empty, -1);

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inMajorRevisionId"> major revision</param>
		/// <param name="inMinorRevisionIndex"> minor index</param>
		public MinorRevisionId(MajorRevisionId inMajorRevisionId, short inMinorRevisionIndex)
		{
			majorRevisionId = inMajorRevisionId;
			minorRevisionIndex = inMinorRevisionIndex;
		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inObjectId"> object</param>
		/// <param name="inMajorRevisionIndex"> major index</param>
		/// <param name="inMinorRevisionIndex"> minor index</param>
		public MinorRevisionId(PdmObjectId inObjectId, short inMajorRevisionIndex, short inMinorRevisionIndex)
			: this(new MajorRevisionId(inObjectId, inMajorRevisionIndex), inMinorRevisionIndex)
		{
		}
		/// <summary>
		/// Creates the same revision of another object.
		/// </summary>
		/// <param name="inMinorRevisionId"> revision</param>
		/// <param name="inNewItemId"> other object</param>
		public MinorRevisionId(MinorRevisionId inMinorRevisionId, PdmObjectId inNewItemId)
		{
			majorRevisionId = new MajorRevisionId(inMinorRevisionId.majorRevisionId, inNewItemId);
			minorRevisionIndex = inMinorRevisionId.minorRevisionIndex;
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public MinorRevisionId(IReader inReader)
		{
			majorRevisionId = new MajorRevisionId(inReader);
			minorRevisionIndex = inReader.ReadInt16();
		}
		protected MinorRevisionId(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		public virtual PdmObjectId ObjectId => majorRevisionId.ObjectId;
		public virtual MajorRevisionId MajorRevisionId => majorRevisionId;
		public virtual short MajorRevisionIndex => majorRevisionId.MajorRevisionIndex;
		public virtual short MinorRevisionIndex => minorRevisionIndex;
		public PdmClassId ClassId => ObjectId.ClassId;
		public string Domain => ObjectId.Domain;
		public string Name => ObjectId.Name;
		public virtual bool IsEmpty => majorRevisionId.IsEmpty && minorRevisionIndex == -1;

		/// <summary>
		/// Gets the identifying string: the major revision's, "_", the minor index.
		/// </summary>
		public virtual string GetIdentifyingString()
		{
			return majorRevisionId.GetIdentifyingString() + "_" + minorRevisionIndex;
		}
		/// <summary>
		/// Parses an identifying string, of a virtual instance too.
		/// </summary>
		/// <param name="inIdentifyingString"> identifying string</param>
		/// <returns>identifier</returns>
		public static MinorRevisionId ParseIdentifyingString(string inIdentifyingString)
		{
			if (VirtualInstanceRevisionId.IsVirtualInstance(inIdentifyingString))
			{
				return VirtualInstanceRevisionId.ParseIdentifyingString(inIdentifyingString);
			}
			int lIx = inIdentifyingString.LastIndexOf('_');
			return new MinorRevisionId(MajorRevisionId.ParseIdentifyingString(inIdentifyingString.Substring(0, lIx)), short.Parse(inIdentifyingString.Substring(lIx + 1)));
		}

		public static bool operator ==(MinorRevisionId inId1, MinorRevisionId inId2)
		{
			return inId1 is null ? inId2 is null : inId1.Equals((object)inId2);
		}
		public static bool operator !=(MinorRevisionId inId1, MinorRevisionId inId2)
		{
			return !(inId1 == inId2);
		}

		/// <summary>
		/// Compares by identifying string, so virtual instances compare with the others.
		/// </summary>
		public int CompareTo(MinorRevisionId inOther)
		{
			return inOther is null ? 1 : string.CompareOrdinal(GetIdentifyingString(), inOther.GetIdentifyingString());
		}
		public int CompareTo(object inObject) => CompareTo(inObject as MinorRevisionId);
		public bool Equals(MinorRevisionId inOther) => this == inOther;
		public override bool Equals(object inObject)
		{
			MinorRevisionId lOther = inObject as MinorRevisionId;
			return !(lOther is null) && lOther.GetType() == GetType() && lOther.majorRevisionId == majorRevisionId && lOther.minorRevisionIndex == minorRevisionIndex;
		}
		public override int GetHashCode() => majorRevisionId.GetHashCode() ^ (minorRevisionIndex << 16);
		public override string ToString() => GetIdentifyingString();

		/// <inheritdoc />
		public void Write(IWriter inWriter)
		{
			majorRevisionId.Write(inWriter);
			inWriter.Write(minorRevisionIndex);
		}
		/// <inheritdoc />
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (var writer = new SerializationBinaryWriter(info))
			{
				Write(writer);
			}
		}

		#region Private

		private MajorRevisionId majorRevisionId;
		private short minorRevisionIndex;

		#endregion
	}
}
