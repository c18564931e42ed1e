/*
 * Checks IO.Directory.DeleteContents on a temporary folder that holds a read-only file and nested
 * subfolders. Called with false, it empties the folder but keeps it; called with true, it also
 * removes the folder. Both calls return an empty result.
 */
using Xunit;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class IODirectoryTests
	{
		[Fact]
		public void DeleteContentsEmptiesTheFolderAndReportsNothingLeft()
		{
			string lFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(lFolder, "sub", "subsub"));
			System.IO.File.WriteAllText(System.IO.Path.Combine(lFolder, "a.txt"), "a");
			System.IO.File.WriteAllText(System.IO.Path.Combine(lFolder, "sub", "subsub", "b.txt"), "b");
			System.IO.File.SetAttributes(System.IO.Path.Combine(lFolder, "a.txt"), System.IO.FileAttributes.ReadOnly);

			Assert.Empty(IO.Directory.DeleteContents(lFolder, false));
			Assert.Empty(System.IO.Directory.GetFileSystemEntries(lFolder));
			Assert.Empty(IO.Directory.DeleteContents(lFolder, true));
			Assert.False(System.IO.Directory.Exists(lFolder));
		}
	}
}
