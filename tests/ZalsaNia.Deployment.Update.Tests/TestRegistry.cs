using Microsoft.Win32;

namespace ZalsaNia.Deployment.Update.Tests
{
	/// <summary>
	/// Removes what a test wrote into HKLM: the key, then its parents left empty.
	/// </summary>
	static class TestRegistry
	{
		public static void Delete(string inKey)
		{
			Registry.LocalMachine.DeleteSubKeyTree(inKey, false);
			for (string lKey = inKey.Substring(0, inKey.LastIndexOf('\\')); lKey.Contains("\\"); lKey = lKey.Substring(0, lKey.LastIndexOf('\\')))
			{
				using (RegistryKey lParent = Registry.LocalMachine.OpenSubKey(lKey))
				{
					if (lParent != null && (lParent.SubKeyCount > 0 || lParent.ValueCount > 0))
						return;
				}
				Registry.LocalMachine.DeleteSubKey(lKey, false);
			}
		}
	}
}
