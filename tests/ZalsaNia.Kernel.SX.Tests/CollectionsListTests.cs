/*
 * Tests the SX list types: sorted insertion and binary search on StringList, AddIfNew, and the
 * virtual ReplaceAt behind the indexer. It also covers the live Array of DoubleList, content
 * comparison on IntList, the events of ListWithEvents, and writing lists to a binary stream and
 * reading them back.
 */
using System.IO;
using System.Linq;
using Xunit;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CollectionsListTests
	{
		[Fact]
		public void InsertSortedKeepsOrderAndPlacesEqualsAfterThoseThere()
		{
			StringList lNames = new StringList();
			StringList lValues = new StringList();
			foreach (string lName in new[] { "b", "d", "a", "b" })
				lValues.Insert(lNames.InsertSorted(lName), lName + lValues.Count);

			Assert.Equal(new[] { "a", "b", "b", "d" }, lNames.ToArray());
			Assert.Equal(new[] { "a2", "b0", "b3", "d1" }, lValues.ToArray());
			// An existing "b" is not added again; instead the index of the one found is returned,
			// here 1.
			Assert.Equal(1, lNames.InsertSortedIfNew("b"));
			Assert.Equal(4, lNames.Count);
			// "c" is missing, so the search returns the complement of its insertion point 3,
			// between "b" and "d".
			Assert.Equal(~3, lNames.BinarySearch("c", System.Collections.Generic.Comparer<string>.Default));
		}

		[Fact]
		public void AddIfNewAddsOnlyMissingElements()
		{
			List<string> lList = new List<string> { "x" };

			Assert.False(lList.AddIfNew("x"));
			Assert.True(lList.AddIfNew("y"));
			Assert.Equal(new[] { "x", "y" }, lList.ToArray());
		}

		[Fact]
		public void ReplaceAtGoesThroughTheOverridableHookAndChecksTheIndex()
		{
			CountingList lList = new CountingList { 1, 2 };
			// The indexer setter goes through ReplaceAt, which CountingList overrides to count the
			// calls.
			lList[1] = 5;

			Assert.Equal(1, lList.Replacements);
			Assert.Equal(5, lList.GetLast());
			// Index 2 equals Count, so it is rejected.
			Assert.Throws<System.ArgumentOutOfRangeException>(() => lList.ReplaceAt(2, 0));
		}

		[Fact]
		public void ArrayIsTheLiveStorageAndEnsureRoomForKeepsIt()
		{
			DoubleList lList = new DoubleList();
			// Room for 10 is made up front, so the ten Adds keep the same array and writes into
			// Array show through the list.
			lList.EnsureRoomFor(10);
			double[] lArray = lList.Array;
			for (int i = 0; i < 10; i++)
				lList.Add(i);
			lList.Array[3] = 30.0;

			Assert.Same(lArray, lList.Array);
			Assert.Equal(30.0, lList[3]);
			// Shrinking to 2 and growing back to 4 gives zeros in the new slots, not the old
			// values 2 and 3.
			lList.Count = 2;
			lList.Count = 4;
			Assert.Equal(new[] { 0.0, 1.0, 0.0, 0.0 }, lList.ToArray());
		}

		[Fact]
		public void HasSameContentComparesElementsInOrder()
		{
			// The assertions show that this list holds 1, 2 and 3.
			IntList lKey = new IntList(1, 3);

			Assert.True(lKey.HasSameContent(new[] { 1, 2, 3 }));
			Assert.False(lKey.HasSameContent(new[] { 1, 3, 2 }));
			Assert.False(lKey.HasSameContent(new[] { 1, 2 }));
			Assert.Equal(lKey.GetContentHashCode(), new IntList(lKey).GetContentHashCode());
		}

		[Fact]
		public void ListWithEventsRaisesEventsAroundEachChange()
		{
			List<string> lLog = new List<string>();
			ListWithEvents<string> lList = new ListWithEvents<string>();
			lList.Inserted += (s, e) => lLog.Add("inserted " + lList[e.Index]);
			lList.Removing += (s, e) => lLog.Add("removing " + lList[e.Index]);
			lList.Removed += (s, e) => lLog.Add("removed " + e.Object + " at " + e.Index);
			lList.Clearing += (s, e) => lLog.Add("clearing " + lList.Count);
			lList.Modified += (s, e) => lLog.Add("modified");

			lList.Add("a");
			lList.Add("b");
			lList.Remove("a");
			lList[0] = "c";
			lList.Clear();

			// Removing comes while the element is still in place, and Removed carries the element
			// and its old index. Modified follows each change, a set logs as a removal then an
			// insertion, and Clearing comes while the list still holds its element.
			Assert.Equal(new[] { "inserted a", "modified", "inserted b", "modified", "removing a", "removed a at 0", "modified",
				"removing b", "removed b at 0", "modified", "inserted c", "modified", "clearing 1", "modified" }, lLog.ToArray());
		}

		[Fact]
		public void ListWrittenIsReadBackWithItsParent()
		{
			MemoryStream lStream = new MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			new List<Item>(new[] { new Item("a", null), new Item("b", null) }).Write(lWriter);
			new IntList(new[] { 4, -1 }).Write(lWriter);
			lStream.Position = 0;

			BinaryReader lReader = new BinaryReader(lStream);
			// The lists are read in the order they were written, and the second argument reaches
			// each item as its Parent.
			List<Item> lItems = new List<Item>(lReader, "parent");
			IntList lInts = new IntList(lReader);

			Assert.Equal(new[] { "a", "b" }, lItems.Select(lItem => lItem.Name));
			Assert.Equal("parent", lItems[1].Parent);
			Assert.Equal(new[] { 4, -1 }, lInts.ToArray());
			// The reads consumed every byte written, so each list reads back exactly what it
			// wrote.
			Assert.Equal(lStream.Length, lStream.Position);
		}

		private sealed class CountingList : List<int>
		{
			public int Replacements;

			public override void ReplaceAt(int inIx, int inObject)
			{
				base.ReplaceAt(inIx, inObject);
				Replacements++;
			}
		}

		// The GUID lets SX.IO.Persistence find the type, should the list write its elements with their type.
		[System.Runtime.InteropServices.Guid("6A0E3D52-8C1B-4F0B-9D0C-3C2F4B7E1A55")]
		private sealed class Item : IWritable
		{
			public readonly string Name;
			public readonly object Parent;

			public Item(string inName, object inParent)
			{
				Name = inName;
				Parent = inParent;
			}

			/// <summary>
			/// Reads back the Name that Write stores; the parent comes from the caller, not from
			/// the stream.
			/// </summary>
			private Item(IReader inReader, object inParent) : this(inReader.ReadString(), inParent)
			{
			}

			public void Write(IWriter inWriter)
			{
				inWriter.Write(Name);
			}
		}
	}
}
