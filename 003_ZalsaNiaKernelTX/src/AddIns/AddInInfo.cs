/*
 * Holds an add-in's GUID, name, version and manufacturer, and converts a list of them to and from
 * one text string. Entries are separated by ';'. Each entry is either a bare GUID, or GUID ':'
 * six-digit version ':' quoted name, optionally followed by ':' quoted manufacturer. Inside the
 * quoted fields, '"', ':' and ';' are escaped with a backslash. GetAddInsInfoString writes only
 * the GUID for add-ins in AddIn's standard-name table, and ParseAddInsInfoString fills any missing
 * fields from that table, the current kernel version and the default manufacturer.
 */
using System;

namespace ZalsaNia.Kernel.TX.AddIns
{
	public struct AddInInfo
	{
		Guid guid;
		String name;
		Version version;
		String manufacturer;

		public AddInInfo(Guid inGuid, String inName, Version inVersion, String inManufacturer)
		{
			guid = inGuid;
			name = inName;
			version = inVersion;
			manufacturer = inManufacturer;
		}

		public Guid Guid
		{
			get
			{
				return guid;
			}
		}

		public String Name
		{
			get
			{
				return name;
			}
		}

		public Version Version
		{
			get
			{
				return version;
			}
		}

		public Kernel.SX.Version VersionWithFormat
		{
			get
			{
				return new Kernel.SX.Version(version.Major, version.Minor, version.Build, 0);
			}
		}

		public String Manufacturer
		{
			get
			{
				return manufacturer;
			}
		}

