/*
 * Checks CString, a byte-wise string. The test covers building it from characters, text and other
 * CStrings, a write and read round trip, matching nested brackets, ordinal ordering, and
 * incrementing a trailing number with carry.
 */
using Xunit;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class IOCStringTests
	{
		[Fact]
		public void TextIsWrittenReadAndEditedByteWise()
		{
			CStringBuilder lBuilder = new CStringBuilder();
			lBuilder.Add(CSChar.CurvyLeftBracket);
			lBuilder.Add("2,{a}");
			lBuilder.Add(CSChar.CurvyRightBracket);
			lBuilder.Add(new CString("19"));
			CString lText = lBuilder.ToCString();

			System.IO.MemoryStream lStream = new System.IO.MemoryStream();
			lText.Write(new BinaryWriter(lStream));
			lStream.Position = 0;
			CString lRead = new CString(new BinaryReader(lStream));
			Assert.True(lRead == lText);
			Assert.Equal("{2,{a}}19", lRead.ToString());
			// Starting from the outer brace at 0, the inner pair at 3 and 5 is skipped, so the
			// matching close brace is at 6.
			Assert.Equal(6, lRead.FindNestedEnd(0, CSChar.CurvyRightBracket));
			// Indexing at Length returns the terminating 0 byte.
			Assert.Equal(0, lRead[lRead.Length]);
			Assert.True(new CString("ab") < new CString("abc") && new CString("abc") < new CString("abd"));
		}

		/// <summary>
		/// With no trailing digits, as in "?", a 1 is appended. "99" carries into a new leading
		/// digit and gives "100".
		/// </summary>
		[Theory]
		[InlineData("{2,3}1", "{2,3}2")]
		[InlineData("a99", "a100")]
		[InlineData("9", "10")]
		[InlineData("?", "?1")]
		public void EndingNumberIsIncrementedWithItsCarry(string inText, string inExpected)
		{
			Assert.Equal(inExpected, CString.IncrementEndingNumber(new CString(inText)).ToString());
		}
	}
}
