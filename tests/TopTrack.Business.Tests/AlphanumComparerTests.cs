/*
 * Checks that AlphanumComparer sorts null first, compares runs of digits by numeric value and
 * ignores letter case.
 */
using System.Linq;
using TopTrack.Business.Services;
using Xunit;

namespace TopTrack.Business.Tests
{
    /// <summary>
    /// The order GeneralService gives versions and companies.
    /// </summary>
    public class AlphanumComparerTests
    {
        [Fact]
        public void NumbersInNamesOrderByValueAndLettersWithoutCase()
        {
            string[] lNames = { "1.14.0", "Company 10", "1.9.2", null, "company 2", "1.9", "1.09.3" };

            // 1.9.2 comes before 1.09.3 because 9 and 09 tie by value and then 2 < 3 decides;
            // "company 2" comes before "Company 10" because 2 < 10.
            Assert.Equal(new[] { null, "1.9", "1.9.2", "1.09.3", "1.14.0", "company 2", "Company 10" }, lNames.OrderBy(n => n, new AlphanumComparer()));
        }
    }
}
