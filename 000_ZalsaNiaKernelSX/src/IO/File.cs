using System;
using System.IO;
using System.Runtime.InteropServices;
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
		/// rw-rw-rw-
		/// </summary>
		private const uint ReadWriteForAllMode = 0x1B6;

		[DllImport("libc", SetLastError = true)]
		private static extern int chmod(string inPath, uint inMode);

		/// <summary>
		/// Lets every user read, change and delete the file at <paramref name="inPath"/>, e.g. a file in a folder shared by
		/// all users. Where files have no access control lists (Unix), the file's mode lets every user read and write it.
		/// </summary>
		public static void GrantFullControlToEveryone(string inPath)
		{
			if (!Environment.OSVersion.IsWindows)
			{
				if (chmod(inPath, ReadWriteForAllMode) != 0)
					throw new IOException("Unable to let every user write " + inPath + " (error " + Marshal.GetLastWin32Error() + ").");
				return;
			}
			FileSecurity lSecurity = System.IO.File.GetAccessControl(inPath);
			lSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
			System.IO.File.SetAccessControl(inPath, lSecurity);
		}
	}
}
