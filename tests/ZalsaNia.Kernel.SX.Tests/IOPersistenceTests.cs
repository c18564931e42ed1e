/*
 * Checks the Persistence object-graph format with test types identified by their Guid attributes.
 * ReadNew reads a Guid, finds the type that carries it and calls that type's reading constructor.
 * When the constructor takes a second argument, ReadNew passes the parent it was given. The main
 * test writes a header, a checksum slot filled in afterwards and the graph, then reads it all back
 * and compares the file's XOR checksum. The other tests cover an unknown Guid, an exception thrown
 * by a reading constructor, and leaving an object unread when its Guid is listed as an exception.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class IOPersistenceTests
	{
		/// <summary>
		/// A document written like TX's: "ZalsaNia", version, UInt64 checksum, then the object graph through Persistence,
		/// whose first part is a checksummed uncompressed header block.
		/// </summary>
		[Guid("6A0F3C55-63A4-4B0E-9C43-1D2B7E0C1F01")]
		public class TestDocument : IWritable
		{
			public int ModificationId;
			public CString Title;
			public string Note;
			public List<IWritable> Items = new List<IWritable>();
			public object PdmClient;

			public TestDocument()
			{
			}

			/// <summary>
			/// Reads in the same order Write writes: header block, note, item count, then each
			/// item. Items are read with this document as parent, which is how TestCircle gets its
			/// Parent.
			/// </summary>
			protected TestDocument(IReader inReader, object inPdmClient)
			{
				PdmClient = inPdmClient;
				// The header fields come from the block's own reader, and everything after it from
				// the outer reader, which ReadCompressed leaves just past the block.
				IReader lHeaderReader = new Decompressor().ReadCompressed(inReader);
				ModificationId = lHeaderReader.ReadInt32();
				Title = new CString(lHeaderReader);
				// ReadStringNull and WriteStringNull keep null apart from a string, so a null Note
				// reads back as null.
				Persistence.ReadStringNull(inReader, ref Note);
				int lCount = inReader.ReadInt32();
				for (int lIx = 0; lIx < lCount; lIx++)
					Items.Add((IWritable)Persistence.ReadNew(inReader, this));
			}

			public void Write(IWriter inWriter)
			{
				Compressor lCompressor = new Compressor(inWriter.FileVersion);
				lCompressor.DoesCompressBlockLength = false;
				lCompressor.PrepareStream(inWriter, CompressionType.None);
				lCompressor.Writer.Write(ModificationId);
				Title.Write(lCompressor.Writer);
				lCompressor.CloseStream(inWriter);
				Persistence.WriteStringNull(Note, inWriter);
				inWriter.Write(Items.Count);
				foreach (IWritable lItem in Items)
					Persistence.Write(lItem, inWriter);
			}
		}

		[Guid("6A0F3C55-63A4-4B0E-9C43-1D2B7E0C1F02")]
		public class TestCircle : IWritable
		{
			public double Radius;
			public object Parent;

			public TestCircle()
			{
			}

			/// <summary>
			/// Persistence reaches this private constructor and passes the reading document as the
			/// parent.
			/// </summary>
			private TestCircle(IReader inReader, object inParent)
			{
				Parent = inParent;
				Radius = inReader.ReadDouble();
			}

			public void Write(IWriter inWriter)
			{
				inWriter.Write(Radius);
			}
		}

		[Guid("6A0F3C55-63A4-4B0E-9C43-1D2B7E0C1F03")]
		public struct TestLabel : IWritable
		{
			public string Text;

			/// <summary>
			/// A struct also works; its reading constructor takes only the reader, so it receives
			/// no parent.
			/// </summary>
			public TestLabel(IReader inReader)
			{
				Text = inReader.ReadString();
			}

			public void Write(IWriter inWriter)
			{
				inWriter.Write(Text);
			}
		}

		/// <summary>
		/// A type whose reading constructor refuses what it reads.
		/// </summary>
		[Guid("6A0F3C55-63A4-4B0E-9C43-1D2B7E0C1F04")]
		public class TestRefusing : IWritable
		{
			public TestRefusing()
			{
			}

			public TestRefusing(IReader inReader)
			{
				// The exception reaches the caller of ReadNew with its type and message unchanged.
				throw new System.IO.InvalidDataException("refused");
			}

			public void Write(IWriter inWriter)
			{
			}
		}

		/// <summary>
		/// XOR of the little-endian 64-bit words at 8-byte aligned file offsets of the bytes from <paramref name="inStart"/>,
		/// as TX's DocumentChecksummer computes it.
		/// </summary>
		internal static ulong ComputeFileChecksum(byte[] inFile, long inStart)
		{
			ulong lChecksum = 0;
			for (long lIx = inStart; lIx < inFile.Length; lIx++)
				lChecksum ^= (ulong)inFile[lIx] << (int)(lIx % 8) * 8;
			return lChecksum;
		}

		[Fact]
		public void DocumentGraphWrittenToAFileIsReadBackWithTheTypesOfItsGuids()
		{
			string lPath = System.IO.Path.GetTempFileName();
			try
			{
				// The title includes braces and the note is null, so both are covered by the round
				// trip.
				TestDocument lDocument = new TestDocument { ModificationId = 42, Title = new CString("Part {1,2}3"), Note = null };
				lDocument.Items.Add(new TestCircle { Radius = 2.5 });
				lDocument.Items.Add(new TestLabel { Text = "Étiquette" });
				lDocument.Items.Add(null);

				ulong lChecksum;
				using (System.IO.FileStream lStream = new System.IO.FileStream(lPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
				{
					ChecksumBinaryWriter lWriter = new ChecksumBinaryWriter(lStream);
					lWriter.FileVersion = new Version(7, 18, 300, 0);
					lWriter.Write("ZalsaNia");
					lWriter.Write(123);
					// The checksum slot is written as zero and its position kept, then overwritten
					// once the checksum is known. The checksum covers only what is written while
					// EnablesChecksum is on.
					long lChecksumPosition = lWriter.Position;
					lWriter.Write((ulong)0);
					lWriter.EnablesChecksum = true;
					Persistence.Write(lDocument, lWriter);
					lWriter.EnablesChecksum = false;
					lChecksum = lWriter.Checksum;
					long lEnd = lWriter.Position;
					lWriter.Position = lChecksumPosition;
					lWriter.Write(lChecksum);
					lWriter.Position = lEnd;
					lWriter.Close();
				}

				TestDocument lRead;
				object lPdmClient = new object();
				using (IReader lReader = new BinaryReader(new System.IO.FileStream(lPath, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
				{
					Assert.Equal("ZalsaNia", lReader.ReadString());
					Assert.Equal(123, lReader.ReadInt32());
					Assert.Equal(lChecksum, lReader.ReadUInt64());
					// The checksum starts at the reader's position after the header, the same
					// offset at which EnablesChecksum was turned on while writing.
					Assert.Equal(ComputeFileChecksum(System.IO.File.ReadAllBytes(lPath), lReader.Position), lChecksum);
					// lPdmClient is the parent handed to the document's reading constructor, as
					// the later Assert.Same confirms.
					lRead = (TestDocument)Persistence.ReadNew(lReader, lPdmClient, null);
					// Position equal to length shows that the whole graph was read.
					Assert.Equal(lReader.Stream.Length, lReader.Position);
				}

				Assert.Same(lPdmClient, lRead.PdmClient);
				Assert.Equal(42, lRead.ModificationId);
				Assert.Equal("Part {1,2}3", lRead.Title.ToString());
				Assert.Null(lRead.Note);
				Assert.Equal(3, lRead.Items.Count);
				TestCircle lCircle = Assert.IsType<TestCircle>(lRead.Items[0]);
				Assert.Equal(2.5, lCircle.Radius);
				Assert.Same(lRead, lCircle.Parent);
				Assert.Equal("Étiquette", Assert.IsType<TestLabel>(lRead.Items[1]).Text);
				Assert.Null(lRead.Items[2]);
			}
			finally
			{
				System.IO.File.Delete(lPath);
			}
		}

		[Fact]
		public void ReadingRefusesAnUnknownTypeAndPassesOnTheReadingConstructorsError()
		{
			System.IO.MemoryStream lStream = new System.IO.MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			// An unknown Guid is followed by a valid object. The first ReadNew throws
			// TypeLoadException, and the reader can then read the next object.
			lWriter.Write(new System.Guid("0B6E4E0C-7C1D-4B59-A0B8-4F4A9D1A2E77").ToByteArray());
			Persistence.Write(new TestRefusing(), lWriter);

			lStream.Position = 0;
			BinaryReader lReader = new BinaryReader(lStream);
			Assert.Throws<System.TypeLoadException>(() => Persistence.ReadNew(lReader));
			Assert.Equal("refused", Assert.Throws<System.IO.InvalidDataException>(() => Persistence.ReadNew(lReader)).Message);
		}

		[Fact]
		public void AnObjectOfAnExceptedGuidIsLeftUnread()
		{
			System.IO.MemoryStream lStream = new System.IO.MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			Persistence.Write(new TestLabel { Text = "skipped" }, lWriter);
			Persistence.Write(new TestLabel { Text = "read" }, lWriter);

			lStream.Position = 0;
			BinaryReader lReader = new BinaryReader(lStream);
			System.Guid lLabelGuid = typeof(TestLabel).GUID;
			System.Guid lGuid;
			bool lIsException;
			// When the label's Guid is listed, no object is built. The method returns null,
			// reports the Guid and the exception flag, and leaves the reader at the object's data
			// for the caller.
			Assert.Null(Persistence.ReadNewWithExceptions(lReader, null, new[] { lLabelGuid }, out lGuid, out lIsException));
			Assert.True(lIsException);
			Assert.Equal(lLabelGuid, lGuid);
			Assert.Equal("skipped", lReader.ReadString());

			// With an empty exception list, the object is read as usual.
			object lRead = Persistence.ReadNewWithExceptions(lReader, null, new System.Guid[0], out lGuid, out lIsException);
			Assert.False(lIsException);
			Assert.Equal("read", ((TestLabel)lRead).Text);
		}
	}
}
