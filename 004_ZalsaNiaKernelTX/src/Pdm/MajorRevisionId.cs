/*
 * Identifies a major revision as a PDM object id paired with a short revision index, and orders
 * such ids by object id first and index second. It converts to and from an identifying string made
 * of the object's identifying string, an underscore and the index. It writes itself as the object
 * id followed by a 16-bit index, which both reader constructors read back in that order. Empty
 * pairs PdmObjectId.Empty with index -1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Project original")]
	[Serializable]
	[Guid("23BDA733-321F-48f2-AFA8-C05DFF642E05")]
	public sealed class MajorRevisionId : IComparable, IComparable<MajorRevisionId>, IEquatable<MajorRevisionId>, IWritable, ISerializable
	{
		#region Static fields and constants

		/// <summary>
		/// IsEmpty holds only when both parts match this value; an empty object id with index 0 is
		/// not empty.
		/// </summary>
		public static readonly MajorRevisionId Empty = new MajorRevisionId(PdmObjectId.Empty, -1);

		#endregion Static fields and constants

		#region Private fields

		private PdmObjectId objectId;
		private short majorRevisionIndex;

		#endregion Private fields

		#region Internal constructors

		internal MajorRevisionId(PdmClassId inClassId, string inDomain, string inName, short inMajorRevisionIndex)
		{
			objectId = new PdmObjectId(inClassId, inDomain, inName);
			majorRevisionIndex = inMajorRevisionIndex;
		}

		internal MajorRevisionId(PdmObjectId inObjectId, short inMajorRevisionIndex)
		{
			objectId = inObjectId;
			majorRevisionIndex = inMajorRevisionIndex;
		}

		/// <summary>
		/// Keeps the revision index of an existing id but attaches it to another object: index 4 of
		/// one object becomes index 4 of inNewItemId.
		/// </summary>
		internal MajorRevisionId(MajorRevisionId inMajorRevisionId, PdmObjectId inNewItemId)
		{
			objectId = inNewItemId;
			majorRevisionIndex = inMajorRevisionId.MajorRevisionIndex;
		}

		/// <summary>
		/// Same layout as the SerializationBinaryReader constructor below; both must change
		/// together with Write.
		/// </summary>
		internal MajorRevisionId(IReader inReader)
		{
			objectId = new PdmObjectId(inReader);
			majorRevisionIndex = inReader.ReadInt16();
		}

		#endregion Internal constructors

		#region Serialization

		internal MajorRevisionId(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		internal MajorRevisionId(SerializationBinaryReader inReader)
		{
			objectId = new PdmObjectId(inReader);
			majorRevisionIndex = inReader.ReadInt16();
		}

        #endregion Serialization

        #region Operators

        /// <summary>
        /// Equal when object ids and indexes both match; null equals only null.
        /// </summary>
        public static bool operator ==(MajorRevisionId inRevisionId1, MajorRevisionId inRevisionId2)
		{
			if (inRevisionId1 is null)
			{
				if (inRevisionId2 is null)
				{
					return (true);
				}
				else
				{
					return (false);
				}
			}
			else
			{
				if (inRevisionId2 is null)
				{
					return (false);
				}
				else
				{
					return ((inRevisionId1.objectId == inRevisionId2.objectId)
						&& (inRevisionId1.MajorRevisionIndex == inRevisionId2.MajorRevisionIndex));
				}
			}
		}

		public static bool operator !=(MajorRevisionId inRevisionId1, MajorRevisionId inRevisionId2)
		{
			if (inRevisionId1 is null)
			{
				if (inRevisionId2 is null)
				{
					return (false);
				}
				else
				{
					return (true);
				}
			}
			else
			{
				if (inRevisionId2 is null)
				{
					return (true);
				}
				else
				{
					return ((inRevisionId1.objectId != inRevisionId2.objectId)
						|| (inRevisionId1.MajorRevisionIndex != inRevisionId2.MajorRevisionIndex));
				}
			}
		}

		/// <summary>
		/// Null sorts before any non-null id and two nulls are neither less nor greater; otherwise
		/// object ids decide and the index breaks ties, so for the same object index 1 &lt; index
		/// 2.
		/// </summary>
		public static bool operator <(MajorRevisionId inRevisionId1, MajorRevisionId inRevisionId2)
		{
			if (inRevisionId1 is null)
			{
				if (inRevisionId2 is null)
				{
					return (false);
				}
				else
				{
					return (true);
				}
			}
			else
			{
				if (inRevisionId2 is null)
				{
					return (false);
				}
				else
				{
					if (inRevisionId1.objectId < inRevisionId2.objectId)
					{
						return true;
					}
					else if (inRevisionId1.objectId > inRevisionId2.objectId)
					{
						return false;
					}
					else
					{
						return inRevisionId1.MajorRevisionIndex < inRevisionId2.MajorRevisionIndex;
					}
				}
			}
		}

		public static bool operator >(MajorRevisionId inRevisionId1, MajorRevisionId inRevisionId2)
		{
			if (inRevisionId1 is null)
			{
				return (false);
			}
			else
			{
				if (inRevisionId2 is null)
				{
					return (true);
				}
				else
				{
					if (inRevisionId1.objectId > inRevisionId2.objectId)
					{
						return true;
					}
					else if (inRevisionId1.objectId < inRevisionId2.objectId)
					{
						return false;
					}
					else
					{
						return inRevisionId1.MajorRevisionIndex > inRevisionId2.MajorRevisionIndex;
					}
				}
			}
		}

        #endregion Operators

        #region Properties

        public PdmClassId ClassId
		{
			get
			{
				return ObjectId.ClassId;
			}
		}

		public PdmObjectId ObjectId
		{
			get
			{
				return objectId;
			}
		}

		public string Domain
		{
			get
			{
				return objectId.Domain;
			}
		}

		public string Name
		{
			get
			{
				return objectId.Name;
			}
		}

		public short MajorRevisionIndex
		{
			get
			{
				return majorRevisionIndex;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return objectId.IsEmpty && majorRevisionIndex == -1;
			}
		}

        #endregion Properties

        #region Public   methods

        public override bool Equals(object o)
		{
			return (o is MajorRevisionId) && (this == (MajorRevisionId)o);
		}

		public override int GetHashCode()
		{
			// The short index is widened to int before the XOR, so -1 flips every bit of the
			// object id hash.
			return objectId.GetHashCode() ^ majorRevisionIndex;
		}

		public string GetIdentifyingString()
		{
			return objectId.GetIdentifyingString() + "_" + majorRevisionIndex;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Project original")]
		public static MajorRevisionId ParseIdentifyingString(string inIdentifyingString)
		{
			// Splits at the last underscore, so underscores inside the object's own identifying
			// string stay with it: for ..._12 the index is 12. short.Parse throws on a non-numeric
			// or out-of-range index such as 40000.
			int charIndex = SX.String.IndexOfLastChar(inIdentifyingString, '_');
			PdmObjectId objectId = PdmObjectId.ParseIdentifyingString(inIdentifyingString.Substring(0, charIndex));
			short revisionIndex = short.Parse(inIdentifyingString.Substring(charIndex + 1));

			return new MajorRevisionId(objectId, revisionIndex);
		}

		public override string ToString()
		{
			return GetIdentifyingString();
		}

        #endregion Public   methods

        #region IWritable Members

        public void Write(IWriter inWriter)
		{
			objectId.Write(inWriter);
			inWriter.Write(majorRevisionIndex);
		}

		#endregion IWritable Members

		#region IComparable Members

		/// <summary>
		/// Throws InvalidCastException for an argument of another type.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			MajorRevisionId revisionId = (MajorRevisionId)obj;

			return CompareTo(revisionId);
		}

		#endregion IComparable Members

		#region IComparable<MajorRevisionId> Members

		/// <summary>
		/// Unlike the operators, this dereferences inRevisionId, so a null argument throws
		/// NullReferenceException.
		/// </summary>
		public int CompareTo(MajorRevisionId inRevisionId)
		{
			int diff = objectId.CompareTo(inRevisionId.objectId);

			if (diff != 0)
			{
				return diff;
			}

			return majorRevisionIndex.CompareTo(inRevisionId.majorRevisionIndex);
		}

		#endregion IComparable<MajorRevisionId> Members

		#region IEquatable<MajorRevisionId> Members

		public bool Equals(MajorRevisionId other)
		{
			return this == other;
		}

        #endregion IEquatable<MajorRevisionId> Members


        #region ISerializable

        /// <summary>
        /// Overload resolution picks the internal Write(SerializationBinaryWriter), which writes
        /// the same two values in the same order as Write(IWriter).
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (var writer = new SerializationBinaryWriter(info))
            {
                Write(writer);
            }
        }

        internal void Write(SerializationBinaryWriter inWriter)
        {
            objectId.Write(inWriter);
            inWriter.Write(majorRevisionIndex);
        }

		#endregion ISerializable
	}
}
