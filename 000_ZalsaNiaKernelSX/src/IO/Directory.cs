using System.Collections.Generic;
using System.IO;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Directory helpers.
	/// </summary>
	public static class Directory
	{
		/// <summary>
		/// Deletes the files and sub-directories of <paramref name="inDirectory"/>, and the directory itself with
		/// <paramref name="inDeletesDirectory"/>, going on past the entries that can not be deleted.
		/// </summary>
		/// <returns>The paths of the entries left: empty when all is deleted.</returns>
		public static List<string> DeleteContents(string inDirectory, bool inDeletesDirectory)
		{
			List<string> lLeftEntries = new List<string>();
			foreach (string lFile in System.IO.Directory.GetFiles(inDirectory))
			{
				try
				{
					System.IO.File.SetAttributes(lFile, FileAttributes.Normal);
					System.IO.File.Delete(lFile);
				}
				catch (IOException)
				{
					lLeftEntries.Add(lFile);
				}
				catch (System.UnauthorizedAccessException)
				{
					lLeftEntries.Add(lFile);
				}
			}
			foreach (string lSubDirectory in System.IO.Directory.GetDirectories(inDirectory))
				lLeftEntries.AddRange(DeleteContents(lSubDirectory, true));

			if (inDeletesDirectory && lLeftEntries.Count == 0)
			{
				try
				{
					System.IO.Directory.Delete(inDirectory);
				}
				catch (IOException)
				{
					lLeftEntries.Add(inDirectory);
				}
				catch (System.UnauthorizedAccessException)
				{
					lLeftEntries.Add(inDirectory);
				}
			}
			return lLeftEntries;
		}
	}
}
