using Microsoft.Win32;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The registry calls the product makes, done with Microsoft.Win32.Registry.
	/// </summary>
	public static class Advapi32
	{
		/// <summary>
		/// The registry view a key is opened in.
		/// </summary>
		public enum RegWow64Options
		{
			None = 0,
			KEY_WOW64_64KEY = 0x0100,
			KEY_WOW64_32KEY = 0x0200
		}

		/// <summary>
		/// Opens a sub key of a root key in the 64-bit or 32-bit view of the registry; null when it is missing.
		/// </summary>
		public static RegistryKey OpenSubKey(RegistryKey inParentKey, string inSubKeyName, bool inWritable, RegWow64Options inOptions)
		{
			RegistryHive lHive = inParentKey.Name.StartsWith("HKEY_LOCAL_MACHINE") ? RegistryHive.LocalMachine : inParentKey.Name.StartsWith("HKEY_USERS") ? RegistryHive.Users : RegistryHive.CurrentUser;
			RegistryView lView = inOptions == RegWow64Options.KEY_WOW64_64KEY ? RegistryView.Registry64 : inOptions == RegWow64Options.KEY_WOW64_32KEY ? RegistryView.Registry32 : RegistryView.Default;
			using (RegistryKey lBaseKey = RegistryKey.OpenBaseKey(lHive, lView))
			{
				return lBaseKey.OpenSubKey(inSubKeyName, inWritable);
			}
		}

		/// <summary>
		/// Reads a boolean (a DWORD or a "true"/"false" string) of HKCU\Software\ZALSANIA\inSubKeyName;
		/// the default value when it is missing or unreadable.
		/// </summary>
		public static bool ReadCurrentUserZalsaNiaBooleanValue(string inSubKeyName, string inValueName, bool inDefaultValue)
		{
			using (RegistryKey lKey = Registry.CurrentUser.OpenSubKey(@"Software\ZALSANIA\" + inSubKeyName, false))
			{
				object lValue = lKey != null ? lKey.GetValue(inValueName) : null;
				bool lResult;
				if (lValue is int)
				{
					return (int)lValue != 0;
				}
				return lValue != null && bool.TryParse(lValue.ToString(), out lResult) ? lResult : inDefaultValue;
			}
		}
	}
}
