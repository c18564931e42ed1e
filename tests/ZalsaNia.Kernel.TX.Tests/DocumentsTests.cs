/*
 * Round-trips dictionary documents through files in a temporary folder of their own. A dictionary
 * built in memory is saved, reopened through the document factory and compared with the original.
 * Its translation packs are moved from New to Translated. Files with one altered byte, or with
 * content of another kind, are expected to be refused on load. The constructor starts the kernel
 * sessions and then creates the folder, and Dispose deletes the folder with everything in it, so
 * each test instance sees only its own files.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Globalization;

namespace ZalsaNia.Kernel.TX.Tests
{
	public class DocumentsTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID in "N" form (32 hex digits with no dashes) gives each test instance its own
		/// folder name, so two instances never write into the same folder.
		/// </summary>
		private readonly string directory = Path.Combine(Path.GetTempPath(), "TXTests-" + Guid.NewGuid().ToString("N"));

		public DocumentsTests()
		{
			// The sessions and the current PDM client must exist before any document is saved or
			// loaded. Start has an empty body: calling it only makes sure the static constructor
			// of Kernel has run, and that constructor runs once for all tests.
			Kernel.Start();
			Directory.CreateDirectory(directory);
		}

		public void Dispose()
		{
			Directory.Delete(directory, true);
		}

		/// <summary>
		/// Makes a dictionary with an entry of invariant text for each text.
		/// </summary>
		private static PdmDictionaryDocument MakeDictionary(params string[] inTexts)
		{
			PdmDictionaryDocument lDocument = new PdmDictionaryDocument();
			lDocument.InvariantDictionary = new PdmDictionary(CultureInfo.InvariantCulture);
			// The French dictionary stays empty here. The round-trip test reads only its culture
			// back, and the pack test fills it through UpdatePack.
			lDocument.TranslatedDictionary = new PdmDictionary(new CultureInfo("fr-FR"));
			// All records share one document-item object id at minor revision 0.0. Each text gets
			// its own localization id, Entry0, Entry1 and so on, so two texts make two distinct
			// records in input order.
			PdmObjectId lObjectId = new PdmObjectId(PdmClassId.DocumentItem, Guid.NewGuid().ToString(), "1");
			for (int i = 0; i < inTexts.Length; i++)
			{
				PdmObjectId lLocalizationId = new PdmObjectId(PdmClassId.LocalizableText, "Description", "Entry" + i);
				lDocument.InvariantDictionary.AddRecord(new PdmDictionaryRecord(new MinorRevisionId(lObjectId, 0, 0), lLocalizationId, false, false, false, string.Empty, false, MinorRevisionId.Empty, inTexts[i], null));
			}
			return lDocument;
		}

		[Fact]
		public void DictionarySavedAndReopenedIsEqual()
		{
			string lPath = Path.Combine(directory, "Terms" + PdmDictionaryDocument.FileExtension);
			PdmDictionaryDocument lDocument = MakeDictionary("Bracket", "Hinge");
			lDocument.SaveAs(lPath);

			// The factory returns a document of the base type. The cast checks that the saved file
			// is recognized as a dictionary document again.
			PdmDictionaryDocument lReopened = (PdmDictionaryDocument)DocumentFactoryStore.LoadDocument(lPath, true, PdmClientStore.CurrentPdmClient);
			Assert.Equal(2, lReopened.InvariantDictionary.Records.Count);
			Assert.Equal("Bracket", lReopened.InvariantDictionary.Records[0].LocalizedString);
			Assert.Equal("Hinge", lReopened.InvariantDictionary.Records[1].LocalizedString);
			// The revision id must survive the round trip, not only the texts.
			Assert.Equal(lDocument.InvariantDictionary.Records[1].MinorRevisionId, lReopened.InvariantDictionary.Records[1].MinorRevisionId);
			Assert.Equal("fr-FR", lReopened.TranslatedDictionary.Culture.Name);
			// The checksum recomputed from the file's bytes must match the one stored in its
			// header. A freshly saved file thus passes the same check that the corrupted file
			// fails.
			Assert.Equal(DocumentChecksummer.ComputeFileChecksum(lPath), ReadStoredChecksum(lPath));
		}

		[Fact]
		public void EntryIsTranslatedThroughItsPack()
		{
			PdmDictionaryDocument lDocument = MakeDictionary("Bracket");
			// The pack is taken anew from MakePacks after the update, so the assertions see the
			// document's new state rather than the object that was handed to UpdatePack.
			Assert.Equal(PdmDictionaryTranslationPackState.New, lDocument.MakePacks()[0].State);

			string lUpdated, lError;
			// Only the error output is checked. A null error means the translation was accepted.
			lDocument.UpdatePack(lDocument.MakePacks()[0], "Equerre", false, out lUpdated, out lError);
			Assert.Null(lError);
			PdmDictionaryTranslationPack lPack = lDocument.MakePacks()[0];
			Assert.Equal(PdmDictionaryTranslationPackState.Translated, lPack.State);
			Assert.Equal("Equerre", lPack.LocalizedStrings.GetLastString());
			Assert.Equal("Bracket", lPack.StringsToLocalize.GetLastString());
		}

		[Fact]
		public void CorruptedFileIsRefusedByItsChecksum()
		{
			string lPath = Path.Combine(directory, "Corrupted" + PdmDictionaryDocument.FileExtension);
			MakeDictionary("Bracket").SaveAs(lPath);
			// The checksummed header block follows the file header ("ZalsaNia", version, global
			// checksum: 21 bytes) and the type GUID (16): a type byte, its Int32 length, its UInt64
			// checksum, then its bytes. The last byte of the block is changed.
			byte[] lBytes = File.ReadAllBytes(lPath);
			// The block is preceded by 21 + 16 = 37 bytes, so its type byte is at 37 and its Int32
			// length at 38 to 41. Its UInt64 checksum then takes 42 to 49, and its bytes start at
			// 50.
			int lBlockLength = BitConverter.ToInt32(lBytes, 38);
			// XOR with a nonzero mask always changes the byte. With a length of 100, for example,
			// the byte at 149 is altered.
			lBytes[50 + lBlockLength - 1] ^= 0x5A;
			File.WriteAllBytes(lPath, lBytes);

			// After the change, the checksum stored in the header no longer matches the content.
			// Loading then ends in the kernel's TerminateException rather than returning a
			// document.
			Assert.NotEqual(DocumentChecksummer.ComputeFileChecksum(lPath), ReadStoredChecksum(lPath));
			Assert.Throws<SX.TerminateException>(() => DocumentFactoryStore.LoadDocument(lPath, true, PdmClientStore.CurrentPdmClient));
		}

		[Fact]
		public void FileOfAnotherKindIsRefused()
		{
			string lPath = Path.Combine(directory, "Other" + PdmDictionaryDocument.FileExtension);
			File.WriteAllText(lPath, "not a document");
			// Plain text without the file header is refused with its own exception type, which is
			// separate from the checksum failure.
			Assert.Throws<NotAZalsaNiaFileException>(() => DocumentFactoryStore.LoadDocument(lPath, true, PdmClientStore.CurrentPdmClient));
		}

		private static ulong ReadStoredChecksum(string inPath)
		{
			ulong lChecksum;
			bool lHasHeader;
			// ReadFileChecksum returns false when it finds no checksum to read, and the assert
			// turns that into a test failure instead of returning an unset value. The header flag
			// is not used.
			Assert.True(DocumentChecksummer.ReadFileChecksum(inPath, out lChecksum, out lHasHeader));
			return lChecksum;
		}
	}
}
