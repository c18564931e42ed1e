using System;
using System.IO;
using System.Linq;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using Bitmap = System.Drawing.Bitmap;
using FileStream = System.IO.FileStream;
using Icon = System.Drawing.Icon;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;
using Size = System.Drawing.Size;
using File = System.IO.File;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Base of the factories of the documents derived from <see cref="DocumentBase"/>, which read and
	/// write their files themselves. The names of the type are its resources "$FriendlyClassName"
	/// and "$AutoClassName", the type's name when missing.
	/// </summary>
	public abstract class DocumentBaseFactory : IDocumentFactory
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDocumentType"> type of the documents</param>
		/// <param name="inFileExtension"> extension of their files, with its dot</param>
		/// <param name="inNeedsPdmManagement"> whether the documents are managed by the PDM</param>
		protected DocumentBaseFactory(Type inDocumentType, string inFileExtension, bool inNeedsPdmManagement)
		{
			documentType = inDocumentType;
			fileExtension = inFileExtension;
			needsPdmManagement = inNeedsPdmManagement;
		}

		public Type DocumentType => documentType;
		public string FileExtension => fileExtension;
		public bool NeedsPdmManagement => needsPdmManagement;
		public virtual bool IsEditable => true;
		public string FriendlyClassName => GetTypeName("$FriendlyClassName");
		public string AutoClassName => GetTypeName("$AutoClassName");

		/// <inheritdoc />
		public virtual Icon GetIcon(Size inDesiredSize)
		{
			return SX.Drawing.Icon.GetIcon(documentType, inDesiredSize);
		}
		/// <inheritdoc />
		public Bitmap ReadDocumentPreviewBitmap(string inFullName)
		{
			return DocumentBase.ReadDocumentPreviewBitmap(inFullName);
		}
		/// <inheritdoc />
		public abstract IDocument NewDocument();
		/// <inheritdoc />
		public IDocument LoadDocument(string inFullName, bool inReadOnly, object inPdmClient)
		{
			return DocumentBase.Open(inFullName, inReadOnly, inPdmClient);
		}
		/// <inheritdoc />
		public IReader MakeReader(FileStream inFile)
		{
			return new SX.IO.BinaryReader(inFile);
		}
		/// <inheritdoc />
		public IWriter MakeWriter(FileStream inFile)
		{
			return new SX.IO.BinaryWriter(inFile);
		}
		/// <inheritdoc />
		public DocumentReferenceList ReadDocumentReferences(string inFullName)
		{
			return DocumentBase.ReadDocumentReferences(inFullName).MakeDocumentReferenceList();
		}
		/// <inheritdoc />
		public void CopyDocumentWithNewReferences(string inOriginalFullName, DocumentReferenceList inReferences, string inCopyFullName)
		{
			DocumentBase.CopyDocumentWithNewReferences(inOriginalFullName, new DocumentBaseReferenceList(inReferences), inCopyFullName);
		}
		/// <summary>
		/// Makes the document a viewer shows: the file itself.
		/// </summary>
		public virtual void MakeViewerDocument(string inOriginalFullName, string inCopyFullName)
		{
			File.Copy(inOriginalFullName, inCopyFullName, true);
		}
		/// <summary>
		/// Gets the templates last used for a new document of the type, kept in the configuration.
		/// </summary>
		public PdmObjectIdList GetLastUsedTemplateIds()
		{
			PdmObjectIdList outIds = new PdmObjectIdList();
			foreach (string lId in Config.GetStringValue(documentType, "LastUsedTemplateIds", string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				outIds.Add(PdmObjectId.ParseIdentifyingString(lId));
			}
			return outIds;
		}
		/// <summary>
		/// Sets the templates last used for a new document of the type.
		/// </summary>
		public void SetLastUsedTemplateIds(PdmObjectIdList inObjectIds)
		{
			Config.SetStringValue(documentType, "LastUsedTemplateIds", string.Join(";", inObjectIds.Select(lId => lId.GetIdentifyingString())));
		}

		#region Private

		private string GetTypeName(string inKey)
		{
			string lName = new ResourceManager(documentType).GetString(inKey);
			return lName == inKey ? documentType.Name : lName;
		}

		private Type documentType;
		private string fileExtension;
		private bool needsPdmManagement;

		#endregion
	}
}
