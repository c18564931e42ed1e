/*
 * Checks Version: parsing fills missing parts with zero, ordering compares part by part, and
 * conversion to and from int keeps that order. It also checks that files from a later major
 * version are refused and that build comparisons leave the revision out.
 */
using System;
using Xunit;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class VersionTests
	{
		[Fact]
		public void ParsedVersionsOrderByEachPartInTurn()
		{
			Version lOlder = new Version("7.18.299");
			Version lNewer = new Version(7, 18, 302, 0);

			Assert.True(lOlder < lNewer);
			Assert.True(lOlder.IsBefore(7, 18, 300));
			Assert.True(lNewer.IsEqualOrAfter(7, 18, 302));
			Assert.Equal(new Version(7, 18, 299, 0), lOlder);
			Assert.True(new Version(8, 0, 0, 0) > new Version(7, 99, 999, 9));
			Assert.Equal("7.18", lNewer.GetMajorMinorString());
		}

		[Fact]
		public void VersionStoredAsIntReadsBackAndKeepsOrder()
		{
			Version lVersion = new Version("6.11.216.23");

			Assert.Equal(lVersion, (Version)(int)lVersion);
			Assert.True((int)new Version(7, 99, 999, 9) < (int)new Version(8, 0, 0, 0));
			// Revision 63 still sorts before the next build, so the int order follows build before
			// revision.
			Assert.True((int)new Version(7, 18, 301, 63) < (int)new Version(7, 18, 302, 0));
		}

		[Fact]
		public void FileOfALaterVersionIsRefused()
		{
			// An older file passes, while one a major version above Current throws.
			Version.CheckCurrentCanRead(new Version(7, 0, 0, 0));
			Version lLater = new Version(Version.Current.Major + 1, 0, 0, 0);

			Assert.Throws<Exception>(() => Version.CheckCurrentCanRead(lLater));
		}

		[Fact]
		public void BuildComparisonsLeaveTheRevisionOut()
		{
			Assert.True(new Version(7, 15, 21, 0).IsBuildBefore(7, 15, 22));
			Assert.False(new Version(7, 14, 500, 0).IsBuildBefore(7, 15, 22));
			// IsAfter looks only at major, minor and build, so 7.1.63 with revision 5 is not after
			// 7.1.63.
			Assert.False(new Version(7, 1, 63, 5).IsAfter(7, 1, 63));
			Assert.True(new Version(7, 1, 64, 0).IsAfter(7, 1, 63));
		}
	}
}
