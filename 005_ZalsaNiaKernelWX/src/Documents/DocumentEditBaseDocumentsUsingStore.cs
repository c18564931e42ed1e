using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// Class used to store and load DocumentEditBaseDocumentsUsing outside of a user-session.
	/// Stores files in CommonApplicationData folder instead of ApplicationData. 
	/// </summary>
	internal class DocumentEditBaseDocumentsUsingStore
	{
		/// <summary>
		/// One shared store; its counts live only in memory until Save writes them.
		/// </summary>
		internal static DocumentEditBaseDocumentsUsingStore Store = new DocumentEditBaseDocumentsUsingStore();

		/// <summary>
		/// Occurs when the document editor is saving the list of used ids.
		/// </summary>
		[Obfuscation(ApplyToMembers = false)]
		public static event System.EventHandler DocumentsUsingWriting;

		/// <summary>
		/// File name of the xml contained in the fd file.
		/// </summary>
		public const string Filename = "DocumentsUsing";
		/// <summary>
		/// Extension for the fd file.
		/// </summary>
		public const string FudExtension = ".TopFud";
		/// <summary>
		/// Extension for the xml file.
		/// </summary>
		public const string XmlExtension = ".xml";

		/// <summary>
		/// values holds accepted counts; pendingValues holds the latest choice per control until
		/// AcceptPending or CancelPending.
		/// </summary>
		ZalsaNia.Kernel.SX.Collections.Generic.List<DocumentData> values = new ZalsaNia.Kernel.SX.Collections.Generic.List<DocumentData>();
		Dictionary<string, DocumentData> pendingValues = new Dictionary<string, DocumentData>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentEditBaseDocumentsUsingStore"/> class for serialization.
		/// </summary>
		public DocumentEditBaseDocumentsUsingStore()
		{
		}

		/// <summary>
		/// Adds the pending increment.
		/// </summary>
		/// <param name="inControl">The in control.</param>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inMinorRevisionId">The minor revision identifier.</param>
		internal void AddPendingIncrement(System.Windows.Forms.Control inControl, System.Type inDocumentType, MinorRevisionId inMinorRevisionId)
		{
			// The key is the control name; an unnamed control is keyed by its parents' names,
			// innermost last, ending in "." (e.g. "Form.Panel."), so separate unnamed controls can
			// share a key.
			string key = inControl.Name;
			if (string.IsNullOrEmpty(key))
			{
				for (System.Windows.Forms.Control temp = inControl.Parent; temp != null; temp = temp.Parent)
				{
					key = temp.Name + "." + key;
				}
			}

			// A null revision drops any pending choice for this control instead of recording one.
			if (inMinorRevisionId == null)
			{
				pendingValues.Remove(key);
				return;
			}

			string type = inDocumentType.FullName;
			string pdmId = inMinorRevisionId.ObjectId.GetIdentifyingString();

			DocumentData value = new DocumentData()
			{
				DocumentType = type,
				PdmId = pdmId
			};

			if (pendingValues.ContainsKey(key))
			{
				// Only the last choice per control is kept, so repeated picks before accepting
				// count once.
				pendingValues[key] = value;
				return;
			}
			else
			{
				pendingValues.Add(key, value);
			}
		}

		/// <summary>
		/// Accepts the pending.
		/// </summary>
		internal void AcceptPending()
		{
			foreach (DocumentData pendingValue in pendingValues.Values)
			{
				Increment(pendingValue);
			}
			pendingValues.Clear();
		}

		/// <summary>
		/// Cancels the pending.
		/// </summary>
		internal void CancelPending()
		{
			pendingValues.Clear();
		}

		/// <summary>
		/// Adds the document.
		/// </summary>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inPdmId">The in PDM id.</param>
		/// <param name="inValue">The in value.</param>
		private DocumentData AddDocument(string inDocumentType, string inPdmId, long inValue)
		{
			DocumentData result = new DocumentData()
			{
				DocumentType = inDocumentType,
				PdmId = inPdmId,
				Count = inValue
			};

			// Equality compares type, id and count, so an entry with null type and id and count
			// zero matches Empty and is never stored.
			if (result == DocumentData.Empty)
			{
				return result;
			}

			values.Add(result);
			return result;
		}

		/// <summary>
		/// Remove the document.
		/// </summary>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inPdmId">The in PDM id.</param>
		internal void RemoveDocument(string inDocumentType, string inPdmId)
		{
			DocumentData value = SearchDocument(inDocumentType, inPdmId);
			if (value == DocumentData.Empty)
			{
				return;
			}

			values.Remove(value);
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		internal void Clear()
		{
			values.Clear();
		}

		/// <summary>
		/// Increments the specified document type.
		/// </summary>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inMinorRevisionId">The in minor revision id.</param>
		private void Increment(System.Type inDocumentType, MinorRevisionId inMinorRevisionId)
		{
			Increment(inDocumentType.FullName, inMinorRevisionId.ObjectId.GetIdentifyingString());
		}

		private void Increment(DocumentData inDocumentData)
		{
			Increment(inDocumentData.DocumentType, inDocumentData.PdmId);
		}

		/// <summary>
		/// Increments the specified document type.
		/// </summary>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inPdmId">The in PDM id.</param>
		private void Increment(string inDocumentType, string inPdmId)
		{
			DocumentData value = SearchDocument(inDocumentType, inPdmId);
			if (value == DocumentData.Empty)
			{
				// An unknown pair is added with count zero, then incremented to one below.
				value = AddDocument(inDocumentType, inPdmId, 0);
			}

			// AddDocument returns Empty, not a stored entry, when the new entry equals Empty;
			// nothing is counted then.
			if (value == DocumentData.Empty)
			{
				return;
			}

			value.Increment();
		}

		/// <summary>
		/// Searches the document.
		/// </summary>
		/// <param name="inDocumentType">Type of the in document.</param>
		/// <param name="inPdmId">The in PDM id.</param>
		/// <returns></returns>
		private DocumentData SearchDocument(string inDocumentType, string inPdmId)
		{
			foreach (DocumentData item in values)
			{
				if (item.IsEqualTo(inDocumentType, inPdmId))
				{
					return item;
				}
			}
			return DocumentData.Empty;
		}

		/// <summary>
		/// Gets the documents ordered by most used.
		/// </summary>
		/// <param name="inCurrentDocumentType">The in current editor.</param>
		/// <returns></returns>
		internal ZalsaNia.Kernel.SX.Collections.Generic.List<string> GetDocumentsSortedByUsing(System.Type inCurrentDocumentType)
		{
			string currentDocumentType = inCurrentDocumentType.FullName;
			ZalsaNia.Kernel.SX.Collections.Generic.List<DocumentData> dataList = new ZalsaNia.Kernel.SX.Collections.Generic.List<DocumentData>();

			foreach (DocumentData d in values)
			{
				if (d.DocumentType == currentDocumentType)
				{
					dataList.Add(d);
				}
			}

			if (dataList.IsEmpty)
				return new ZalsaNia.Kernel.SX.Collections.Generic.List<string>();

			// Sort order: higher Count first; equal counts ordered by the PDM item's localized
			// name, falling back to its plain name.
			dataList.Sort((doc1, doc2) =>
			{
				// the null are first in the list (at the beginning)
				// it will be remove in the UpdatePreviousDocument 
				if (doc1 == null)
					return -1;
				if (doc2 == null)
					return 1;
				int compareCount = doc2.Count.CompareTo(doc1.Count);
				if (compareCount != 0)
					return compareCount;

				// order by name
				IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
				// Without a current PDM client, equal counts compare as equal and their order is
				// not defined.
				if (pdmClient == null)
					return compareCount;

				IDocumentItem item1 = pdmClient.SearchDocumentItem(PdmObjectId.ParseIdentifyingString(doc1.PdmId));
				IDocumentItem item2 = pdmClient.SearchDocumentItem(PdmObjectId.ParseIdentifyingString(doc2.PdmId));

				// Entries whose PDM item is not found sort ahead of found ones.
				if (item1 == null)
					return -1;

				if (item2 == null)
					return 1;

				string a = item1.GetLocalizedName() ?? item1.GetName();
				string b = item2.GetLocalizedName() ?? item2.GetName();

				return a.CompareTo(b);
			});

			ZalsaNia.Kernel.SX.Collections.Generic.List<string> result = new ZalsaNia.Kernel.SX.Collections.Generic.List<string>();

			foreach (DocumentData d in dataList)
			{
				result.Add(d.PdmId);
			}
			return result;
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		internal void Load()
		{
			string xmlPath = GetDocumentsUsingFilePath();
			string binaryPath = GetDocumentsUsingBinaryFilePath();

			// If the zip file doesn't exists, it means that the Document used file is created for the first time
			// We ignore the document used
			if (!File.Exists(binaryPath))
				return;

			// A leftover XML is deleted so that only the copy freshly extracted from the zip is
			// read.
			if (File.Exists(xmlPath))
			{
				File.Delete(xmlPath);
			}

			LoadZip(binaryPath);

			// If the archive held no DocumentsUsing.xml, the counts in memory stay as they are.
			if (!File.Exists(xmlPath))
				return;

			// The folder is shared by all users, so the extracted file is opened to everyone
			// before it is read and deleted.
			ZalsaNia.Kernel.SX.IO.File.GrantFullControlToEveryone(xmlPath);

			LoadXml(xmlPath);
		}

		private void LoadZip(string inZipPath)
		{
			FastZip fastZip = new FastZip();
			fastZip.ExtractZip(inZipPath, Path.GetDirectoryName(inZipPath), string.Empty);
		}

		private void LoadXml(string inXmlPath)
		{
			string text = string.Empty;
			using (TextReader reader = new StreamReader(inXmlPath))
			{
				text = reader.ReadToEnd();
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(text);

			XmlNode dataNode = xmlDoc.DocumentElement;

			// Loading replaces all accepted counts and drops any pending choices.
			values.Clear();
			pendingValues.Clear();

			foreach (XmlNode documentNode in dataNode.ChildNodes)
			{
				DocumentData data = new DocumentData(documentNode);
				values.Add(data);
			}

			// The XML exists only while loading; the zip is the lasting copy.
			File.Delete(inXmlPath);
		}

		internal string GetDocumentsUsingFilePath()
		{
			// Version 2024 and above is shared between all users
			string xmlPath = Path.GetDirectoryName(ZalsaNia.Kernel.SX.IO.Path.ApplicationDataDirectoryWithVersion + ZalsaNia.Kernel.SX.IO.Path.MakeRelativeFilePath(typeof(Application), XmlExtension));

			// This filename must be the same as the one set in DocumentDialog.GetDocumentsUsedFilePath
			xmlPath = Path.Combine(xmlPath, Filename + XmlExtension);

			return xmlPath;
		}

		internal string GetDocumentsUsingBinaryFilePath()
		{
			string xmlPath = GetDocumentsUsingFilePath();

			// The zip sits beside the XML with the same base name and the FudExtension.
			string binaryPath = Path.ChangeExtension(xmlPath, FudExtension);

			return binaryPath;
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		internal string Save()
		{
			string xmlPath = GetDocumentsUsingFilePath();
			string zipPath = GetDocumentsUsingBinaryFilePath();

			// The previous zip is kept as a single ".bak", replacing any older backup.
			if (File.Exists(zipPath))
			{
				string backupFilePath = zipPath + ".bak";
				if (File.Exists(backupFilePath))
				{
					File.Delete(backupFilePath);
				}
				File.Move(zipPath, backupFilePath);
				ZalsaNia.Kernel.SX.IO.File.GrantFullControlToEveryone(backupFilePath);
			}

			SaveXml(xmlPath);

			SaveZip(xmlPath, zipPath);

			// Only the zip is left on disk; the XML was written just to be compressed.
			File.Delete(xmlPath);

			return zipPath;
		}

		private void SaveXml(string inXmlPath)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			settings.OmitXmlDeclaration = false;
			settings.Indent = true;

			// Ensure the folder exists. 
			// We don't rely on the application to write the document used for a host not already opened.
			// The next time the user is accessing the document used page, we expect the folder to exists
			string directory = Path.GetDirectoryName(inXmlPath);
			Directory.CreateDirectory(directory);
			
			using (XmlWriter writer = XmlWriter.Create(inXmlPath, settings))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Data");
				foreach (DocumentData data in values)
				{
					data.Write(writer);
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}

			ZalsaNia.Kernel.SX.IO.File.GrantFullControlToEveryone(inXmlPath);
		}

		private void SaveZip(string inXmlPath, string inZipPath)
		{
			using (ZipOutputStream outputZipStream = new ZipOutputStream(File.Create(inZipPath)))
			{
				outputZipStream.SetLevel(9); // 9 is best compression

				int sourceBytes;
				byte[] buffer = new byte[4096];

				// The entry is named after the XML file alone, so extraction into the zip's folder
				// recreates the path Load expects.
				ZipEntry entry = new ZipEntry(Path.GetFileName(inXmlPath));
				entry.DateTime = System.DateTime.Now;
				outputZipStream.PutNextEntry(entry);

				using (FileStream fileStream = File.OpenRead(inXmlPath))
				{
					// Using a fixed size buffer here makes no noticeable difference for output
					// but keeps a lid on memory usage.
					do
					{
						// The loop ends after a final Read of 0 bytes; writing that zero-length
						// chunk adds nothing.
						sourceBytes = fileStream.Read(buffer, 0, buffer.Length);
						outputZipStream.Write(buffer, 0, sourceBytes);
					} while (sourceBytes > 0);
				}

				// Finish/Close arent needed strictly as the using statement does this automatically

				// Finish is important to finalise the zip contents so it cannot be updated later
				// which makes it 'zip compatible' as any archives created will not be modified
				outputZipStream.Finish();
				outputZipStream.Close();
			}

			ZalsaNia.Kernel.SX.IO.File.GrantFullControlToEveryone(inZipPath);
		}

		internal void NotifySave()
		{
			DocumentsUsingWriting?.Invoke(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// One usage counter per document type and PDM id pair.
		/// </summary>
		private class DocumentData
		{
			internal static readonly DocumentData Empty = new DocumentData();

			public string DocumentType;
			public string PdmId;
			public long Count;

			public static bool operator ==(DocumentData inDocumentData1, DocumentData inDocumentData2)
			{
				// The left operand must not be null; a null left operand throws
				// NullReferenceException.
				return inDocumentData1.Equals(inDocumentData2);
			}

			public static bool operator !=(DocumentData inDocumentData1, DocumentData inDocumentData2)
			{
				return !inDocumentData1.Equals(inDocumentData2);
			}

			public DocumentData()
			{

			}

			public DocumentData(System.Xml.XmlNode inData)
			{
				Read(inData);
			}

			public bool IsEqualTo(string inDocumentType, string inPdmId)
			{
				return DocumentType == inDocumentType && PdmId == inPdmId;
			}

			/// <summary>
			/// Increments the specified document type.
			/// </summary>
			internal void Increment()
			{
				Count++;
			}

			public override bool Equals(object obj)
			{
				DocumentData data = obj as DocumentData;
				if (data is null)
				{
					return false;
				}

				if (base.Equals(obj))
				{
					return true;
				}

				// Count takes part in equality, so a stored entry matches Empty only while its
				// type and id are null and its count is zero.
				return (DocumentType == data.DocumentType && PdmId == data.PdmId && Count == data.Count);
			}

			public override int GetHashCode()
			{
				return DocumentType.GetHashCode() ^ PdmId.GetHashCode() ^ Count.GetHashCode();
			}

			public void Read(System.Xml.XmlNode inDataNode)
			{
				DocumentType = inDataNode.Attributes["type"].Value;
				PdmId = inDataNode.Attributes["id"].Value;
				// Missing type, id or count attributes throw NullReferenceException, and a
				// non-numeric count throws FormatException; either aborts the load.
				Count = System.Convert.ToInt64(inDataNode.Attributes["count"].Value);
			}

			public void Write(XmlWriter inWriter)
			{
				inWriter.WriteStartElement("DocumentData");
				inWriter.WriteAttributeString("type", DocumentType);
				inWriter.WriteAttributeString("id", PdmId);
				inWriter.WriteAttributeString("count", Count.ToString());
				inWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Copies a file into the shared counts folder, overwriting any file with the same name;
		/// failures are reported, not thrown.
		/// </summary>
		public static void CopyFileFromWorkspace(string inFilePath)
		{
			// Ensure the folder exists. 
			// We don't rely on the application to write the document used for a host not already opened.
			// The next time the user is accessing the document used page, we expect the folder to exists

			string directory = Path.GetDirectoryName(Store.GetDocumentsUsingFilePath());
			
			try
			{
				string filename = Path.GetFileName(inFilePath);
				string destinationFilePath = Path.Combine(directory, filename);

				Directory.CreateDirectory(directory);
				File.Copy(inFilePath, destinationFilePath, true);

				ZalsaNia.Kernel.SX.IO.File.GrantFullControlToEveryone(destinationFilePath);
			}
			catch (System.Exception ex)
			{
				Reporting.ReportError(ex.Message);
			}
		}
	}
}
