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
	}
}
