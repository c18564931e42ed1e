/*
 * Keeps one UnitFormat per unit type, with type 1 at index 0, and formats values through them.
 * Instances are built with defaults, copied, or read in the layout Write emits: a count, then that
 * many entries.
 */
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
public class UnitFormatArray
{
	/// <summary>
	/// Unit type 0 gets no slot, so type n lives at index n - 1.
	/// </summary>
	public static readonly int Length = UnitStore.Units.Length - 1;
	private UnitFormat[] formats = new UnitFormat[UnitFormatArray.Length];

	public UnitFormatArray()
	{
		for (int i = 0; i < UnitFormatArray.Length; i = checked(i + 1))
		{
			this.formats[i] = new UnitFormat((UnitType)checked((byte)(i + 1)));
		}
	}

	public UnitFormatArray(IReader inReader)
	{
		int num = inReader.ReadInt32();
		for (int i = 0; i < num; i = checked(i + 1))
		{
			this.formats[i] = new UnitFormat(inReader);
			// An entry whose type does not match its slot, such as type 3 read at index 1, becomes
			// a default for type 2.
			if ((byte)this.formats[i].UnitType != checked(i + 1))
			{
				this.formats[i] = new UnitFormat((UnitType)checked((byte)(i + 1)));
			}
		}
		// If the stream held fewer entries than Length, such as a count of 2, slots from index 2
		// on get defaults.
		for (int i = num; i < UnitFormatArray.Length; i = checked(i + 1))
		{
			this.formats[i] = new UnitFormat((UnitType)checked((byte)(i + 1)));
		}
	}

	public UnitFormatArray(UnitFormatArray inOriginal)
	{
		for (int i = 0; i < UnitFormatArray.Length; i = checked(i + 1))
		{
			this.formats[i] = inOriginal.formats[i];
		}
	}

	public UnitFormat this[UnitType inType]
	{
		get
		{
			// Type 0 gives index -1 and throws.
			return this.formats[checked((byte)inType - 1)];
		}
		set
		{
			this.formats[checked((byte)inType - 1)] = value;
		}
	}

	public void SetDecimalDigits(byte inDecimalDigits)
	{
		for (int i = 0; i < UnitFormatArray.Length; i = checked(i + 1))
		{
			UnitFormat unitFormat = this.formats[i];
			unitFormat.DecimalDigits = inDecimalDigits;
			// Storing the local back keeps the change if UnitFormat is a value type.
			this.formats[i] = unitFormat;
		}
	}

	public string Format(UnitType inType, double inValue, bool inOmitsEndSymbol)
	{
		UnitFormat unitFormat = this[inType];
		unitFormat.OmitsEndSymbol = inOmitsEndSymbol;
		return unitFormat.Format(inValue);
	}

	public string Format(UnitType inType, double inValue, byte inDecimalDigits, bool inOmitsEndSymbol)
	{
		UnitFormat unitFormat = this[inType];
		unitFormat.DecimalDigits = inDecimalDigits;
		unitFormat.OmitsEndSymbol = inOmitsEndSymbol;
		return unitFormat.Format(inValue);
	}

	public void Write(IWriter inWriter)
	{
		inWriter.Write(UnitFormatArray.Length);
		for (int i = 0; i < UnitFormatArray.Length; i = checked(i + 1))
		{
			this.formats[i].Write(inWriter);
		}
	}
}
}
