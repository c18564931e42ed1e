/*
 * Tests the SX generic collections: a Set that keeps one element per comparer class, interval
 * queries and a by-ref TryGetValue on the SX SortedDictionary, a dictionary holding several values
 * per key, and a priority heap. Each test builds its collection, fills it, and checks membership
 * or order.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CollectionsDictionaryTests
	{
		[Fact]
		public void SetHoldsEachElementOnceUnderItsComparer()
		{
			Set<string> lSet = new Set<string>(StringComparer.OrdinalIgnoreCase);
			Assert.True(lSet.IsEmpty);

			// Under OrdinalIgnoreCase "PART" equals "Part", so Add returns false; AddRange then
			// skips "part" as well and adds only "Assembly", leaving 2.
			Assert.True(lSet.Add("Part"));
			Assert.False(lSet.Add("PART"));
			lSet.AddRange(new[] { "part", "Assembly" });

			Assert.Equal(2, lSet.Count);
			Assert.Contains("assembly", lSet);
			Assert.True(lSet.Remove("PART"));
			Assert.DoesNotContain("Part", lSet);
		}

		[Fact]
		public void GetInIntervalYieldsTheKeysBetweenBothBoundsIncluded()
		{
			// Keys sorted by row (Y) then column (X), as the sparse matrix builds its rows.
			SortedDictionary<Point, double> lCoefficients = new SortedDictionary<Point, double>(
				System.Collections.Generic.Comparer<Point>.Create((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X)));
			// With the row-first comparer the keys sort as (0,0), (0,1), (2,1), (MaxValue,1),
			// (0,2).
			lCoefficients[new Point(2, 1)] = 3.0;
			lCoefficients[new Point(0, 0)] = 1.0;
			lCoefficients[new Point(0, 1)] = 2.0;
			lCoefficients[new Point(int.MaxValue, 1)] = 4.0;
			lCoefficients[new Point(0, 2)] = 5.0;

			// Both bounds are included, so the interval from (0,1) to (MaxValue,1) takes all of
			// row 1, the key at X = MaxValue too.
			Assert.Equal(new[] { 2.0, 3.0, 4.0 }, lCoefficients.GetInInterval(new Point(0, 1), new Point(int.MaxValue, 1)).Select(e => e.Value));
			// Row 2 holds only (0,2), which sorts before the lower bound (1,2), so nothing comes
			// back.
			Assert.Empty(lCoefficients.GetInInterval(new Point(1, 2), new Point(int.MaxValue, 2)));
			// Since Y is compared first, the interval from (0,2) to (0,9) spans rows 2 to 9, in
			// which (0,2) is the only key.
			Assert.Equal(new[] { 5.0 }, lCoefficients.GetInInterval(new Point(0, 2), new Point(0, 9)).Select(e => e.Value));
		}

		[Fact]
		public void TryGetValueByRefLeavesTheValueOfAMissingKey()
		{
			SortedDictionary<string, string> lArguments = new SortedDictionary<string, string> { { "user", "u1" } };
			string lValue = "default";

			// On a missing key the by-ref overload leaves the caller's value as it was, so a
			// default set beforehand survives.
			Assert.False(lArguments.TryGetValue("password", ref lValue));
			Assert.Equal("default", lValue);
			Assert.True(lArguments.TryGetValue("user", ref lValue));
			Assert.Equal("u1", lValue);
		}

		[Fact]
		public void MultiValueDictionaryKeepsEveryValueOfAKeyInOrder()
		{
			MultiValueDictionary<string, int> lUnits = new MultiValueDictionary<string, int>(StringComparer.InvariantCulture);
			lUnits.Add("m", 1);
			lUnits.Add("mm", 2);
			lUnits.Add("m", 3);

			// The values of a key come back in the order they were added, and an unknown key
			// yields an empty sequence rather than an exception.
			Assert.Equal(new[] { 1, 3 }, lUnits.GetValues("m"));
			Assert.Empty(lUnits.GetValues("km"));
			Assert.Equal(new[] { "m", "mm" }, lUnits.Keys);
		}

		[Fact]
		public void PriorityHeapPopsInTheComparerOrder()
		{
			// Reversed comparer, as the solver uses to explore the largest bound first.
			PriorityHeap<double, string> lHeap = new PriorityHeap<double, string>(System.Collections.Generic.Comparer<double>.Create((x, y) => y.CompareTo(x)));
			lHeap.Push(1.0, "low");
			lHeap.Push(5.0, "high");
			lHeap.Push(3.0, "middle");
			lHeap.Push(4.0, "second");

			// With the reversed comparer the largest priority pops first; Pop on an empty heap
			// throws.
			Assert.Equal(new[] { "high", "second", "middle", "low" }, new[] { lHeap.Pop(), lHeap.Pop(), lHeap.Pop(), lHeap.Pop() });
			Assert.Equal(0, lHeap.Count);
			Assert.Throws<InvalidOperationException>(() => lHeap.Pop());
		}
	}
}
