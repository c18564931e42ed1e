using System;
using System.Text;
using Microsoft.Win32;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Deployment.Update.Updates
{
	/// <summary>
	/// Account and password given for the proxy, kept per user under HKCU\SOFTWARE\ZALSANIA\Proxy Parameters
	/// (the password protected with the user's data protection key).
	/// </summary>
	internal static class ProxyCredentials
	{
		private const string KeyName = @"SOFTWARE\ZALSANIA\Proxy Parameters";

		/// <summary>
		/// Reads the saved credentials; values not saved leave the given ones as they are.
		/// </summary>
		public static void ReadFromRegistry(ref string ioAccount, ref string ioPassword)
		{
			try
			{
				using (RegistryKey lKey = Registry.CurrentUser.OpenSubKey(KeyName))
				{
					if (lKey == null) return;
					string lAccount = lKey.GetValue("Account") as string;
					byte[] lPassword = lKey.GetValue("Password") as byte[];
					if (lAccount != null) ioAccount = lAccount;
					if (lPassword != null) ioPassword = Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(lPassword, null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
				}
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("ProxyCredentials.ReadFromRegistry: " + ex.ToString());
			}
		}

		public static void SaveToRegistry(string inAccount, string inPassword)
		{
			try
			{
				using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(KeyName))
				{
					lKey.SetValue("Account", inAccount ?? string.Empty);
					lKey.SetValue("Password", System.Security.Cryptography.ProtectedData.Protect(Encoding.UTF8.GetBytes(inPassword ?? string.Empty), null, System.Security.Cryptography.DataProtectionScope.CurrentUser), RegistryValueKind.Binary);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("ProxyCredentials.SaveToRegistry: " + ex.ToString());
			}
		}
	}
}
