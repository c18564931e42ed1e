using System.Security.AccessControl;
using System.Security.Principal;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// File helpers.
	/// </summary>
	public static class File
	{
		/// <summary>
		/// Lets every user read, change and delete the file at <paramref name="inPath"/>, e.g. a file in a folder shared by all users.
		/// </summary>
		public static void GrantFullControlToEveryone(string inPath)
		{
			FileSecurity lSecurity = System.IO.File.GetAccessControl(inPath);
			lSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
			System.IO.File.SetAccessControl(inPath, lSecurity);
		}
	}
}
