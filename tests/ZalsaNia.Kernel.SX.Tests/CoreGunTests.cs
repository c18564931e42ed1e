/*
 * Tests Gun values: writing to a binary stream and reading back, formatting and parsing, equality,
 * hashing and ordering.
 */
using System.IO;
using Xunit;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreGunTests
	{
		[Fact]
		public void GunWrittenThenReadBackIsEqual()
		{
			Gun lGun = new Gun("$ZalsaNia.Kernel.TX.Templates", "ProjectTemplates");
			MemoryStream lStream = new MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			lGun.Write(lWriter);
			// Two guns go into one stream and are read back in the same order, the empty one last.
			Gun.Empty.Write(lWriter);
			lWriter.Flush();
			lStream.Position = 0;

			BinaryReader lReader = new BinaryReader(lStream);
			Gun lRead = new Gun(lReader);
			Assert.True(lRead == lGun);
			Assert.Equal(lGun.GetHashCode(), lRead.GetHashCode());
			Assert.True(new Gun(lReader).IsEmpty);
		}

		[Fact]
		public void FormattedGunParsesBackAndOtherTextsParseEmpty()
		{
			Gun lGun = new Gun("$ZalsaNia.Kernel.TX.Pdm", "Configurations");

			Assert.Equal(lGun, Gun.Parse(lGun.Format()));
			// A text not in the formatted form, or null, parses to the empty Gun instead of
			// throwing.
			Assert.True(Gun.Parse("DefaultColumn").IsEmpty);
			Assert.True(Gun.Parse(null).IsEmpty);
		}

		[Fact]
		public void GunsOrderByDomainThenName()
		{
			Gun lA = new Gun("$A", "Z");
			Gun lB = new Gun("$B", "A");

			// The domain decides first, so "$A" precedes "$B" although "Z" follows "A"; with equal
			// domains the name decides.
			Assert.True(lA.CompareTo(lB) < 0);
			Assert.True(new Gun("$A", "Y").CompareTo(lA) < 0);
			Assert.True(lA != lB);
			Assert.False(lA.Equals(null));
		}
	}
}
