using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// Represents a driver of an instance given one value: its name, the type of driver and the
	/// value. As a string, the value is "letter:value", the letter and the text coming from the
	/// manager of the type of driver (see <see cref="InstanceDriverManagerStore"/>).
	/// </summary>
	[Serializable]
	[Guid("64a4f422-65f7-49c6-b87a-9486dbf14aeb")]
	public sealed class BasicInstanceSubstitution : InstanceSubstitution
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDriverName"> name of the driver</param>
		/// <param name="inDriverType"> type of driver</param>
		/// <param name="inDriverValue"> value</param>
		public BasicInstanceSubstitution(string inDriverName, byte inDriverType, Property inDriverValue)
		{
			driverName = inDriverName;
			driverType = inDriverType;
			driverValue = inDriverValue;
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		/// <param name="inParent"> parent</param>
		public BasicInstanceSubstitution(IReader inReader, object inParent)
		{
			driverName = inReader.ReadString();
			driverType = inReader.ReadByte();
			driverValue = Property.ReadNew(inReader);
		}

		public string DriverName => driverName;
		public byte DriverType => driverType;
		public Property DriverValue => driverValue;
		/// <summary>
		/// Gets the value as a string: "letter:value".
		/// </summary>
		public string DriverValueAsString => GetDriverTypeLetter(driverType) + ":" + InstanceDriverManagerStore.FindManager(driverType).GetDriverValueAsString(driverValue);
		public override bool IsGeometric => InstanceDriverManagerStore.FindManager(driverType).IsGeometric;

		/// <summary>
		/// Gets the letter of a type of driver.
		/// </summary>
		/// <param name="inDriverType"> type of driver</param>
		/// <returns>letter</returns>
		public static char GetDriverTypeLetter(byte inDriverType)
		{
			return InstanceDriverManagerStore.FindManager(inDriverType).DriverLetter;
		}
		/// <summary>
		/// Parses a driver given as "letter:value"; a composite driver is parsed by its manager.
		/// </summary>
		/// <param name="inDriverName"> name of the driver</param>
		/// <param name="inDriverValue"> value as a string</param>
		/// <returns>substitution</returns>
		public static InstanceSubstitution ParseDriverValue(string inDriverName, string inDriverValue)
		{
			int lIx = inDriverValue.IndexOf(':');
			if (lIx != 1)
			{
				throw new Exception("Invalid instance driver value: " + inDriverValue);
			}
			foreach (InstanceDriverManager lManager in InstanceDriverManagerStore.InstanceDriverManagers)
			{
				if (lManager.DriverLetter == inDriverValue[0])
				{
					string lValue = inDriverValue.Substring(lIx + 1);
					if (lManager.IsComposite)
					{
						return lManager.ParseCompositeDriverValue(inDriverName, lValue);
					}
					return new BasicInstanceSubstitution(inDriverName, lManager.DriverType, lManager.ParseDriverValue(lValue));
				}
			}
			throw new Exception("Instance driver manager not found: " + inDriverValue);
		}

		public override object Clone()
		{
			return new BasicInstanceSubstitution(driverName, driverType, Property.MakeClone(driverValue));
		}
		public override void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues)
		{
			AddToDecomposition(driverName, DriverValueAsString, ioDriverNames, ioDriverValues);
		}
		public override string GetDisplayString()
		{
			return driverName + " = " + (driverValue != null ? driverValue.ToString() : string.Empty);
		}
		public override string GetTreeText()
		{
			return GetDisplayString();
		}
		public override void Write(IWriter inWriter)
		{
			inWriter.Write(driverName);
			inWriter.Write(driverType);
			Property.WriteNew(inWriter, driverValue);
		}
		public override bool Equals(InstanceSubstitution inOther)
		{
			BasicInstanceSubstitution lOther = inOther as BasicInstanceSubstitution;
			return lOther != null && lOther.driverName == driverName && lOther.driverType == driverType && Equals(lOther.driverValue, driverValue);
		}
		public override int CompareTo(InstanceSubstitution inOther)
		{
			BasicInstanceSubstitution lOther = inOther as BasicInstanceSubstitution;
			return lOther != null ? string.CompareOrdinal(driverName, lOther.driverName) : base.CompareTo(inOther);
		}

		#region Private

		private string driverName;
		private byte driverType;
		private Property driverValue;

		#endregion
	}
}