		/// <summary>
		/// Returns the first occurrence at or after inStartIx that is not directly preceded by a
		/// backslash, or -1 if there is none. For example, searching ':' in `a\:b:c` from 0 skips
		/// index 2 and returns 4. Only the single preceding character is checked, and an occurrence
		/// at index 0 is never treated as escaped.
		/// </summary>
		private static int SearchSeparatorCharIndex(char inSeparatorChar, int inStartIx, string inText)
		{
			int lOccurrenceIx = -1;
			int lStartIx = inStartIx;
			bool lKeepOn = false;
			do
			{
				lOccurrenceIx = inText.IndexOf(inSeparatorChar, lStartIx);
				if (lOccurrenceIx == -1)
					return -1;
				else if (lOccurrenceIx != 0 && inText.Substring(lOccurrenceIx - 1, 1) == @"\")
				{
					lStartIx = lOccurrenceIx + 1;
					lKeepOn = true;
				}
				else
					lKeepOn = false;
			}
			while (lKeepOn);
			return lOccurrenceIx;
		}

		/// <summary>
		/// Reverses the three escapes that GetAddInsInfoString adds; for example, `a\:b` becomes
		/// `a:b`. Any other backslashes are left in place.
		/// </summary>
		private static string ReplaceSpecialChar(string inText)
		{
			return inText.Replace(@"\""", @"""").Replace(@"\:", ":").Replace(@"\;", ";");
		}

		/// <summary>
		/// A null or empty input gives an empty list. Each loop pass parses one entry that ends at
		/// the next unescaped ';' or at the end of the text. The loop stops after the entry that
		/// has no ';' after it.
		/// </summary>
		public static Kernel.SX.Collections.Generic.List<AddInInfo> ParseAddInsInfoString(string inAddInsInfoString)
		{
			Kernel.SX.Collections.Generic.List<AddInInfo> lAddInsInfo = new Kernel.SX.Collections.Generic.List<AddInInfo>();
			if (String.IsNullOrEmpty(inAddInsInfoString))
				return lAddInsInfo;
			int lStartIndex = 0;
			int lSemicolonIndex = 0;
			while (lSemicolonIndex != -1)
			{
				int lColonIndex = SearchSeparatorCharIndex(':', lStartIndex, inAddInsInfoString);
				lSemicolonIndex = SearchSeparatorCharIndex(';', lStartIndex, inAddInsInfoString);

				Guid lGuid;
				// Used as the version unless the entry also carries a name field (see the branch
				// that assigns the parsed version).
				Version lVersion = new Version(Kernel.SX.Version.Current.Major, Kernel.SX.Version.Current.Minor, Kernel.SX.Version.Current.Build);
				String lName = String.Empty;
				String lManufacturer = "ZALSANIA";

				// No separators remain, so the rest of the text is a bare GUID. new Guid throws
				// FormatException on malformed text, and an unknown GUID leaves Name null.
				if (lSemicolonIndex == -1 && lColonIndex == -1)
				{
					lGuid = new Guid(inAddInsInfoString.Substring(lStartIndex, inAddInsInfoString.Length - lStartIndex));
					lName = AddIn.GetZalsaNiaStandardAddInNameByGuid(lGuid);
				}
				else if ((lColonIndex == -1) || (lSemicolonIndex != -1 && lColonIndex > lSemicolonIndex))
				{
					lGuid = new Guid(inAddInsInfoString.Substring(lStartIndex, lSemicolonIndex - lStartIndex));
					lName = AddIn.GetZalsaNiaStandardAddInNameByGuid(lGuid);
				}
				else
				{
					// The version field is exactly six digits after the colon: one for major, two
					// for minor and three for build. For example, "712345" gives 7.12.345.
					lGuid = new Guid(inAddInsInfoString.Substring(lStartIndex, lColonIndex - lStartIndex));
					string VersionString = inAddInsInfoString.Substring(lColonIndex + 1, 6);
					int VersionMajor = int.Parse(VersionString.Substring(0, 1));
					int VersionMinor = int.Parse(VersionString.Substring(1, 2));
					int VersionBuild = int.Parse(VersionString.Substring(3, 3));
					// No further colon means the entry holds only a version, so the name comes
					// from the standard table.
					lColonIndex = SearchSeparatorCharIndex(':', lColonIndex + 1, inAddInsInfoString);
					if (lColonIndex == -1)
					{
						lName = AddIn.GetZalsaNiaStandardAddInNameByGuid(lGuid);
					}
					else
					{
						// A colon beyond the next ';' belongs to a later entry. The version parsed
						// above is applied only in the else branch, so an entry with a version but
						// no name keeps the current kernel version.
						int lSemiColonIndex = SearchSeparatorCharIndex(';', lColonIndex, inAddInsInfoString);
						if(lSemiColonIndex != -1 && lColonIndex > lSemiColonIndex)
						{
							lName = AddIn.GetZalsaNiaStandardAddInNameByGuid(lGuid);
						}
						else
						{
                            lVersion = new Version(VersionMajor, VersionMinor, VersionBuild);
							// lQuoteIndex is the opening quote right after the colon, and the
							// closing one is the next unescaped '"'. With the colon at c and
							// `"ab"` following, the quotes are at c+1 and c+4, so the substring
							// starts at c+2 with length 2. An empty `""` leaves the name empty.
							int lQuoteIndex = lColonIndex + 1;
							//search for the ending quote by considering that if there is a quote
							//before it contains a double quote as data, it is not the ending one.
							int lEndQuoteIndex = SearchSeparatorCharIndex('\"', lQuoteIndex + 1, inAddInsInfoString);
							String lNameString = String.Empty; 
							if (lEndQuoteIndex != (lQuoteIndex + 1) )
							{
							    lNameString = inAddInsInfoString.Substring(lQuoteIndex + 1, lEndQuoteIndex - 1 - (lQuoteIndex + 1) + 1);
							}
							lName = ReplaceSpecialChar(lNameString);
							// A manufacturer is present only if another colon exists before this
							// entry's ';'.
							lColonIndex = SearchSeparatorCharIndex(':', lColonIndex + 1, inAddInsInfoString);
							if ((lColonIndex == -1) || (lSemicolonIndex != -1 && lColonIndex > lSemicolonIndex))
							{
								lManufacturer = "ZALSANIA";
							}
							else
							{
								String lManufacturerString;
								// The slice runs from just after `:"` up to the character before
								// the last one ahead of the ';' or the end, assuming the closing
								// quote sits directly there. For example, with `:"Xyz";` and the
								// colon at c, the ';' is at c+6, giving length 3 and "Xyz".
								if (lSemicolonIndex == -1)
								{
									lManufacturerString = inAddInsInfoString.Substring(lColonIndex + 2, inAddInsInfoString.Length - 2 - (lColonIndex + 2) + 1);
								}
								else
								{
									lManufacturerString = inAddInsInfoString.Substring(lColonIndex + 2, lSemicolonIndex - 2 - (lColonIndex + 2) + 1);
								}
								lManufacturer = ReplaceSpecialChar(lManufacturerString);
							}
						}
					}
				}
				lAddInsInfo.Add(new AddInInfo(lGuid, lName, lVersion, lManufacturer));
				// When lSemicolonIndex is -1 this value is 0, but the loop condition ends the
				// parse first.
				lStartIndex = lSemicolonIndex + 1;
			}
			return lAddInsInfo;
		}

		/// <summary>
		/// Entries are joined with ';', and an empty list gives an empty string, which
		/// ParseAddInsInfoString maps back to an empty list. Standard add-ins are written as the
		/// GUID alone. Others get a version such as 7.5.12 written as "705012", then the escaped
		/// quoted name, then the manufacturer only when it differs from the default.
		/// </summary>
		public static String GetAddInsInfoString(Kernel.SX.Collections.Generic.List<AddInInfo> inAddInsInfo)
		{
			String lAddInsInfoString = String.Empty;
			bool lNotFirst = false;
			foreach (AddInInfo lAddInInfo in inAddInsInfo)
			{
				if (lNotFirst)
					lAddInsInfoString += ";";
				else
					lNotFirst = true;
				lAddInsInfoString += lAddInInfo.Guid.ToString();
				if(AddIn.GetZalsaNiaStandardAddInNameByGuid(lAddInInfo.Guid) == null)
				{
					lAddInsInfoString += ":" + lAddInInfo.Version.Major.ToString() + lAddInInfo.Version.Minor.ToString("D2") + lAddInInfo.Version.Build.ToString("D3");
					String lNameString = lAddInInfo.Name.Replace("\"","\\\"");
					lNameString = lNameString.Replace(":", "\\:");
					lNameString = lNameString.Replace(";", "\\;");
					lAddInsInfoString += ":\"" + lNameString + "\"";
					if(lAddInInfo.Manufacturer != "ZALSANIA")
					{
					String lManufacturerString = lAddInInfo.Manufacturer.Replace("\"", "\\\"");
					lManufacturerString = lManufacturerString.Replace(":", "\\:");
					lManufacturerString = lManufacturerString.Replace(";", "\\;");
					lAddInsInfoString += ":\"" + lManufacturerString + "\"";
					}
				}
			}
			return lAddInsInfoString;
		}
	}
}
