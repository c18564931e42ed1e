using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Identifies a unit by its type and its index in the table of the type; packs in 16 bits.
	/// </summary>
	[Serializable]
	public struct UnitId : IEquatable<UnitId>, IComparable<UnitId>
	{
		/// <summary>
		/// Empty identifier (type None).
		/// </summary>
		public static readonly UnitId Empty = new UnitId(UnitType.None, 0);

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <param name="inIndex"> index</param>
		public UnitId(UnitType inType, byte inIndex)
		{
			type = inType;
			index = inIndex;
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public UnitId(IReader inReader)
		{
			type = (UnitType)inReader.ReadByte();
			index = inReader.ReadByte();
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		public UnitType Type
		{
			get { return type; }
		}
		/// <summary>
		/// Gets the index in the table of the type.
		/// </summary>
		public byte Index
		{
			get { return index; }
		}
		/// <summary>
		/// Indicates whether the identifier is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return type == UnitType.None; }
		}
		/// <summary>
		/// Indicates whether the identifier names a unit of the store.
		/// </summary>
		public bool IsValid
		{
			get { return GetUnit() != null; }
		}

		/// <summary>
		/// Gets the unit, or null when the identifier names none.
		/// </summary>
		/// <returns>unit</returns>
		public Unit GetUnit()
		{
			Unit[] lUnits = (byte)type < UnitStore.Units.Length ? UnitStore.Units[(byte)type] : null;
			return lUnits != null && index < lUnits.Length ? lUnits[index] : null;
		}
		/// <summary>
		/// Writes the identifier.
		/// </summary>
		/// <param name="inWriter"> writer</param>
		public void Write(IWriter inWriter)
		{
			inWriter.Write((byte)type);
			inWriter.Write(index);
		}

		public static explicit operator ushort(UnitId inId)
		{
			return (ushort)(((byte)inId.type << 8) | inId.index);
		}
		public static explicit operator UnitId(ushort inValue)
		{
			return new UnitId((UnitType)(inValue >> 8), (byte)inValue);
		}
		public static bool operator ==(UnitId inId1, UnitId inId2)
		{
			return inId1.type == inId2.type && inId1.index == inId2.index;
		}
		public static bool operator !=(UnitId inId1, UnitId inId2)
		{
			return !(inId1 == inId2);
		}
		public bool Equals(UnitId inOther)
		{
			return this == inOther;
		}
		public override bool Equals(object inObject)
		{
			return inObject is UnitId && this == (UnitId)inObject;
		}
		public override int GetHashCode()
		{
			return (ushort)this;
		}
		public int CompareTo(UnitId inOther)
		{
			return ((ushort)this).CompareTo((ushort)inOther);
		}
		public override string ToString()
		{
			return type.ToString() + "[" + index + "]";
		}

		#region Private

		private UnitType type;
		private byte index;

		#endregion
	}//UnitId
}//ZalsaNia.Kernel.TX.Units
