/*
 * Tests the substitution texts of String: "{$}" marks a text with parameters, "{$L=25}" gives L
 * its value, and ApplySubstitutions replaces {L} by that value. Values taken from an original can
 * be put into a translation whose parameters come in another order.
 */
using System.Collections.Generic;
using Xunit;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreStringTests
	{
		[Fact]
		public void SubstitutionsOfAnOriginalGoOverToItsTranslation()
		{
			string lOriginal = "{$}Plate {L} x {W}{$L=25}{$W=3}";
			Assert.True(String.HasSubstitutions(lOriginal));
			Assert.Equal("Plate 25 x 3", String.ApplySubstitutions(lOriginal));

			String.ExtractSubstitutions(lOriginal, false, out Dictionary<string, string> lValues);
			string lError = null;
			// The values of L and W are added to the translated text and the prefix is restored,
			// so it resolves with its own word order.
			string lTranslation = String.AddSubstitutionPrefix(String.AddSubstitutionValues("Platte {W} x {L}", lValues, ref lError));

			Assert.Null(lError);
			Assert.Equal("Platte 3 x 25", String.ApplySubstitutions(lTranslation));
		}

		[Fact]
		public void TranslationWithOtherParametersIsAnErrorAndMissingValueThrows()
		{
			String.ExtractSubstitutions("{$}Plate {L}{$L=25}", false, out Dictionary<string, string> lValues);
			string lError = null;
			// X has no value among those of the original, so an error text is returned.
			String.AddSubstitutionValues("Platte {X}", lValues, ref lError);

			Assert.NotNull(lError);
			// A parameter with no value makes ApplySubstitutions throw.
			Assert.Throws<System.FormatException>(() => String.ApplySubstitutions("{$}Plate {L}"));
		}

		[Fact]
		public void LogicalComparerOrdersNumbersByValue()
		{
			List<string> lNames = new List<string> { "Part10", "part2", "Part1" };
			// Case is ignored and runs of digits compare by value, so 2 precedes 10.
			lNames.Sort(String.LogicalComparer);

			Assert.Equal(new[] { "Part1", "part2", "Part10" }, lNames);
		}
	}
}
