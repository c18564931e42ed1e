using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Identifies an object of the PDM by its class, its domain and its name. Its identifying string
	/// is "class_domain&amp;name", as "11_f7853f15-07f1-4d6b-b397-d05ccabd6713&amp;6_208606" for a project.
	/// </summary>
	[Serializable]
	public sealed class PdmObjectId : IComparable, IComparable<PdmObjectId>, IEquatable<PdmObjectId>, IWritable, ISerializable
	{
		/// <summary>
		/// No object.
		/// </summary>
		public static readonly PdmObjectId Empty = new PdmObjectId(PdmClassId.None, string.Empty, string.Empty);

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inClassId"> class</param>
		/// <param name="inDomain"> domain</param>
		/// <param name="inName"> name</param>
		public PdmObjectId(PdmClassId inClassId, string inDomain, string inName)
		{
			classId = inClassId;
			domain = inDomain;
			name = inName;
		}
		/// <summary>
		/// Creates a new instance from its identifying string.
		/// </summary>
		/// <param name="inIdentifyingString"> identifying string</param>
		public PdmObjectId(string inIdentifyingString)
		{
			// The class ends at the first underscore and the domain at the first '&' after it; the
			// name, the rest, may hold both.
			int lClassEnd = inIdentifyingString.IndexOf('_');
			int lDomainEnd = lClassEnd < 0 ? -1 : inIdentifyingString.IndexOf('&', lClassEnd);
			if (lDomainEnd < 0)
			{
				throw new FormatException("Invalid PDM object identifier: " + inIdentifyingString);
			}
			classId = (PdmClassId)byte.Parse(inIdentifyingString.Substring(0, lClassEnd));
			domain = inIdentifyingString.Substring(lClassEnd + 1, lDomainEnd - lClassEnd - 1);
			name = inIdentifyingString.Substring(lDomainEnd + 1);
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public PdmObjectId(IReader inReader)
		{
			classId = (PdmClassId)inReader.ReadByte();
			domain = inReader.ReadString();
			name = inReader.ReadString();
		}
		internal PdmObjectId(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		public PdmClassId ClassId => classId;
		public string Domain => domain;
		public string Name => name;
		/// <summary>
		/// Gets the domain and the name as a global unique name.
		/// </summary>
		public Gun Id => new Gun(domain, name);
		public bool IsEmpty => classId == PdmClassId.None && domain.Length == 0 && name.Length == 0;

		/// <summary>
		/// Gets the identifying string: "class_domain&amp;name".
		/// </summary>
		public string GetIdentifyingString()
		{
			return ((byte)classId).ToString() + "_" + domain + "&" + name;
		}
		/// <summary>
		/// Parses an identifying string.
		/// </summary>
		/// <param name="inIdentifyingString"> identifying string</param>
		/// <returns>identifier</returns>
		public static PdmObjectId ParseIdentifyingString(string inIdentifyingString)
		{
			return new PdmObjectId(inIdentifyingString);
		}

		public static bool operator ==(PdmObjectId inId1, PdmObjectId inId2)
		{
			return inId1 is null ? inId2 is null : inId1.CompareTo(inId2) == 0;
		}
		public static bool operator !=(PdmObjectId inId1, PdmObjectId inId2)
		{
			return !(inId1 == inId2);
		}
		public static bool operator <(PdmObjectId inId1, PdmObjectId inId2)
		{
			return inId1 is null ? !(inId2 is null) : inId1.CompareTo(inId2) < 0;
		}
		public static bool operator >(PdmObjectId inId1, PdmObjectId inId2)
		{
			return !(inId1 is null) && inId1.CompareTo(inId2) > 0;
		}

		/// <summary>
		/// Compares by class, then domain, then name; null comes first.
		/// </summary>
		public int CompareTo(PdmObjectId inOther)
		{
			if (inOther is null)
			{
				return 1;
			}
			int lResult = classId.CompareTo(inOther.classId);
			if (lResult == 0)
			{
				lResult = string.CompareOrdinal(domain, inOther.domain);
			}
			return lResult != 0 ? lResult : string.CompareOrdinal(name, inOther.name);
		}
		public int CompareTo(object inObject) => CompareTo(inObject as PdmObjectId);
		public bool Equals(PdmObjectId inOther) => this == inOther;
		public override bool Equals(object inObject) => this == inObject as PdmObjectId;
		public override int GetHashCode() => (int)classId ^ domain.GetHashCode() ^ name.GetHashCode();
		public override string ToString() => GetIdentifyingString();

		/// <inheritdoc />
		public void Write(IWriter inWriter)
		{
			inWriter.Write((byte)classId);
			inWriter.Write(domain);
			inWriter.Write(name);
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

		private PdmClassId classId;
		private string domain;
		private string name;

		#endregion
	}
}
