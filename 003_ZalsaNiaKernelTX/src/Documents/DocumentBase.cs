using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.DataExtraction;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using ZalsaNia.Kernel.XK.BitmapStreams;

using FileStream = System.IO.FileStream;
using CultureInfo = System.Globalization.CultureInfo;
using Directory = System.IO.Directory;
using Environment = System.Environment;
using File = System.IO.File;
using GC = System.GC;
using Path = System.IO.Path;

namespace ZalsaNia.Kernel.TX.Documents
{
    /// <summary>
    /// Provides the base class for all documents.
    /// </summary>
    /// <remarks>
    /// To avoid memory leak, must be Disposed when no longer referenced.
    /// If removed from its store, its undo manager is released but not disposed.
    /// The undo manager should be not NULL only for documents that are still alive.
    /// </remarks>
    public abstract class DocumentBase : IDocument, IDisposable, IUndoManagerOwner, IWritable
    {
        /// <summary>
        /// The default preview size.
        /// </summary>
        public const int DefaultPreviewSize = 256;

        /// <summary>
        /// The maximum supported size.
        /// </summary>
        public const int MaximumPreviewSize = 8192;

        /// <summary>
        /// A document is persistent when it should be saved in its Save method.
        /// An analysis document is not persistent.
        /// </summary>
        private bool isPersistent = true;

        #region Fields

        private static readonly SX.Version ChecksumBlockVersion = new SX.Version(7, 12, 110, 0);
        private static Type readingDocumentType = null;
        private static Type savingDocumentType = null;
        private static int lastUsedId = 0;
        private static int newUndoManagerDeactivatorCount = 0;
        private static bool writesPreviewBitmap = true;

        private int id;
        private bool isDisposed;
        private IDocumentFactory documentFactory;
        private UndoManager undoManager;
        private DocumentBaseReferenceList undoReferences;
        private bool showsProgression;
        private bool isInStore;
        private bool wasInStore;
        private string filePath;
        private string fileName;
        private bool isReadOnly;
        private bool isAnalyzedOnly;
        private bool isSaving;
        private bool isSaved;
        private bool isDirty;
        private int purgeForbiddingCount;
        private IPdmClient managingPdm;
        private string pdmDocumentId;
        private MemoryStream previewBitmapStream;
        private int previewBitmapPosition;
        private int previewBitmapLength;
        private System.Guid creationIdentifier;
        private int modificationId;
        private int trueModificationId;
        private int lastUsedReferenceId;
        private DocumentBaseReferenceList references;
        private bool isClosingWithoutSaving;
        private bool hasReadCompressedData;
        private DocumentPreviewMode previewMode;
        private int previewSize;
        private ZalsaNia.Kernel.SX.Collections.Generic.List<string> incrementPurgeForbiddingCountCallStacks = new ZalsaNia.Kernel.SX.Collections.Generic.List<string>();

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes the document with its defaults.
        /// </summary>
        public DocumentBase()
        {
            // This is a process-wide counter. Every constructor, copies included, takes the next
            // value.
            id = ++lastUsedId;
            isDisposed = false;

            documentFactory = DocumentFactoryStore.FindFactory(GetType());
            undoManager = null;
            undoReferences = null;

            // A new document has never been saved, so it starts dirty. The reading constructor
            // leaves isDirty false.
            isDirty = true;
            purgeForbiddingCount = 0;

            previewBitmapPosition = 0;
            previewBitmapLength = 0;
            
            creationIdentifier = System.Guid.NewGuid();
            // Starts at 1 because the ModificationId setter accepts only values above 0. In
            // trueModificationId, 0 means not computed.
            modificationId = 1;
            trueModificationId = 0;
            // NewReferenceId pre-increments, so the first reference id is 1 and ConvertReferenceId
            // can use 0 for none.
            lastUsedReferenceId = 0;

            references = new DocumentBaseReferenceList();

            previewMode = DocumentPreviewMode.Default;
            previewSize = DefaultPreviewSize;
        }

        /// <summary>
        /// Initializes the document from stream, generally its File.
        /// </summary>
        protected DocumentBase(IReader inReader, object inPdmClient)
        {
            // This is set before any validation, so it still names this type when reading throws.
            // It is a shared static field that every reading constructor overwrites.
            readingDocumentType = GetType();

            IReader lReader = inReader;
            // Files older than ChecksumBlockVersion keep the header fields directly in the file
            // stream. Newer files wrap them in a checksummed compressed block. lReader then reads
            // from that block while inReader stays on the file.
            if (inReader.FileVersion < ChecksumBlockVersion)
            {
                // Files after 7.1.63 carry a 64-bit header length before the preview. It is not
                // needed here and is only skipped.
                if (lReader.FileVersion.IsAfter(7, 1, 63))
                {
                    lReader.ReadInt64(); // lStartPosition
                }
            }
            else
            {
                // First read other data to see if there is an error.
                Decompressor lDecompressor = new Decompressor();
                // A checksum failure becomes a TerminateException that carries the file path when
                // the reader exposes one. Other exceptions from the block propagate unchanged.
                try
                {
                    lReader = lDecompressor.ReadCompressed(inReader);
                }
                catch (BadReadChecksumException e)
                {
                    string lMessage = GetBadReadChecksumExceptionMessage(e.Message, inReader);
                    throw new TerminateException(lMessage, true, e);
                }
            }

            try
            {
                // Any refusal of the file version is rethrown as UndoableException with the same
                // message.
                SX.Version.CheckCurrentCanRead(lReader.FileVersion);
            }
            catch (Exception e)
            {
                throw new UndoableException(e.Message, e);
            }

            id = ++lastUsedId;
            isDisposed = false;

            documentFactory = DocumentFactoryStore.FindFactory(GetType());
            undoManager = null;
            undoReferences = null;

            purgeForbiddingCount = 0;

            // inReader.Stream must be a FileStream, or the cast throws. The fields are set
            // directly, so IsSaved stays false here and Open sets it afterwards.
            FileFullName = ((FileStream)inReader.Stream).Name;

            // Do as told in document.
            managingPdm = inPdmClient as IPdmClient;

            // From here the field order must match Write and CopyDocumentWithNewReferences. The
            // order is: preview length and bytes, creation Guid, modification id, true
            // modification id, last reference id, references, preview mode, preview size. The
            // length is bounded before any buffer is allocated.
            int lPreviewBitmapStreamLength = CheckPreviewBitmapStreamLength(lReader.ReadInt32());
            if (lPreviewBitmapStreamLength != 0)
            {
                byte[] lPreviewBitmapBuffer = lReader.ReadBytes(lPreviewBitmapStreamLength);
                // The stream is read-only over the file bytes. Position and length stay 0 until
                // the next save writes the preview.
                previewBitmapStream = new MemoryStream(lPreviewBitmapBuffer, false);
            }
            previewBitmapPosition = 0;
            previewBitmapLength = 0;

            // Older files have no creation Guid, so creationIdentifier stays Guid.Empty for them.
            if (!lReader.FileVersion.IsBefore(7, 14, 217)) // 20 mai 2014, Toccata v7.14.217
            {
                byte[] lCreationIdentifierBytes = lReader.ReadBytes(16); // Created Guid
                creationIdentifier = new System.Guid(lCreationIdentifierBytes);
            }
            modificationId = lReader.ReadInt32();
            // Files before 7.7.62 have no true modification id, so it stays 0, which means not
            // computed.
            if (!lReader.FileVersion.IsBefore(7, 7, 62)) // 8 janvier 2008, Toccata v7.7.62
            {
                trueModificationId = lReader.ReadInt32();
            }
            lastUsedReferenceId = lReader.ReadInt32();

            references = new DocumentBaseReferenceList(lReader, this);

            if (lReader.FileVersion.IsBefore(7, 13, 140)) // 5 March 2010, Toccata v7.13.140
            {
                previewMode = DocumentPreviewMode.Default;
            }
            else
            {
                // The value is stored as an Int32, but only the low byte is kept, matching the
                // byte cast in Write.
                previewMode = (DocumentPreviewMode)(byte)lReader.ReadInt32();
            }
            if (lReader.FileVersion.IsBefore(7, 13, 205)) // 30 juin 2010, Toccata v7.13.205
            {
                previewSize = DefaultPreviewSize;
            }
            else
            {
                previewSize = lReader.ReadInt32();
                // A stored 0 stands for the default size, so 256 is used.
                if (previewSize == 0)
                    previewSize = DefaultPreviewSize;
            }
        }

        /// <summary>
        /// Initializes a copy of this.
        /// </summary>
        /// <remarks>
        /// - The undo manager is not copied; the copy is not purge-forbidden.
        /// - The copy gets a new unique identifier.
        /// - The content of the original is copied to the copy (not MemberwiseClone).
        /// - The references are copied by new references, they are independent from original.
        /// - The copy is created NOT in the document store.
        /// </remarks>
        protected DocumentBase(DocumentBase inOriginal)
        {
            inOriginal.CheckIsNotDisposed();
            // Lazily read subclasses must load everything before their fields are copied.
            inOriginal.CompleteReading(); // This Document is a copy of inOriginal, its UserInterface must be complete.
            
            id = ++lastUsedId;
            isDisposed = false;

            documentFactory = inOriginal.documentFactory;
            // The copy starts outside the store, with no undo manager and a purge-forbidding count
            // of 0.
            undoManager = null;
            undoReferences = null;

            filePath = inOriginal.filePath;
            fileName = inOriginal.fileName;
            isReadOnly = inOriginal.isReadOnly;
            isDirty = inOriginal.isDirty;

            purgeForbiddingCount = 0;

            managingPdm = inOriginal.managingPdm;

            previewBitmapPosition = inOriginal.previewBitmapPosition;
            previewBitmapLength = inOriginal.previewBitmapLength;
            
            // Only the creation identifier is new. The modification ids are kept.
            creationIdentifier = System.Guid.NewGuid();
            modificationId = inOriginal.modificationId;
            trueModificationId = inOriginal.trueModificationId;
            lastUsedReferenceId = inOriginal.lastUsedReferenceId;
            // References are rebuilt with this document as owner, so the copy's list is
            // independent of the original's.
            references = new DocumentBaseReferenceList(inOriginal.references, this);

            previewMode = inOriginal.PreviewMode;
            previewSize = inOriginal.previewSize;
            // The stored preview is duplicated only in ImageFromFile mode. Otherwise the copy has
            // no stream until the next save generates one.
            if (previewMode == DocumentPreviewMode.ImageFromFile)
            {
                if (inOriginal.previewBitmapStream == null)
                {
                    previewBitmapStream = null;
                }

                else
                {
                    // ToArray copies the bytes, so the two streams share no buffer.
                    byte[] lBytes = inOriginal.previewBitmapStream.ToArray();
                    previewBitmapStream = new MemoryStream(lBytes, false);
                }
            }

        }

        /// <summary>
        /// Destroys this document.
        /// </summary>
        ~DocumentBase()
        {
            // The finalizer path skips the store check and the unresolving of other documents'
            // references, both of which go through DocumentStore. It still marks the document
            // disposed and disposes any undo manager it holds.
            Dispose(false); // Do not dispose in GC thread.
        }

        #endregion

        #region Abstract Members

        /// <summary>
        /// Cleans the references of this document.
        /// </summary>
        public abstract void CleanReferences();

        /// <summary>
        /// Gets or sets the name of this document.
        /// </summary>
        public abstract LocalizableString Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the localized name of this document.
        /// </summary>
        public abstract string LocalizedName
        {
            get;
        }

        /// <summary>
        /// Gets or sets the author of this document.
        /// </summary>
        public abstract string Author
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the creation date of this document.
        /// </summary>
        public abstract DateTime CreationDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the modification date of this document.
        /// </summary>
        public abstract DateTime ModificationDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the major revision of this document.
        /// </summary>
        public abstract string MajorRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the minor revision of this document.
        /// </summary>
        public abstract string MinorRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the links of this document.
        /// </summary>
        /// <param name="outLinks">The links.</param>
        public abstract void GetLinks(DocumentLinkList outLinks);

        /// <summary>
        /// Gets the classifyings of this document.
        /// </summary>
        /// <param name="outClassifyings">The classifyings.</param>
        public abstract void GetClassifyings(DocumentClassifyingList outClassifyings);

        /// <summary>
        /// Sets the classifyings of this document.
        /// </summary>
        /// <param name="inClassifyings">The classifyings.</param>
        /// <param name="inReplaceExistingClassification">True to replace the existing classification.</param>
        public abstract void SetClassifyings(DocumentClassifyingList inClassifyings, bool inReplaceExistingClassification);

        /// <summary>
        /// Gets the properties of this document.
        /// </summary>
        /// <param name="outProperties">The properties.</param>
        public abstract void GetProperties(UniversalPropertyList outProperties);

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets this Document <see cref="int"/> identifier that allows quick comparison between two Document instances.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }
        #endregion

        #region Document Factory

        /// <summary>
        /// Gets the <see cref="IDocumentFactory"/> that created this <see cref="DocumentBase"/>.
        /// </summary>
        public virtual IDocumentFactory DocumentFactory
        {
            get
            {
                return documentFactory;
            }
        }

        #endregion

        #region Undo/Redo

        /// <summary>
        /// Gets the undo manager of this document.
        /// </summary>
        public UndoManager UndoManager
        {
            get
            {
                return undoManager;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is Undo managed.
        /// </summary>
        /// <remarks>
        /// A value indicating whether any modification of this Document is managed for a future Redo call.
        /// </remarks>
        public bool IsUndoManaged
        {
			get
			{
				// Needs both a manager and an active one. A deactivated manager records nothing.
				return undoManager != null && undoManager.IsActive;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a <see cref="UndoManager"/> is required by the <see cref="DocumentBase"/>.
		/// </summary>
		/// <remarks>
		/// A view document is in the store but is not undo managed.
		/// </remarks>
		protected virtual bool IsUndoManagerRequired
		{
			get
			{
				return true;
			}
		}

		#endregion

        #region Progression

        /// <summary>
        /// Gets or sets a value indicating whether this document shows progression.
        /// </summary>
        public bool ShowsProgression
        {
            get
            {
                return showsProgression;
            }
            set
            {
                showsProgression = value;
            }
        }

        #endregion

        #region In Store

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is in Store.
        /// </summary>
        public bool IsInStore
        {
            get
            {
                return isInStore;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is the <see cref="IDocument"/> that is edited.
        /// </summary>
        /// <remarks>
        /// See <see cref="IDocument.NotifyEditingStarted"/> and <see cref="IDocument.NotifyEditingEnded"/>.
        /// </remarks>
        public bool IsEdited
        {
            get
            {
                return this == DocumentStore.EditedDocument;
            }
            set
            {
                if (value)
                    DocumentStore.EditedDocument = this;
                else
                {
                    // Clearing has an effect only when this document is the edited one.
                    if (DocumentStore.EditedDocument == this)
                        DocumentStore.EditedDocument = null;
                }
            }
        }
        #endregion

        #region Persistence

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DocumentBase"/> is persistent; that is, should be saved in its FilePath/FileName.
        /// </summary>
        public bool IsPersistent
        {
            get
            {
                return isPersistent;
            }
            set
            {
                isPersistent = value;
            }
        }        


        #endregion

        #region Purgeable From Store

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> can be purged from Store.
        /// </summary>
        /// <remarks>
        /// Purge-forbidding does not concern the reference count, but a reference is required.
        /// </remarks>
        public bool IsPurgeableFromStore
        {
            get
            {
                // Depends only on the count, not on how many references point to this document.
                return purgeForbiddingCount == 0;
            }
        }


        /// <summary>
        /// Gets last incrementPurgeForbiddingCountCallStack.
        /// </summary>
        internal string LastIncrementPurgeForbiddingCountCallStack
        {
            get
            {
                // Empty string when no increment is outstanding.
                if (this.incrementPurgeForbiddingCountCallStacks.IsEmpty)
                    return "";
                return this.incrementPurgeForbiddingCountCallStacks.GetLast();
            }
        }

        /// <summary>
        /// Gets second last incrementPurgeForbiddingCountCallStack.
        /// </summary>
        internal string SecondLastIncrementPurgeForbiddingCountCallStack
        {
            get
            {
                if (this.incrementPurgeForbiddingCountCallStacks.Count < 2)
                    return "";
                return this.incrementPurgeForbiddingCountCallStacks[this.incrementPurgeForbiddingCountCallStacks.Count - 2];
            }
        }

        #endregion

        #region File

        /// <summary>
        /// Gets or sets the file path of this <see cref="DocumentBase"/>.
        /// </summary>
        /// <remarks>
        /// Setting this property toggles the IsSaved property to false when a change occurs.
        /// </remarks>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                // Assigning an equal value keeps IsSaved.
                if (filePath == value)
                    return;
                filePath = value;
                IsSaved = false;
            }
        }

        /// <summary>
        /// Gets or sets the file name of this <see cref="DocumentBase"/>.
        /// </summary>
        /// <remarks>
        /// Setting this property toggles the IsSaved property to false when a change occurs.
        /// </remarks>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (fileName == value)
                    return;
                fileName = value;
                IsSaved = false;
            }
        }

        /// <summary>
        /// Gets file full name of this <see cref="DocumentBase"/>.
        /// </summary>
        public string FileFullName
        {
            get
            {
                // Example: "C:\Docs" and "Part.dat" give "C:\Docs\Part.dat". The result is null if
                // either part is null.
                if (filePath == null || fileName == null)
                    return null;
                else
                {
                    return filePath + Path.DirectorySeparatorChar + fileName;
                }
            }
            set
            {
                // The fields are assigned directly, so unlike FilePath and FileName this does not
                // clear IsSaved.
                filePath = Path.GetDirectoryName(value);
                fileName = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the document stream has been completely read.
        /// </summary>
        public virtual bool IsReadingComplete
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the document is read-only.
        /// </summary>
        /// <remarks>
        /// If true the document cannot be saved.
        /// </remarks>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                // The old value is captured before the assignment. An undo action is recorded only
                // when a manager exists, that is while in the store.
                if (UndoManager != null)
                {
                    UndoManager.AddAction(new SetFieldAction<bool>(isReadOnly, value, delegate (bool val) { isReadOnly = val; }));
                }
                isReadOnly = value;
            }
        }

		/// <summary>
		/// Gets a value indicating whether the document is analyzed only.
		/// </summary>
		/// <remarks>
		/// If true the document cannot be saved.
		/// Could be set to True only.
		/// </remarks>
		public bool IsAnalyzedOnly
		{
			get
			{
				return isAnalyzedOnly;
			}
			set
			{
				// The flag is one-way: once set, it cannot be cleared.
				if (!value)
				{
					throw new Exception("A document analyzed only remains in this state.");
				}
				isAnalyzedOnly = value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is being saved.
        /// </summary>
        public bool IsSaving
        {
            get
            {
                return isSaving;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DocumentBase"/> has exactly the same content as its Save'd copy.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return isSaved;
            }
            set
            {
                isSaved = value;
            }
        }

        #endregion

        #region Dirty

        /// <summary>
        /// Occurs when a dirty state has been changed (IsDirty)
        /// </summary>
        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DocumentBase"/> is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            private set
            {
                // Assigning the current value records no undo action and raises no event. During
                // an open PDM undo sequence the change is recorded there, so undoing the sequence
                // restores it. Otherwise the document's own manager records it when one exists.
                // SetIsDirtyAction reads the current value, so it must be created before the
                // assignment below.
                if (isDirty == value)
                    return;

                // Track only dirty state changes in the undo manager.
                if (managingPdm != null && managingPdm.UndoManager != null && managingPdm.UndoManager.IsOpen)
                    managingPdm.UndoManager.AddAction(new SetIsDirtyAction(this));
                else if (UndoManager != null)
                    UndoManager.AddAction(new SetIsDirtyAction(this));

                isDirty = value;

                // Name is abstract and may throw. A logging failure must not stop the change.
                try
                {
                    Trace.WriteTimeAndLine("DocumentBase.IsDirty = " + isDirty.ToString() + " - " + (PdmDocumentId == null ? "Unspecified PdmDocumentId" : PdmDocumentId) + ", " + Name);
                }
                catch { Trace.WriteTimeAndLine("Failed to write change of document dirty state in log."); }

                // The event is raised before the PDM consistency check, so listeners see the
                // change even when that check throws.
                OnIsDirtyChanged();

                // Under a PDM, a document may become dirty only if its minor revision is already
                // dirty. When this throws, isDirty is already true and the undo action is already
                // recorded.
                if (value && managingPdm != null && pdmDocumentId != null)
                {
                    IDocumentMinorRevision lMinorRevision = managingPdm.SearchDocumentMinorRevision(MinorRevisionId);
                    if (lMinorRevision != null && !lMinorRevision.IsDirty)
                        throw new Exception("Document must not be dirty if minor revision is not dirty: " + MinorRevisionId);
                }
            }
        }

        #endregion

		#region IsSavableAuto

		/// <summary>
		/// Gets a value indicating whether <see cref="DocumentBase"/> is savable by PDM.
		/// </summary>
		/// <remarks>
		/// False when dirty inconsistent references, etc.
		/// Such a document can be saved by the user.
		/// </remarks>
		public virtual bool IsSavableAuto
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Invalid

		/// <summary>
		/// Occurs when a invalid state has been changed (IsInvalid)
		/// </summary>
		public event EventHandler IsInvalidChanged;

		/// <summary>
        /// Gets a value indicating whether the document is invalid.
        /// </summary>
        /// <remarks>
        /// Invalid documentation cannot be saved.
        /// </remarks>
        public virtual bool IsInvalid
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Gets a value indicating whether this document should be refreshed to be viewed or saved.
        /// </summary>
        /// <remarks>
        /// A Document is never refreshed in its Save method.
        /// </remarks>
        public virtual bool NeedsRefreshing
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region PDM

        /// <summary>
        /// Gets a value indicating whether this Document instance is managed by a PDM.
        /// </summary>
        public bool IsManagedByPdm
        {
            get
            {
                return managingPdm != null;
            }
        }    

        #region Managing PDM

        /// <summary>
        /// Gets or sets the instance of a PDM dll that is managing this document.
        /// </summary>
        public IPdmClient ManagingPdm
        {
            get
            {
                return managingPdm;
            }
            set
            {
                managingPdm = value;
            }
        }
        #endregion

        #region IsCheckedIntoPdm

        /// <summary>
        /// Gets a value indicating whether this <see cref="IDocument"/> Minor Revision is checked in a PDM.
        /// </summary>
        /// <remarks>
        /// False is returned when the document is not managed by a PDM.
        /// </remarks>
        public bool IsCheckedIntoPdm
        {
            get
            {
                IPdmClient lPdmClient = ManagingPdm;
                if (lPdmClient == null)
                    return false;
                return lPdmClient.IsCheckedIn(this);
            }
        }
        #endregion

        #region Visible

        /// <summary>
        /// Gets a value indicating whether this <see cref="DocumentBase"/> is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return UserInterface != null && UserInterface.IsVisible;
            }
        }
        #endregion

        #region PDM Document Identifier

        /// <summary>
        /// Gets or sets the PDM document identifier.
        /// </summary>
        public string PdmDocumentId
        {
            get
            {
                return pdmDocumentId;
            }
            set
            {
                // The identifier is frozen while in the store, though assigning the same value is
                // allowed. SetPdmDocumentIdRaw bypasses this check.
                if (IsInStore && pdmDocumentId != value)
                    throw new Exception("PDM document identifier modification not allowed on document already in store.");
                pdmDocumentId = value;
            }
        }
        #endregion

        #region Minor Revision Identifier

        /// <summary>
        /// Gets the unique minor revision identifier.
        /// </summary>
        public MinorRevisionId MinorRevisionId
        {
            get
            {
                if (managingPdm == null)
                    return MinorRevisionId.Empty;
                else
                    return managingPdm.GetMinorRevisionId(pdmDocumentId);
            }
        }
        #endregion

        #endregion

        #region Local language

        /// <summary>
        /// Gets the cultures supported by the document.
        /// </summary>
        public virtual CultureInfoList Cultures
        {
            get
            {
                throw new Exception("Not multilingual document.");
            }
        }

        /// <summary>
        /// Gets or sets the document default culture.
        /// </summary>
        /// <remarks>
        /// The default culture is a culture in the Cultures list. It is the culture of the document initial data entry (labels, etc.).
        /// </remarks>
        public virtual CultureInfo DefaultCulture
        {
            get
            {
                throw new Exception("Not multilingual document.");
            }
            set
            {
                throw new Exception("Not multilingual document.");
            }
        }

        /// <summary>
        /// Gets or sets the document current culture.
        /// </summary>
        /// <remarks>
        /// The current culture is a culture in the Cultures list. It is the per-session culture (can be changed by the user).
        /// </remarks>
        public virtual CultureInfo CurrentCulture
        {
            get
            {
                throw new Exception("Not multilingual document.");
            }
            set
            {
                throw new Exception("Not multilingual document.");
            }
        }
        #endregion

        #region Création, modification and true modification

        /// <summary>
        /// Creation <see cref="System.Guid"/>
        /// </summary>
        public System.Guid CreationIdentifier
        {
            get
            {
                return creationIdentifier;
            }
            set
            {
                creationIdentifier = value;
            }
        }

        /// <summary>
        /// Gets the document modification identifier.
        /// </summary>
        public int ModificationId
        {
            get
            {
                return modificationId;
            }
            protected set
            {
                // Only this setter checks the value. The reading constructor assigns the stored
                // value directly.
                if (value <= 0)
                    throw new Exception("Document modification identifier value must be strictly positive.");

                modificationId = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this document manages the true modification identifier.
        /// </summary>
        public virtual bool ManagesTrueModification
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the true modification id.
        /// </summary>
        /// <remarks>
        /// Wait for the PDM to update it, this value could be 0 and should not be use by default (use ModificationId instead).
        /// </remarks>
        public int TrueModificationId
        {
            get
            {
                return trueModificationId;
            }
            protected set
            {
                trueModificationId = value;
            }
        }
        #endregion

        #region Icon and Preview

        /// <summary>
        /// Gets the preview bitmap.
        /// </summary>
        /// <remarks>
        /// Null if there is no preview bitmap stream.
        /// </remarks>
        public virtual Bitmap PreviewBitmap
        {
            get
            {
                if (previewBitmapStream == null)
                    return null;

                // Each call creates a new Bitmap from the same stream, and the caller disposes it.
                return new Bitmap(previewBitmapStream);
            }
        }


        /// <summary>
        /// Gets preview bitmap Position in FileStream.
        /// </summary>
        /// <remarks>
        /// Value 0 when preview has changed since Save.
        /// </remarks>
        public int PreviewBitmapPosition
        {
            get
            {
                return previewBitmapPosition;
            }
        }


        /// <summary>
        /// Gets preview bitmap Length in FileStream.
        /// </summary>
        /// <remarks>
        /// Value 0 when preview has changed since Save.
        /// </remarks>
        public int PreviewBitmapLength
        {
            get
            {
                return previewBitmapLength;
            }
        }
        #endregion

        #region User Interface

        /// <summary>
        /// Gets or sets the user interface.
        /// </summary>
        /// <remarks>
        /// The user interface is set from the corresponding factory.
        /// Setting explicitly the user interface is not recommended.
        /// </remarks>
        public virtual IDocumentUserInterface UserInterface
        {
            get
            {
                return null;
            }
            set
            {
                
            }
        }
        #endregion

		#region Synchronization

		/// <summary>
		/// Gets a value indicating whether this <see cref="DocumentBase"/> is in a synchronization group.
		/// </summary>
		public virtual bool IsInSynchronizationGroup
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="DocumentBase"/> is the synchronization group parent.
		/// </summary>
		public virtual bool IsSynchronizationGroupParent
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="DocumentBase"/> is a synchronization group child.
		/// </summary>
		public virtual bool IsSynchronizationGroupChild
		{
			get
			{
				return false;
			}
		}

		#endregion

        #region Miscellaneous
        /// <summary>
        /// Gets a value indicating whether this document is exportable in IGES or STEP.
        /// </summary>
        public virtual bool IsExportable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DocumentBase"/> is deletable only with its parent.
        /// </summary>
        public virtual bool IsDeletableOnlyWithParent
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating the type of viewer document of this <see cref="DocumentBase"/>.
        /// </summary>
        public virtual ViewerDocumentType ViewerDocumentType
        {
            get
            {
                return ViewerDocumentType.None;
            }
        }

        /// <summary>
        /// Gets or sets the license provider.
        /// </summary>
        public virtual string LicenseProvider
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the user license module identifier.
        /// </summary>
        public virtual int UserLicenseModuleIdentifier
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the contributor license module identifier.
        /// </summary>
        public virtual int ContributorLicenseModuleIdentifier
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the public key of the license vendor.
        /// </summary>
        public virtual string LicensePublicKey
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the project version of the license (cf Product Definition).
        /// </summary>
        public virtual string LicenseProjectVersion
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        /// <summary>
        /// Gets or sets the database signature of the license.
        /// </summary>
        public virtual string LicenseDatabaseSignature
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has PDM dependent items (i.e. colors and so on).
        /// </summary>
        public virtual bool HasPdmDependentItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the document is being closed without being saved (i.e. temporary document that is closed).
        /// </summary>
        public bool IsClosingWithoutSaving
        {
            get
            {
                return isClosingWithoutSaving;
            }
        }

		/// <summary>
		/// Gets or sets the writing compression type.
		/// </summary>
		public virtual CompressionType WritingCompressionType
		{
			get
			{
				return CompressionType.None;
			}
			set
			{
				throw new Exception("Unable to change document compression type.");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether compressed data has been read.
		/// </summary>
		public bool HasReadCompressedData
		{
			get
			{
				return hasReadCompressedData;
			}
			set
			{
				hasReadCompressedData = value;
			}
		}

		/// <summary>
		/// Gets or sets the preview mode, from default bitmap, to user preview (saved) or generated on the fly.
		/// </summary>
		public DocumentPreviewMode PreviewMode
		{
			get
			{
				return previewMode;
			}
			set
			{
				previewMode = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the preview to save with the document.
		/// </summary>
		/// <remarks>
		/// The request size is adjusted, the size is a square, and it is limited to MaximumPreviewSize.
		/// </remarks>
		public int PreviewSize
		{
			get
			{
				return previewSize;
			}
			set
			{
				previewSize = value;
			}
		}

		private int EffectivePreviewSize
		{
			get
			{
				// By default, 256x256 even if not saved in Parameters module.
				// Fit is limited by 8192 due to png format size limit in a stream (readers fit too).
				return SX.Math.Fit(DefaultPreviewSize, MaximumPreviewSize, previewSize);
			}
		}
		#endregion

        #region Disposing

		/// <summary>
		/// Checks that the document instance has not been disposed.
		/// </summary>
        public void CheckIsNotDisposed()
        {
            if (IsDisposed)
            {
                System.Text.StringBuilder lMessage = new System.Text.StringBuilder();
                lMessage.AppendFormat("Document \"{0}\" is disposed: {1}.", Name, PdmDocumentId != null ? PdmDocumentId : "null");
                throw new Exception(lMessage.ToString());
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this <see cref="DocumentBase"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="inDisposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        /// <remarks>
        /// The document must not be in the Store, the references of other documents to it are unresolved.
        /// </remarks>
		protected virtual void Dispose(bool inDisposing)
        {
            if (inDisposing)
            {
                // The store must remove the document first. Disposing while in the store throws
                // before anything changes.
                CheckIsNotInStore();

                // Documents still in the store may hold resolved references to this one. They are
                // gathered in a first pass and unresolved in a second, so UnresolveReference never
                // runs while the store or a reference list is being enumerated.
                Dictionary<IDocument, Set<IDocumentReference>> lLookup = new Dictionary<IDocument, Set<IDocumentReference>>();

                // Ensures all referenced target is believed to be not in store anymore.
                foreach (IDocument lOtherDocument in DocumentStore.Documents)
                {
                    foreach (IDocumentReference lDocumentReference in lOtherDocument.References)
                    {
                        if (lDocumentReference.IsResolved && lDocumentReference.Target == this)
                        {
                            Set<IDocumentReference> lDocumentReferences;
                            if (!lLookup.TryGetValue(lOtherDocument, out lDocumentReferences))
                            {
                                lDocumentReferences = new Set<IDocumentReference>();
                                lLookup.Add(lOtherDocument, lDocumentReferences);
                            }

                            lDocumentReferences.Add(lDocumentReference);
                        }
                    }
                }

                foreach (KeyValuePair<IDocument, Set<IDocumentReference>> lKeyValuePair in lLookup)
                {
                    foreach (IDocumentReference lDocumentReference in lKeyValuePair.Value)
                    {
                        lKeyValuePair.Key.UnresolveReference(lDocumentReference);
                    }
                }
            }

            isDisposed = true;
            if (undoManager != null)
            {
                undoManager.Dispose();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set culture of this document. This method is called during creation of new document.
        /// </summary>
        /// <param name="inCultures">The list of languages this document contains.</param>
        /// <param name="inDefaultCulture">The default culture of this document.</param>
        public virtual void SetCultures(CultureInfoList inCultures, CultureInfo inDefaultCulture)
        {
            throw new Exception("Not localized document.");
        }
        #endregion

        #region Localizable strings
        /// <summary>
        /// Gets a localizable string from a default string.
        /// </summary>
        /// <param name="inDefaultString">The string defined by the application developer using a resource dictionary.</param>
        /// <returns>The localizable string with its default string.</returns>
        public LocalizableString MakeLocalizableString(string inDefaultString)
        {
            return new LocalizableString(inDefaultString);
        }

        /// <summary>
        /// Gets the localized string of the LocalizableString with the specified information.
        /// </summary>
        /// <param name="inStringId">The unique identifier of the LocalizableString.</param>
        /// <param name="inDefaultString">The string defined by the application developer using a resource dictionary.</param>
        /// <param name="inCulture">The culture.</param>
        /// <returns>The localized string.</returns>
        public virtual string GetDynamicallyLocalizedString(Gun inStringId, string inDefaultString, CultureInfo inCulture)
        {
            // The PDM is queried only when it is started and the document is not dirty. Otherwise,
            // or on UndoableException, the default string is used with substitutions applied.
            if (managingPdm != null && managingPdm.IsStarted && !IsDirty)
            {
                try
                {
                    return managingPdm.GetDynamicallyLocalizedString(MinorRevisionId, inStringId, inDefaultString, inCulture);
                }
                catch (UndoableException)
                {
                    return SX.String.HasSubstitutions(inDefaultString) ? SX.String.ApplySubstitutions(inDefaultString) : inDefaultString;
                }
            }
            else
            {
                return SX.String.HasSubstitutions(inDefaultString) ? SX.String.ApplySubstitutions(inDefaultString) : inDefaultString;
            }
        }

        /// <summary>
        /// Gets the LocalizableString handles.
        /// </summary>
        /// <param name="outLocalizableStringHandles">The localizable string handles.</param>
        public virtual void GetStringsToLocalizeDynamically(LocalizableStringHandleList outLocalizableStringHandles)
        {
            outLocalizableStringHandles.Clear();
        }
        #endregion

        #region IDocument Members
        void IDocument.NotifyAddedToStore(UndoManager inUndoManager)
        {
            // A document that has once been removed can never be added back to the store.
            if (wasInStore)
                throw new Exception("A document that has been removed from the store cannot be added again to the store: " + (pdmDocumentId != null ? pdmDocumentId : "null"));

            // The undo action is recorded before the state changes. Undoing it only clears
            // isInStore.
            if (inUndoManager != null)
            {
                inUndoManager.AddAction(new NotifyAddedToStoreAction(this));
            }
            isInStore = true;

            // This runs before the undo manager is created, so overrides see UndoManager as null.
            OnAddedToStore();

			if (IsUndoManagerRequired)
			{
				undoManager = new UndoManager(this, true, true);
				// While the deactivator count is above 0, documents entering the store get an
				// inactive manager, and IsUndoManaged stays false. Managers that already exist are
				// not affected.
				if (newUndoManagerDeactivatorCount != 0)
				{
					undoManager.IsActive = false;
				}
			}
        }

        /// <summary>
        /// Method called just after the document has been added to the document store.
        /// </summary>
        protected virtual void OnAddedToStore()
        {
        }

        void IDocument.NotifyRemovedFromStore(UndoManager inUndoManager)
        {
            // NotifyRemovedFromStoreAction captures UndoManager in its constructor, so it must be
            // created before the field is cleared below.
            if (inUndoManager != null)
            {
                inUndoManager.AddAction(new NotifyRemovedFromStoreAction(this));
            }
            isInStore = false;
            wasInStore = true;
            // The manager is held by the undo action. Undoing the removal restores it, and
            // accepting the removal disposes it.
            undoManager = null; // The UndoManager is not disposed.

            OnRemovedFromStore();
        }

        /// <summary>
        /// Method called just after the document has been removed from the document store.
        /// </summary>
        protected virtual void OnRemovedFromStore()
        {
        }

        /// <summary>
        /// Gets a value indicating whether this Document was in the store; data that is in the store, should be referenced only by entities in the store.
        /// </summary>
        public bool WasInStore
        {
            get
            {
                return wasInStore;
            }
        }

        /// <summary>
        /// Checks that this Document is in the store, raise an exception otherwise.
        /// </summary>
        public void CheckIsInStore()
        {
            if (!isInStore)
            {
				throw new Exception("Document is not in the store: " + pdmDocumentId);
            }
        }

        /// <summary>
        /// Checks that this Document is not in the store, raise an exception otherwise.
        /// </summary>
        public void CheckIsNotInStore()
        {
            if (isInStore)
            {
				throw new Exception("Document is in the store: " + pdmDocumentId);
            }
        }

        /// <summary>
        /// Notifies that this Document is about to be edited. Called when the Document is about to become the EditedDocument.
        /// </summary>
        /// <param name="inPreviousDocument"></param>
        void IDocument.NotifyEditingStarted(IDocument inPreviousDocument)
        {
            OnEditingStarted(inPreviousDocument);
        }

        /// <summary>
        /// Raises the <see cref="EditingStarted"/> event.
        /// </summary>
        /// <param name="inPreviousDocument"></param>
        protected virtual void OnEditingStarted(IDocument inPreviousDocument)
        {
            if (EditingStarted != null)
            {
                EditingStarted(this, null);
            }
        }

        /// <summary>
        /// Notifies that this Document is edited and is about to cease to be the EditedDocument.
        /// </summary>
        /// <param name="inNextDocument"></param>
        void IDocument.NotifyEditingEnded(IDocument inNextDocument)
        {
            OnEditingEnded(inNextDocument);
        }

        /// <summary>
        /// Raises the <see cref="EditingEnded"/> event.
        /// </summary>
        /// <param name="inNextDocument"></param>
        protected virtual void OnEditingEnded(IDocument inNextDocument)
        {
            if (EditingEnded != null)
            {
                EditingEnded(this, null);
            }
        }

        #endregion

        #region Dirty and modified
        /// <summary>
        /// Occurs when the document becomes the edited document.
        /// </summary>
        public event EventHandler EditingStarted;

        /// <summary>
        /// Occurs when the document ceases to be the edited document.
        /// </summary>
        public event EventHandler EditingEnded;

        /// <summary>
        /// Notify modification before modification.
        /// </summary>
        public event DocumentModificationEventHandler Modifying;

        /// <summary>
        /// Occurs at the start of <see cref="Name"/> modification.
        /// </summary>
        public event EventHandler NameChanging;

        /// <summary>
        /// Notify name modification.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// Notify property value modification.
        /// </summary>
        public event DocumentPropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify before adding a document reference in reference list.
        /// </summary>
        public event DocumentReferenceEventHandler ReferenceAdding;

        /// <summary>
        /// Notify after preparing save.
        /// </summary>
        public event EventHandler SavePreparing;

        /// <summary>
        /// Occurs before saving.
        /// </summary>
        public event EventHandler Saving;

        /// <summary>
        /// Notify after save.
        /// </summary>
        public event EventHandler Saved;

        /// <summary>
        /// Gets the n references.
        /// </summary>
        public int ReferenceCount
        {
            get
            {
                return references.Count;
            }
        }

        /// <summary>
        /// Gets the number of references that are written when saving.
        /// </summary>
        public int PersistentReferenceCount
        {
            get
            {
                // Unresolved references always count, because their target cannot be inspected.
                // Example: one unresolved, one resolved to a persistent document and one to an
                // analysis document give 2.
                int lCount = 0;
                foreach (DocumentBaseReference lReference in references)
                {
                    if (!lReference.IsResolved)
                        lCount++;
                    else if (lReference.Target.IsPersistent)
                        lCount++;
                }
                return lCount;
            }
        }

        /// <summary>
        /// Gets the references.
        /// </summary>
        public IEnumerable<IDocumentReference> References
        {
            get
            {
                foreach (DocumentBaseReference lReference in references)
                {
                    yield return lReference;
                }
            }
        }

        /// <summary>
        /// Gets the undo non-permanent references.
        /// </summary>
        public IEnumerable<IDocumentReference> UndoReferences
        {
            get
            {
                if (undoReferences != null)
                {
                    foreach (IDocumentReference lReference in undoReferences)
                    {
                        yield return lReference;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether all references are unresolved.
        /// </summary>
        public bool AreAllReferencesUnresolved
        {
            get
            {
                foreach (IDocumentReference lReference in References)
                {
                    if (lReference != null && lReference.IsResolved)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the reference corresponding to index.
        /// </summary>
        public DocumentBaseReference GetReference(int inIx)
        {
            return references[inIx];
        }

        /// <summary>
        /// Determines the index of a specific reference in the reference list.
        /// </summary>
        /// <param name="inTarget">The reference.</param>
        /// <returns>The index of the reference if found in the list; otherwise -1.</returns>
        public int IndexOfReference(IDocument inTarget)
        {
            for (int lIx = 0; lIx < references.Count; lIx++)
            {
                DocumentBaseReference lReference = references[lIx];
                // Resolved references match by instance and unresolved ones by PDM id. inTarget
                // must be non-null once an unresolved reference is reached.
                if (lReference.IsResolved)
                {
                    if (lReference.Target == inTarget)
                        return lIx;
                }
                else
                {
                    if (lReference.TargetPdmDocumentId == inTarget.PdmDocumentId)
                        return lIx;
                }
            }
            return -1;
        }

		/// <summary>
		/// Searches for specific reference in reference list.
		/// </summary>
		/// <param name="inTarget">The reference.</param>
		/// <returns>The <see cref="DocumentBaseReference"/> if found in the list; otherwise null.</returns>
		public DocumentBaseReference SearchReference(IDocument inTarget)
        {
			if (inTarget == null)
			{
				return null;
			}

			foreach (DocumentBaseReference lReference in references)
            {
                if (lReference.IsResolved)
                {
                    // A resolved reference to another instance is skipped without comparing ids.
                    if (lReference.Target != inTarget) continue;
                    return lReference;
                }

				if (lReference.TargetPdmDocumentId == inTarget.PdmDocumentId)
				{
					return lReference;
				}

				// An unresolved logical reference also matches another revision of the same major
				// revision. This needs PdmClientStore.CurrentPdmClient to be set.
				if (!lReference.IsDependence && !lReference.IsSynchronization && PdmClientStore.CurrentPdmClient.AreRevisionsOfSameMajorRevision(lReference.TargetPdmDocumentId, inTarget.PdmDocumentId))
                {
                    return lReference;
                }
            }

            return null;
        }

		/// <summary>
		/// Searches for specific reference with its identifier in reference list.
		/// </summary>
		/// <param name="inId">The reference identifier.</param>
		/// <returns>The <see cref="DocumentBaseReference"/> if found in the list; otherwise null.</returns>
		public DocumentBaseReference SearchReferenceById(int inId)
        {
            foreach (DocumentBaseReference lReference in references)
            {
                if (lReference.Id == inId)
                {
                    return lReference;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines the index of a specific reference identifier in the reference list.
        /// </summary>
        /// <param name="inId">The reference identifier.</param>
        /// <returns>The index of the reference if found in the list; otherwise -1.</returns>
        public int IndexOfReferenceById(int inId)
        {
            for (int lIx = 0; lIx < references.Count; lIx++)
            {
                if (references[lIx].Id == inId)
                {
                    return lIx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds specific reference in reference list.
        /// </summary>
        /// <param name="inId">The reference identifier.</param>
        /// <returns>The <see cref="DocumentBaseReference"/> if found in the list; otherwise raise an error.</returns>
        public DocumentBaseReference FindReferenceById(int inId)
        {
            DocumentBaseReference lReference = SearchReferenceById(inId);
            if (lReference == null)
            {
                throw new Exception("Document reference not found.");
            }
            return lReference;
        }

		/// <summary>
		/// Searches for specific reference with its referenced pdm document id in reference list.
		/// </summary>
		/// <param name="inTargetPdmDocumentId">The reference's actual pdm document id.</param>
		/// <returns>The <see cref="DocumentBaseReference"/> if found in the list; otherwise null.</returns>
		public DocumentBaseReference SearchReferenceByPdmDocumentId(string inTargetPdmDocumentId)
        {
            foreach (DocumentBaseReference lReference in references)
            {
                if (lReference.TargetPdmDocumentId == inTargetPdmDocumentId)
                {
                    return lReference;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines the index of a specific reference identifier in the reference list.
        /// </summary>
        /// <param name="inTargetPdmDocumentId">The reference's actual pdm document id.</param>
        /// <returns>The index of the reference if found in the list; otherwise -1.</returns>
        public int IndexOfReferenceByPdmDocumentId(string inTargetPdmDocumentId)
        {
            for (int lIx = 0; lIx < references.Count; lIx++)
            {
                if (references[lIx].TargetPdmDocumentId == inTargetPdmDocumentId)
                {
                    return lIx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds specific reference in reference list.
        /// </summary>
        /// <param name="inTargetPdmDocumentId">The reference's actual pdm document id.</param>
        /// <returns>The <see cref="DocumentBaseReference"/> if found in the list; otherwise raise an error.</returns>
        public DocumentBaseReference FindReferenceByPdmDocumentId(string inTargetPdmDocumentId)
        {
            DocumentBaseReference lReference = SearchReferenceByPdmDocumentId(inTargetPdmDocumentId);
            if (lReference == null)
            {
                throw new Exception("Document reference not found.");
            }
            return lReference;
        }

        /// <summary>
        /// Gets a new reference identifier.
        /// </summary>
        /// <returns>The new reference identifier.</returns>
        protected int NewReferenceId()
        {
            lastUsedReferenceId++;
            return lastUsedReferenceId;
        }

        /// <summary>
        /// Checks if this can reference the target document.
        /// </summary>
        /// <param name="inTarget">The target.</param>
        /// <returns>True if this document can reference the target.</returns>
        /// <remarks>
        /// This method returns false if a reference exists to another minor revision of the same major revision.
        /// </remarks>
        public bool CanReference(IDocument inTarget)
        {
            if (inTarget == null || inTarget == this)
                return false;

            if (IsManagedByPdm && !inTarget.IsManagedByPdm)
                return false;

            // An existing reference answers true before the same-major test below, which could
            // otherwise reject it.
            if (IndexOfReference(inTarget) != -1)
                return true;

            if (!IsManagedByPdm)
                return true;

            IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;
            foreach (IDocumentReference lReference in References)
            {
                if (lPdmClient.AreRevisionsOfSameMajorRevision(lReference.TargetPdmDocumentId, inTarget.PdmDocumentId))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Adds a reference of a known semantic.
        /// </summary>
        /// <param name="inReference">The reference.</param>
        /// <remarks>
        /// The reference <b>should</b> not create dependence loops, but it is not necessary to call DependOn before AddReference.
        /// An exception is raised if the minor revision of the target is not the last one.
        /// </remarks>
        protected void AddReference(DocumentBaseReference inReference)
        {
            if (inReference.Target == null)
                throw new Exception("Document cannot reference null.");
            if (inReference.Target == this)
                throw new Exception("Document cannot reference itself.");
            if (IsManagedByPdm && !inReference.Target.IsManagedByPdm)
                throw new Exception("Managed document cannot reference unmanaged document.");

            // An in-store document may only reference documents that are also in the store.
            if (IsInStore && !inReference.Target.IsInStore)
                throw new Exception("Document in store cannot reference document not in store. Use IncrementPurgeForbiddingCount/DecrementPurgeForbiddingCount to ensure that target document is not purged. Owner=" + TraceDocument.GetDocumentData(this) + " Target=" + TraceDocument.GetDocumentData(inReference.Target));

            // An analyzed-only document may hold logical references only.
            if (IsAnalyzedOnly)
            {
                if (inReference.IsDependence || inReference.IsSynchronization)
                    throw new Exception("Adding a non-logical reference from an analyzed-only document is forbidden.");
            }

            if (IsInStore && !IsAnalyzedOnly && inReference.Target.IsAnalyzedOnly)
                throw new Exception("Adding a reference from a normal document to an analyzed-only document is forbidden.");

            // References cannot change between NotifySaving and NotifySaved or NotifySavingFailed.
            if (IsSaving)
                throw new Exception("Cannot add a reference when the document is being saved: " + PdmDocumentId);

            if (IsManagedByPdm)
            {
                IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;
                MinorRevisionId lReferenceId = lPdmClient.GetMinorRevisionId(inReference.TargetPdmDocumentId);
                // Virtual instance revision ids are not compared. Any other target must be the
                // last minor revision of its major revision.
                if (!(lReferenceId is VirtualInstanceRevisionId) && !(lReferenceId is PrivateVirtualInstanceRevisionId))
                {
                    IDocumentMinorRevision lTargetMinorRevision = lPdmClient.SearchDocumentMinorRevision(lReferenceId);
                    if (lTargetMinorRevision != null && lTargetMinorRevision != lTargetMinorRevision.DocumentMajorRevision.GetLastDocumentMinorRevision())
                    {
                        throw new Exception(string.Format("Document cannot reference \"{0}\", this is not the last minor revision of the major revision: \"{1}\".", lReferenceId, lTargetMinorRevision.DocumentMajorRevision.GetLastDocumentMinorRevision().MinorRevisionId));
                    }
                }

                // Each target PDM id may appear at most once, and no two references may target
                // different minor revisions of one major revision. The long messages only gather
                // state for the trace.
                foreach (IDocumentReference lOtherReference in References)
                {
                    if (lOtherReference.TargetPdmDocumentId == inReference.TargetPdmDocumentId)
                    {
                        throw new Exception(string.Format("Document with same PDM Id already referenced {0} SameTarget={1} ThisIsInStore={2} RefDocIsInStore={3} NewRefDocIsInStore={4}",
                            lOtherReference.TargetPdmDocumentId,
                            lOtherReference.Target != null && inReference.Target != null ? lOtherReference.Target == inReference.Target ? "true" : "false" : "CantBeEvaluated",
                            IsInStore.ToString(),
                            lOtherReference.Target != null ? lOtherReference.Target.IsInStore.ToString() : "CantBeEvaluated",
                            inReference.Target != null ? inReference.Target.IsInStore.ToString() : "CantBeEvaluated"
                        ));
                    }

                    if (lPdmClient.AreRevisionsOfSameMajorRevision(lOtherReference.TargetPdmDocumentId, inReference.TargetPdmDocumentId))
                    {
                        string lMessage = "Other minor revision of same major revision already referenced: " + TraceDocument.GetDocumentData(this) + Environment.NewLine;
                        if (lPdmClient.IsInstance(PdmDocumentId))
                            lMessage += "DOCUMENT IS AN INSTANCE." + Environment.NewLine;

                        MinorRevisionId lMinorRevisionId = lPdmClient.GetMinorRevisionId(PdmDocumentId);
                        if (!(lMinorRevisionId is VirtualInstanceRevisionId) && !(lMinorRevisionId is PrivateVirtualInstanceRevisionId))
                        {
                            MajorRevisionId lMajorRevisionId = lMinorRevisionId.MajorRevisionId;
                            IDocumentMajorRevision lMajorRevision = lPdmClient.SearchDocumentMajorRevision(lMajorRevisionId);
                            if (lMajorRevision != null && lMajorRevision.LifeCycleMainState != MajorRevisionLifeCycleMainState.InDesign)
                            {
                                lMessage += "DOCUMENT IS NOT IN DESIGN STATE: " + lMajorRevision.LifeCycleMainState.ToString() + Environment.NewLine;
                            }
                        }

                        lMessage += "r.TargetPdmDocumentId = " + (lOtherReference.IsResolved ? TraceDocument.GetDocumentData(lOtherReference.Target) : lOtherReference.TargetPdmDocumentId) + " Type=" + (lOtherReference.IsSynchronization ? "Synchronization" : lOtherReference.IsDependence ? "Dependence" : "Logical") + Environment.NewLine;
                        lMessage += "inReference.TargetPdmDocumentId = " + (inReference.IsResolved ? TraceDocument.GetDocumentData(inReference.Target) : inReference.TargetPdmDocumentId) + " Type=Can be unassigned (IsDependence is assigned after this method)";
                        
                        throw new Exception(lMessage);

                    }
                }

            }

            // The circular-dependence check applies only to dependence references of PDM-managed
            // documents.
            if (IsManagedByPdm && inReference.IsDependence && DocumentStore.FindIfDocumentDependsOn(inReference.Target, this))
            {
                throw new Exception(ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "\"{0}\" cannot depend on \"{1}\", because it would create a circular dependence.", LocalizedName, inReference.Target.LocalizedName));
            }

            // Raised before the list changes, with a null sender. The document is carried in the
            // event arguments.
            if (ReferenceAdding != null)
            {
                ReferenceAdding(null, new DocumentReferenceEventArgs(this, inReference.Target));
            }
            references.Add(inReference);

            // Recorded only when undo-managed, so additions made with an inactive or absent
            // manager cannot be undone.
            if (IsUndoManaged)
            {
                UndoManager.AddAction(new AddReferenceAction(inReference));
            }
        }

        private class AddReferenceAction : UndoAction
        {
            private DocumentBaseReference reference;

            public AddReferenceAction(DocumentBaseReference inReference)
            {
                reference = inReference;
            }

            public override void Undo(object inDocument)
            {
                // Finds the reference again by its target PDM id. AddReference keeps that id
                // unique among the references of a PDM-managed document.
                int lIx = ((DocumentBase)inDocument).IndexOfReferenceByPdmDocumentId(reference.TargetPdmDocumentId);
                ((DocumentBase)inDocument).references.RemoveAt(lIx);
            }

            /// <summary>
            /// Redo appends the reference at the end of the list.
            /// </summary>
            public override void Redo(object inDocument)
            {
                ((DocumentBase)inDocument).references.Add(reference);
            }
        }
        /// <summary>
        /// Removes the reference at specified position.
        /// </summary>
        /// <param name="inIx">The index of the reference.</param>
        /// <remarks>
        /// The reference is kept in the undo references while undo managed.
        /// </remarks>
        protected void RemoveReferenceAt(int inIx)
        {
            // While undo-managed, the removed reference is parked in undoReferences until the
            // action is accepted, so UndoReferences still reports it.
            if (IsUndoManaged)
            {
                DocumentBaseReference lRef = GetReference(inIx);
                UndoManager.AddAction(new RemoveReferenceAction(lRef));
                if (undoReferences == null)
                {
                    undoReferences = new DocumentBaseReferenceList();
                }
                undoReferences.Add(GetReference(inIx));
            }
            references.RemoveAt(inIx);
        }

        private class RemoveReferenceAction : UndoAction
        {
            private DocumentBaseReference reference;
            
            public RemoveReferenceAction(DocumentBaseReference inReference)
            {
                reference = inReference;
            }

            /// <summary>
            /// Undo appends the reference at the end, so an index taken before the removal may
            /// point elsewhere afterwards.
            /// </summary>
            public override void Undo(object inDocument)
            {
                DocumentBase lDocument = (DocumentBase)inDocument;
                lDocument.undoReferences.Remove(reference);
                lDocument.references.Add(reference);
            }

            public override void Redo(object inDocument)
            {
                DocumentBase lDocument = (DocumentBase)inDocument;
                // Found by target PDM id, not by the original index.
                int lIx = lDocument.IndexOfReferenceByPdmDocumentId(reference.TargetPdmDocumentId);
                lDocument.undoReferences.Add(reference);
                lDocument.references.RemoveAt(lIx);
            }

            /// <summary>
            /// Acceptance makes the removal final and drops the parked reference.
            /// </summary>
            public override void Accept(object inDocument)
            {
                DocumentBase lDocument = (DocumentBase)inDocument;
                lDocument.undoReferences.Remove(reference);
            }
        }

        /// <summary>
        /// Finds or create a logical reference to the target document.
        /// </summary>
        /// <param name="inTarget">The target document.</param>
        /// <returns>The existing or new reference.</returns>
        public DocumentBaseReference FindOrAddReference(DocumentBase inTarget)
        {
            DocumentBaseReference lReference = SearchReference(inTarget);
            if (lReference != null)
                return lReference;

            lReference = new DocumentBaseReference(this, inTarget, NewReferenceId());
            AddReference(lReference);

            return lReference;
        }

        /// <summary>
        /// Unable to make a dependence to a document that is referencing this.
        /// </summary>
        /// <param name="inTarget"></param>
        /// <returns></returns>
        public bool CanDependOn(IDocument inTarget)
        {
            // A document may depend on itself and on members of its own synchronization group.
            if (inTarget == this)
                return true;

            if (IsInSynchronizationGroup)
            {
                DocumentList lSynchronizationGroupDocuments = new DocumentList();
                GetSynchronizationGroupDocuments(lSynchronizationGroupDocuments);
                if (lSynchronizationGroupDocuments.Contains(inTarget))
                {
                    return true;
                }
            }

            // Refused when the target already depends on this document, which would close a loop.
            return !DocumentStore.FindIfDocumentDependsOn(inTarget, this);
        }

        /// <summary>
        /// Unable to make a dependence to a document that is referencing this.
        /// </summary>
        /// <param name="inTarget">The target.</param>
        /// <param name="outErrorMsg">The error MSG.</param>
        /// <returns>Cf CanDependOn.</returns>
        public bool CanDependOn(IDocument inTarget, out string outErrorMsg)
        {
            outErrorMsg = null;

            if (CanDependOn(inTarget))
            {
                return true;
            }

            outErrorMsg = ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "\"{0}\" cannot depend on \"{1}\", because it would create a circular dependence.", LocalizedName, inTarget.LocalizedName);

            return false;
        }

        /// <summary>
        /// Unable to make a dependence to a document that is referencing this.
        /// </summary>
        /// <param name="inTarget"></param>
        /// <remarks>throw an exception.</remarks>
        public void CheckCanDependOn(IDocument inTarget)
        {
            string lErrorMsg;
            if (CanDependOn(inTarget, out lErrorMsg))
                return;
            throw new Exception(lErrorMsg);
        }

        /// <summary>
        /// Gets a value indicating whether [can depend on editing context].
        /// </summary>
        /// <value><c>true</c> if [can depend on editing context]; otherwise, <c>false</c>.</value>
        public virtual bool CanDependOnEditingContext
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Updates references targets modification ids.
        /// </summary>
        public void UpdateReferencesTargetsModificationIds()
        {
            foreach (DocumentBaseReference lReference in references)
            {
                lReference.UpdateTargetModificationDetection();
            }
        }

        #region References
        #region RedirectReferences

        /// <summary>
        /// Redirects the unique reference of this to the target.
        /// </summary>
        /// <param name="inSource">The source of redirection.</param>
        /// <param name="inDestination">The destination of redirection.</param>
        /// <param name="inIsReplacingTarget">True if the source of redirection is going to be updated.</param>
        /// <returns>The redirected <see cref="DocumentBaseReference"/> if a match was found in the
        ///  <see cref="DocumentBaseReferenceList"/> otherwise null.</returns>
        public virtual DocumentBaseReference RedirectReferences(IDocument inSource, IDocument inDestination, bool inIsReplacingTarget)
        {
            foreach (DocumentBaseReference lReference in References)
            {
                // Only the first reference to inSource is redirected.
                if (lReference.Target == inSource)
                {
                    // Called before the change, so an in-store document must already be dirty and
                    // not saving.
                    NotifyModifying(true);
                    lReference.Target = inDestination;
                    lReference.HasTargetBeenReplaced = inIsReplacingTarget;
                    return lReference;
                }
            }

            return null;
        }

        /// <summary>
        /// Redirects the references of this to the targets.
        /// </summary>
        /// <param name="inOldTargetPdmDocumentIds">The IDs of the old targets.</param>
        /// <param name="inNewTargetPdmDocumentIds">The IDs of the new targets.</param>
        /// <param name="inNeededRedirections">One row per document reference to redirect.</param>
        /// <remarks>
        /// All references must be unresolved before calling this method.
        /// Duplicated references are merged after redirection.
        /// </remarks>
        public void RedirectReferences(StringList inOldTargetPdmDocumentIds, StringList inNewTargetPdmDocumentIds, BoolList inNeededRedirections)
        {
            IntList lRedirectedDocumentRefIds = new IntList();
            RedirectReferences(inOldTargetPdmDocumentIds, inNewTargetPdmDocumentIds, inNeededRedirections, lRedirectedDocumentRefIds);
            // After redirection, two old ids can point to the same new id. Example: A and B both
            // redirected to C leave two references to C, and the merge collapses them into one.
            MergeReferences();
        }

        /// <summary>
        /// Redirects the references of this.
        /// </summary>
        /// <param name="inOldTargetPdmDocumentIds"></param>
        /// <param name="inNewTargetPdmDocumentIds"></param>
        /// <param name="inNeededRedirections"></param>
        /// <param name="outRedirectedDocumentRefIds"></param>
        /// <remarks>
        /// Internal method for inheritance, otherwise published method is without reference ids.
        /// </remarks>
        protected virtual void RedirectReferences(StringList inOldTargetPdmDocumentIds, StringList inNewTargetPdmDocumentIds, BoolList inNeededRedirections, IntList outRedirectedDocumentRefIds)
        {
            outRedirectedDocumentRefIds.Clear();
            // Throws unless every reference is unresolved. Matching below is done on
            // TargetPdmDocumentId only.
            CheckAllReferencesAreUnresolved();
            bool lDirty = false;
            foreach (DocumentBaseReference lReference in References)
            {
                // Takes the first occurrence in the old ids. The three lists are parallel by
                // index.
                int lIx = inOldTargetPdmDocumentIds.IndexOf(lReference.TargetPdmDocumentId);
                if (lIx != -1)
                {
                    // Only synchronization or dependence redirections call NotifyModifying, which
                    // then requires an in-store document to be dirty and not saving. Redirecting
                    // logical references alone does not.
                    if (lReference.IsSynchronization || lReference.IsDependence)
                    {
                        lDirty = true;
                    }
                    // Performs the actual redirection.
                    // A redirection of a logical reference does not mark the document as modified.
                    lReference.TargetPdmDocumentId = inNewTargetPdmDocumentIds[lIx];
                    if (inNeededRedirections[lIx])
                    {
                        lReference.HasTargetBeenReplaced = true;
                        // InsertSorted keeps the output ascending by reference id.
                        outRedirectedDocumentRefIds.InsertSorted(lReference.Id);
                    }
                    Trace.WriteTimeAndLine(string.Format("DocumentBase.RedirectReferences: Redirected references of {0} to {1}", MinorRevisionId, inNewTargetPdmDocumentIds[lIx]));
                }
            }
            if (lDirty)
            {
                NotifyModifying(true);
            }
        }

        #endregion RedirectReferences

        #region Merge of references

        /// <summary>
        /// Merges duplicated references.
        /// </summary>
        public void MergeReferences()
        {
            // Scans from the end and compares each reference with the earlier ones that have the
            // same target PDM id. The stronger reference of a pair survives: synchronization beats
            // the other kinds, and dependence beats logical. When neither is stronger, the earlier
            // one survives. Two parallel lists are built for the hook below. Row i of the merged
            // list is a removed reference id, and row i of the kept list is the id that finally
            // replaces it. Example: [id1 dependence, id2 logical, id3 logical], all on one target,
            // gives merged [3, 2] and kept [1, 1], because the second pass rewrites the earlier
            // survivor 2 into 1.
            IntList lRedirectedDocumentRefIds = new IntList();
            IntList lNewTargetDocumentRefIds = new IntList();
            // Merges duplicated references, in descending order.
            for (int lIx = ReferenceCount - 1; lIx >= 0; lIx--)
            {
                DocumentBaseReference lReference = references[lIx];
                string lPdmDocumentId = lReference.TargetPdmDocumentId;

                int lNbRemainingPasses = 0;
                for (int lJx = lIx - 1; lJx >= 0; lJx--)
                {
                    if (references[lJx].TargetPdmDocumentId == lPdmDocumentId)
                    {
                        DocumentBaseReference lPotentialDoublon = references[lJx];
                        // The current reference is stronger, so the earlier duplicate at lJx is
                        // removed and the scan continues. Rows that named the removed one as
                        // survivor are pointed at the current reference instead.
                        if ((lReference.IsSynchronization && !lPotentialDoublon.IsSynchronization) || (lReference.IsDependence && !lPotentialDoublon.IsSynchronization && !lPotentialDoublon.IsDependence))
                        {
                            // The weaker reference is replaced by the synchronization or dependence one.
                            for (int lKx = 0; lKx < lRedirectedDocumentRefIds.Count; lKx++)
                            {
                                if (lRedirectedDocumentRefIds[lKx] == lPotentialDoublon.Id)
                                {
                                    lRedirectedDocumentRefIds[lKx] = lReference.Id;
                                }
                            }
                            lNewTargetDocumentRefIds.Add(lPotentialDoublon.Id); // doublon
                            lRedirectedDocumentRefIds.Add(lReference.Id); // final survivor
                            RemoveReferenceAt(lJx);
                            // Removing an entry before lIx shifts the current reference down by
                            // one, so lIx follows it.
                            lIx--;
                        }
                        else
                        {
                            // The current reference is removed and the earlier one survives. Rows
                            // that already named the current reference as survivor are rewritten
                            // to the earlier one. The scan stops because the current reference is
                            // gone.
                            for (int lKx = 0; lKx < lRedirectedDocumentRefIds.Count; lKx++)
                            {
                                if (lRedirectedDocumentRefIds[lKx] == lReference.Id)
                                {
                                    lRedirectedDocumentRefIds[lKx] = lPotentialDoublon.Id;
                                }
                            }
                            lNewTargetDocumentRefIds.Add(lReference.Id); //doublon
                            lRedirectedDocumentRefIds.Add(lPotentialDoublon.Id); // final survivor
                            RemoveReferenceAt(lIx + lNbRemainingPasses);
                            break;
                        }
                    }
                }
                lIx += lNbRemainingPasses;
            }
            // One row per duplicated reference to merge.
            if (lNewTargetDocumentRefIds.Count != 0)
            {
                // The hook runs only when at least one merge happened. Both lists have the same
                // row count.
                MergeReferences(lNewTargetDocumentRefIds, lRedirectedDocumentRefIds);
            }
        }

        /// <summary>
        /// Method called a the end of document reference merging.
        /// </summary>
        /// <param name="inMergedReferenceIds">One row per duplicated reference to merge.</param>
        /// <param name="inKeptReferenceIds">One row per final survivor.</param>
        protected virtual void MergeReferences(IntList inMergedReferenceIds, IntList inKeptReferenceIds)
        {
        }

        #endregion Merge of references

        #region Load of references

        /// <summary>
        /// Checks that all references are unresolved.
        /// </summary>
        public void CheckAllReferencesAreUnresolved()
        {
            if (!AreAllReferencesUnresolved)
            {
                throw new Exception("All references should be unresolved.");
            }
        }

        /// <summary>
        /// Unresolves the references.
        /// </summary>
        public virtual void UnresolveReferences()
        {
            foreach (DocumentBaseReference lReference in References)
            {
                // Failed resolutions are reset as well as resolved ones.
                if (lReference != null && (lReference.IsResolved || lReference.FailsResolving))
                {
                    lReference.Unresolve();
                }
            }
        }

        /// <summary>
        /// Unresolves an specific reference to the references.
        /// </summary>
        public virtual void UnresolveReference(IDocumentReference inDocumentReference)
        {
            DocumentBaseReference lReference = inDocumentReference as DocumentBaseReference;
            // Only DocumentBaseReference instances are handled, and other references are ignored.
            if (lReference == null)
                return;

            foreach (DocumentBaseReference lReference2 in References)
            {
                if (lReference2 != null && (lReference2.IsResolved || lReference2.FailsResolving))
                {
                    // Matches by reference id, which NewReferenceId hands out in increasing order
                    // within one document.
                    if (lReference2.Id == lReference.Id)
                    {
                        lReference2.Unresolve();
                    }
                }
            }
        }
        #endregion

        #region Copy Of References
        /// <summary>
        /// Converts the reference from a copy to this document.
        /// </summary>
        /// <param name="inOriginalDocument">The original document.</param>
        /// <param name="inOriginalId">The reference in the original document.</param>
        /// <param name="ioReferencedDocuments">The referenced documents.</param>
        /// <returns>The reference in this document, 0 if the original reference is not found or not resolved.</returns>
        public int ConvertReferenceId(DocumentBase inOriginalDocument, int inOriginalId, DocumentList ioReferencedDocuments)
        {
            // Returns 0 when the original reference is missing or its target is not a
            // DocumentBase. 0 is never a reference id.
            if (inOriginalDocument == this)
                return inOriginalId;
            DocumentBaseReference lOriginalReference = inOriginalDocument.SearchReferenceById(inOriginalId);
            if (lOriginalReference == null)
                return 0;
            DocumentBase lTargetDocument = lOriginalReference.Target as DocumentBase;
            if (lTargetDocument == null)
                return 0;

            // Reuses any reference that SearchReference matches, including one to another revision
            // of the same major revision. AddReference checks apply and may throw.
            DocumentBaseReference lNewReference = SearchReference(lTargetDocument);
            if (lNewReference == null)
            {
                lNewReference = new DocumentBaseReference(this, lTargetDocument, NewReferenceId());
                AddReference(lNewReference);
                // The target is listed only when a new reference was created.
                ioReferencedDocuments.AddIfNew(lTargetDocument);
            }

            return lNewReference.Id;
        }

        /// <summary>
        /// Reads the document references.
        /// </summary>
        /// <param name="inFullName">The in full name.</param>
        /// <returns></returns>
        public static DocumentBaseReferenceList ReadDocumentReferences(string inFullName)
        {
            FileStream lFileStream;
            IReader lReader;
            // Skips the preview. The fields read below follow the header order.
            CreateReader(inFullName, true, out lFileStream, out lReader);
            if (!lReader.FileVersion.IsBefore(7, 14, 217)) // 20 mai 2014, Toccata v7.14.217
            {
                byte[] lGuidBuffer = lReader.ReadBytes(16);
                System.Guid lGuid = new System.Guid(lGuidBuffer);
            }
            // By header order this Int32 is the modification id. Like the other values here, it
            // only advances the reader.
            int lPreviewBitmapLength = lReader.ReadInt32();
            if (!lReader.FileVersion.IsBefore(7, 7, 62)) // 8 janvier 2008, Toccata v7.7.62
            {
                int lTrueModificationId = lReader.ReadInt32();
            }
            int lLastUsedReferenceId = lReader.ReadInt32();
            // No owner document is given.
            DocumentBaseReferenceList lReferences = new DocumentBaseReferenceList(lReader, null);
            lFileStream.Close();
            return lReferences;
        }

        /// <summary>
        /// Copies the document with new references.
        /// </summary>
        /// <param name="inOriginalFullName">The original document file.</param>
        /// <param name="inReferences">The references to write in the copy.</param>
        /// <param name="inCopyFullName">The copy full name.</param>
        public static void CopyDocumentWithNewReferences(string inOriginalFullName, DocumentBaseReferenceList inReferences, string inCopyFullName)
        {
            FileStream lOriginalFileStream;
            IReader lOriginalReader;
            
            // Opened without skipping the preview, so after InitializeReader the reader stands on
            // the creation Guid that precedes the header block.
            CreateReader(inOriginalFullName, false, out lOriginalFileStream, out lOriginalReader);

            System.Guid lCreationIdentifier = System.Guid.Empty;
            // This Guid lies outside the header block and is copied as read.
            SX.Guid.Read(lOriginalReader, ref lCreationIdentifier);

            // Uses the same version split as the reading constructor. The compressed header block
            // exists from ChecksumBlockVersion, and the global checksum field from
            // GlobalChecksumVersion.
            bool lCompression = lOriginalReader.FileVersion >= ChecksumBlockVersion;
            bool lGlobalChecksum = lOriginalReader.FileVersion >= DocumentChecksummer.GlobalChecksumVersion;
            long lOriginalPosition = -1;
            long lPreviewBitmapStreamLengthPosition = -1;
            IReader lReader;
            // First read other data to see if there is an error.
            if (lCompression)
            {
                Decompressor lDecompressor = new Decompressor();
                lReader = lDecompressor.ReadCompressed(lOriginalReader);
            }
            else
            {
                lReader = lOriginalReader;
                if (lReader.FileVersion.IsAfter(7, 1, 63))
                {
                    lOriginalPosition = lReader.ReadInt64(); // lLength
                }
            }
            // Header fields are read in the same order and under the same version gates as the
            // reading constructor, so the reader ends just after the header block.
            int lPreviewBitmapStreamLength = CheckPreviewBitmapStreamLength(lReader.ReadInt32());
            byte[] lPreviewBitmapBuffer = null; 
            if (lPreviewBitmapStreamLength != 0)
            {
                lPreviewBitmapBuffer = lReader.ReadBytes(lPreviewBitmapStreamLength);
            }
            System.Guid lCreationIdentifier2 = System.Guid.Empty;
            if (!lReader.FileVersion.IsBefore(7, 14, 217)) // 20 mai 2014, Toccata v7.14.217
            {
                byte[] lGuidBuffer = lReader.ReadBytes(16); // Created Guid
                lCreationIdentifier2 = new System.Guid(lGuidBuffer);
            }
            int lModificationId = lReader.ReadInt32();
            int lTrueModificationId = 0;
            if (!lReader.FileVersion.IsBefore(7, 7, 62)) // 8 janvier 2008, Toccata v7.7.62
            {
                lTrueModificationId = lReader.ReadInt32();
            }
            int lLastUsedReferenceId = lReader.ReadInt32();
            DocumentBaseReferenceList lReferences = new DocumentBaseReferenceList(lReader, null);
            DocumentPreviewMode lPreviewMode = DocumentPreviewMode.Default;
            if (lReader.FileVersion.IsEqualOrAfter(7, 13, 140)) // March 5, 2010, Toccata v7.13.140
            {
                lPreviewMode = (DocumentPreviewMode)(byte)lReader.ReadInt32();
            }
            int lPreviewSize = 0;
            if (lReader.FileVersion.IsEqualOrAfter(7, 13, 205)) // June 30, 2010, Toccata v7.13.205
            {
                lPreviewSize = lReader.ReadInt32();
            }

            // Then create the document.
            Directory.CreateDirectory(Path.GetDirectoryName(inCopyFullName));
            FileStream lCopyFileStream = new FileStream(inCopyFullName, FileMode.Create, FileAccess.Write, FileShare.None);
            ChecksumBinaryWriter lWriter = new ChecksumBinaryWriter(lCopyFileStream);
            // The copy keeps the original file version, so every version gate below writes exactly
            // the fields that were read.
            lWriter.FileVersion = lReader.FileVersion;
            long lChecksumPosition = -1;
            ulong lChecksum = 0;
            lWriter.Write("ZalsaNia");                                       // docType
            lWriter.Write((int)lReader.FileVersion);
            // Same placeholder checksum as in SaveRaw. Files older than GlobalChecksumVersion have
            // no checksum field.
            if (lGlobalChecksum)
            {
                lChecksumPosition = lWriter.Position;
                lWriter.Write((ulong)0);
                lWriter.EnablesChecksum = true;
            }
            SX.Guid.Write(lCreationIdentifier, lWriter);
            Compressor lCompressor = null;
            IWriter lTheWriter;
            if (lCompression)
            {
                lCompressor = new Compressor(lReader.FileVersion);
                // Same block options as Write, so the copy's header is read like that of a saved
                // document.
                lCompressor.DoesCompressBlockLength = false;
                lCompressor.PrepareStream(lWriter, CompressionType.None);
                lTheWriter = lCompressor.Writer;
            }
            else
            {
                lTheWriter = lWriter;
                // Legacy files store, before the preview, the header length counted from the start
                // of this Int64. A 0 is written now and patched once the length is known.
                if (lReader.FileVersion.IsAfter(7, 1, 63))
                {
                    lPreviewBitmapStreamLengthPosition = lTheWriter.Position;
                    lTheWriter.Write((long)0);
                }
            }
            lTheWriter.Write(lPreviewBitmapStreamLength);
            if (lPreviewBitmapStreamLength != 0)
            {
                lTheWriter.Write(lPreviewBitmapBuffer);
            }
            if (!lReader.FileVersion.IsBefore(7, 14, 217)) // 20 mai 2014, Toccata v7.14.217
                lTheWriter.Write(lCreationIdentifier2.ToByteArray()); // created
            lTheWriter.Write(lModificationId);
            if (!lReader.FileVersion.IsBefore(7, 7, 62)) // 8 janvier 2008, Toccata v7.7.62
                lTheWriter.Write(lTrueModificationId);
            lTheWriter.Write(lLastUsedReferenceId);
            // Only the reference list differs from the original header. The caller's list replaces
            // the original one.
            inReferences.Write(lTheWriter);
            if (lReader.FileVersion.IsEqualOrAfter(7, 13, 140)) // March 5, 2010, Toccata v7.13.140
            {
                lTheWriter.Write((int)(byte)lPreviewMode);
            }
            if (lReader.FileVersion.IsEqualOrAfter(7, 13, 205)) // June 30, 2010, Toccata v7.13.205
            {
                lTheWriter.Write(lPreviewSize);
            }
            if (lCompression)
            {
                lCompressor.CloseStream(lWriter);
            }
            else if (lPreviewBitmapStreamLengthPosition != -1)
            {
                long lPositionAfterReferences = lTheWriter.Position;
                // Example: the Int64 is written at position 100 and the header ends at 1,100, so
                // 1,000 is stored.
                lOriginalPosition = lPositionAfterReferences - lPreviewBitmapStreamLengthPosition;
                lTheWriter.Position = lPreviewBitmapStreamLengthPosition;
                lTheWriter.Write(lOriginalPosition);
                lTheWriter.Position = lPositionAfterReferences;
            }

            // Then copy all data after references.
            const int lBufferLength = 100000;
            // Everything after the header is copied byte for byte in chunks of at most 100,000
            // bytes. Example: 250,000 remaining bytes are copied as 100,000, 100,000, then 50,000.
            // The bytes go through lWriter, so they are included in the global checksum.
            long lBufferLengthToCopy = lOriginalFileStream.Length - lOriginalReader.Position;
            while (lBufferLengthToCopy > lBufferLength)
            {
                byte[] lBuffer = lOriginalReader.ReadBytes(lBufferLength);
                lWriter.Write(lBuffer);
                lBufferLengthToCopy -= lBufferLength;
            }
            if (lBufferLengthToCopy > 0)
            {
                byte[] lBuffer = lOriginalReader.ReadBytes((int)lBufferLengthToCopy);
                lWriter.Write(lBuffer);
            }

            // As in SaveRaw, checksumming stops before the placeholder is patched.
            if (lGlobalChecksum)
            {
                lWriter.EnablesChecksum = false;

                lChecksum = lWriter.Checksum;
                long lPosition = lWriter.Position;
                lWriter.Position = lChecksumPosition;
                lWriter.Write(lChecksum);
                lWriter.Position = lPosition;
            }

            lOriginalReader.Close();
            lWriter.Close();

            // And verify that everything is correctly written on disk.
            if (lGlobalChecksum)
            {
                // The check runs after both files are closed, so it reads what reached the disk.
                if (Session.ChecksSavedFileIntegrity)
                {
                    ulong lFileChecksum = DocumentChecksummer.ComputeFileChecksum(inCopyFullName);
                    if (lFileChecksum != lChecksum)
                        throw new BadWriteChecksumException();
                }
            }
        }

        /// <summary>
        /// Updates the document references if one of them targets another revision of the same major revision.
        /// </summary>
        /// <param name="inPdmDocumentId">The PDM document id of the updated document.</param>
        public void UpdateDocumentReferencesIfNeeded(string inPdmDocumentId)
        {
            IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;
            foreach (DocumentBaseReference r in references)
            {
                // An exact id match does not trigger an update. One reference to another revision
                // of the same major revision triggers a single full update.
                if (r != null && inPdmDocumentId != r.TargetPdmDocumentId && lPdmClient.AreRevisionsOfSameMajorRevision(inPdmDocumentId, r.TargetPdmDocumentId))
                {
                    UpdateDocumentReferences();
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the document references.
        /// </summary>
        /// <remarks>
        /// Does nothing when the document is not managed by a PDM.
        /// </remarks>
        public void UpdateDocumentReferences()
        {
            if (!IsManagedByPdm)
                return;

            // References are cleaned first. The PDM then computes the redirections, and the
            // summary can cover several referring documents, not only this one.
            CleanReferences();

            // Updates document reference according to PDM rules.
            RedirectionSummary lRedirectionSummary;
            ManagingPdm.UpdateDocumentReferences(MinorRevisionId, out lRedirectionSummary);

            for (int lIx = 0; lIx < lRedirectionSummary.Count; lIx++)
            {
                IDocument lReferringDocument;
                StringList lOldTargetPdmDocumentIds;
                StringList lNewTargetPdmDocumentIds;
                BoolList lNeededRedirections;
                lRedirectionSummary.GetRedirections(lIx, out lReferringDocument, out lOldTargetPdmDocumentIds, out lNewTargetPdmDocumentIds, out lNeededRedirections);

                // RedirectReferences requires every reference to be unresolved.
                lReferringDocument.UnresolveReferences();
                lReferringDocument.RedirectReferences(lOldTargetPdmDocumentIds, lNewTargetPdmDocumentIds, lNeededRedirections);

                // Recorded only for documents that have an undo manager. Its undo only unresolves
                // the references.
                if (lReferringDocument.UndoManager != null)
                    lReferringDocument.UndoManager.AddAction(new RedirectDocumentReferencesAction(lReferringDocument));
            }
        }

        private class RedirectDocumentReferencesAction : UndoAction
        {
            private IDocument document;

            public RedirectDocumentReferencesAction(IDocument inDocument)
            {
                document = inDocument;
            }

            public override void Undo(object inParent)
            {
                document.UnresolveReferences();
            }
        }
        #endregion

        #region Reference Management Utilities
        private static string GetBadReadChecksumExceptionMessage(string inExceptionMessage, IReader inReader)
        {
            string lPath = SX.IO.FileStream.GetReaderFilePath(inReader);
            if (string.IsNullOrEmpty(lPath))
            {
                Trace.WriteTimeAndLine("Checksum error while reading header of document.");
                return inExceptionMessage;
            }

            string lMessage = string.Format("{0} (Path = {1})", inExceptionMessage, lPath);
            Trace.WriteTimeAndLine("Checksum error while reading header of document: " + lPath);
            return lMessage;
        }

        /// <summary>
        /// Example: 4 × 8192 × 8192 + 1024 = 268,436,480 bytes. A negative or larger value throws
        /// UndoableException before any buffer is allocated.
        /// </summary>
        private static int CheckPreviewBitmapStreamLength(int inLength)
        {
            // A written preview never exceeds the encoding buffer: 4 bytes per pixel of the maximum size plus header reserve.
            const int lMaximumLength = 4 * MaximumPreviewSize * MaximumPreviewSize + 1024;
            if (inLength < 0 || inLength > lMaximumLength)
                throw new UndoableException("Invalid document preview length: " + inLength);
            return inLength;
        }
        #endregion
        #endregion
        #endregion

        #region Class Properties
        /// <summary>
        /// Gets the type of the document being read.
        /// </summary>
        public static Type ReadingDocumentType
        {
            get
            {
                return readingDocumentType;
            }
        }

        /// <summary>
        /// Gets the type of the document being saved.
        /// </summary>
        public static Type SavingDocumentType
        {
            get
            {
                return savingDocumentType;
            }
        }

		/// <summary>
		/// Read only when a document enters the store.
		/// </summary>
		internal static int NewUndoManagerDeactivatorCount
		{
			get
			{
				return newUndoManagerDeactivatorCount;
			}
			set
			{
				newUndoManagerDeactivatorCount = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the document writes its preview bitmap when it is saved.
		/// </summary>
		public static bool WritesPreviewBitmap
		{
			get
			{
				return writesPreviewBitmap;
			}
			set
			{
				writesPreviewBitmap = value;
			}
		}
		#endregion

		#region Public Verbs

		/// <summary>
        /// Methods that is called just before saving.
        /// </summary>
        /// <remarks>
        /// Has to be called manually thru NotifySavePreparing.
        /// </remarks>
        protected virtual void OnSavePreparing()
        {
            if (SavePreparing != null)
            {
                SavePreparing(this, null);
            }
        }

        /// <summary>
        /// Methods that is called when saving has failed.
        /// </summary>
        /// <remarks>
        /// Has to be called manually thru NotifySavingFailed.
        /// </remarks>
        protected virtual void OnSavingFailed()
        {
        }

        /// <summary>
        /// Method invoked during saving.
        /// </summary>
        /// <remarks>
        /// Has to be called manually thru NotifySaving.
        /// </remarks>
        protected virtual void OnSaving()
        {
            if (Saving != null)
            {
                Saving(this, null);
            }
        }

        /// <summary>
        /// Writes this document in its file.
        /// </summary>
        protected internal void Save()
        {
            if (isReadOnly)
            {
                throw new Exception("File is read-only.");
            }
			if (isAnalyzedOnly)
			{
				throw new Exception("Document is analyzed-only.");
			}

            // This static stays set after Save returns or throws.
            savingDocumentType = GetType();

            #region Link Manager Pdm Message
            if (ProgressDisplayer.IsActive)
            {
                ProgressDisplayer.Text = SX.ResourceDictionary.GetString(typeof(ZalsaNia.Kernel.TX.Pdm.PdmAction), "Save:") + " " + this.Name;
            }
            #endregion

            // The flags change only after SaveRaw returns. An exception leaves IsSaved and IsDirty
            // as they were.
            SaveRaw();
            IsSaved = true;
            // Goes through the IsDirty setter, so the undo recording, the event and the PDM check
            // apply.
            IsDirty = false;
        }

        /// <summary>
        /// Writes this document in its file.
        /// </summary>
        /// <remarks>
        /// The document is written in a temporary file that replaces the file once written.
        /// </remarks>
        protected virtual void SaveRaw()
        {
            if (filePath == null)
            {
                throw new Exception("File path is null.");
            }

            if (fileName == null)
            {
                throw new Exception("File name is null.");
            }

            Directory.CreateDirectory(FilePath);
            // Writing goes to a sibling .tmp file, so the existing file stays intact until writing
            // has finished.
            FileStream stream = new FileStream(FileFullName + ".tmp", FileMode.Create, FileAccess.Write, FileShare.None);
            ChecksumBinaryWriter writer = new ChecksumBinaryWriter(stream);
            long lChecksumPosition = -1;
            ulong lChecksum = 0;
            try
            {
                writer.Write("ZalsaNia");                                       // docType
                writer.Write((int)SX.Version.Current);
                // An 8-byte placeholder is written, and checksumming starts only after it. The
                // checksum therefore covers the content but not its own field.
                lChecksumPosition = writer.Position;
                writer.Write((ulong)0);
                writer.EnablesChecksum = true;

                Persistence.Write(this, writer);

                // Checksumming is turned off before seeking back, so the patched checksum bytes
                // are not folded into the value.
                writer.EnablesChecksum = false;

                lChecksum = writer.Checksum;
                long lPosition = writer.Position;
                writer.Position = lChecksumPosition;
                writer.Write(lChecksum);
                writer.Position = lPosition;
            }
            finally
            {
                // Closed in finally so the .tmp handle is released before the move, or on failure.
                writer.Close();
            }

            try
            {
                // Between Delete and Move the target name does not exist. If Move fails, the saved
                // content is only in the .tmp file.
                File.Delete(FileFullName);
                File.Move(FileFullName + ".tmp", FileFullName);
                // Rereads the file from disk and compares it with the checksum computed while
                // writing.
                if (Session.ChecksSavedFileIntegrity)
                {
                    ulong lFileChecksum = DocumentChecksummer.ComputeFileChecksum(FileFullName);
                    if (lFileChecksum != lChecksum)
                        throw new BadWriteChecksumException();
                }
            }
            catch
            {
                // Records which of the two files exist, then rethrows the original exception.
                if (File.Exists(FileFullName))
                {
                    Trace.WriteTimeAndLine(FileFullName + " found.");
                }
                else
                {
                    Trace.WriteTimeAndLine(FileFullName + " not found.");
                }
                if (File.Exists(FileFullName + ".tmp"))
                {
                    Trace.WriteTimeAndLine(FileFullName + ".tmp found.");
                }
                else
                {
                    Trace.WriteTimeAndLine(FileFullName + ".tmp not found.");
                }
                throw;
            }
        }

		/// <summary>
		/// Method invoked when saving is complete.
		/// </summary>
		protected virtual void OnSaved()
        {
            if (Saved != null)
            {
                Saved(this, null);
            }
        }

        /// <summary>
        /// Saves this Document as a given file name, set IsReadOnly to false and call Save.
        /// </summary>
        /// <param name="inFullName">The full name of the file.</param>
        public void SaveAs(string inFullName)
        {
            FileFullName = inFullName;
            // Assigned directly, so no undo action records the read-only change. FileFullName
            // leaves IsSaved alone, and Save sets it once the file is written.
            isReadOnly = false;
            Save();
        }

        /// <summary>
        /// Make bitmap for document preview.
        /// </summary>
        /// <returns>Bitmap preview.</returns>
        public Bitmap MakePreviewBitmap()
        {
			// The preview is square, with its side taken from EffectivePreviewSize.
			int lSize = EffectivePreviewSize;
			return MakePreviewBitmap(lSize, lSize);
        }

        /// <summary>
        /// Make bitmap for document preview.
        /// </summary>
        /// <param name="inWidth">The width.</param>
        /// <param name="inHeight">The height.</param>
        /// <returns>Bitmap preview.</returns>
        public virtual Bitmap MakePreviewBitmap(int inWidth, int inHeight)
        {
            return null;
        }

        /// <summary>
        /// Writes the preview bitmap during saving.
        /// </summary>
        private void WritePreviewBitmap(IWriter inWriter)
        {
            Bitmap lPreviewBitmap = null;
            // A preview is generated unless generation is disabled globally or the mode is
            // ImageFromFile, in which case the stored image is kept.
            if (writesPreviewBitmap && previewMode != DocumentPreviewMode.ImageFromFile)
            {
				// A failing preview generator must not stop the save. The stored stream is written
				// instead.
				try
				{
					lPreviewBitmap = MakePreviewBitmap();
				}
				catch
				{
				}
            }

            if (lPreviewBitmap == null)
            {
                if (previewBitmapStream == null)
                {
                    // A 0 length means no preview, and readers skip nothing.
                    inWriter.Write(0);
                }
                else
                {
                    previewBitmapStream.Position = 0;
                    int lLength = (int)previewBitmapStream.Length;
                    byte[] lBuffer = new byte[lLength];
                    previewBitmapStream.Read(lBuffer, 0, lLength);
                    inWriter.Write(lLength);
                    inWriter.Write(lBuffer, 0, lLength);
                }
                if (previewBitmapStream == null)
                {
                    previewBitmapPosition = 0;
                    previewBitmapLength = 0;
                }

                else
                {
                    // After the copy the stream position equals its length, so this is the offset
                    // of the first preview byte in the writer.
                    previewBitmapPosition = (int)inWriter.Position - (int)previewBitmapStream.Position;
                    previewBitmapLength = (int)previewBitmapStream.Position;
                }
                return;
            }
            const int lReserve = 1024; // Bitmap header should not be bigger than this
            // Example: 256 × 256 gives 4 × 65,536 + 1,024 = 263,168 bytes. A MemoryStream over a
            // fixed array cannot grow, so a larger encoding throws.
            int lBufferLength = 4 * lPreviewBitmap.Width * lPreviewBitmap.Height + lReserve; // Supposed size of encoded bitmap (each pixel on 1 to 4 bytes in the file)
            byte[] lBuffer2 = new byte[lBufferLength];
            MemoryStream lBitmapMemoryStream = new MemoryStream(lBuffer2, true);
            PNGBitmapStream.WriteBitmap(lPreviewBitmap, lBitmapMemoryStream);
            int lLength2 = (int)lBitmapMemoryStream.Position;
            inWriter.Write(lLength2);
            inWriter.Write(lBuffer2, 0, lLength2);
            byte[] lResizedBuffer = new byte[lLength2];
            Array.Copy(lBuffer2, lResizedBuffer, lLength2);
            // The generated image replaces the stored stream, so PreviewBitmap returns what was
            // written.
            previewBitmapStream = new MemoryStream(lResizedBuffer, false);
            previewBitmapPosition = (int)inWriter.Position - (int)lBitmapMemoryStream.Position;
            previewBitmapLength = (int)inWriter.Position;
            lBitmapMemoryStream.Dispose();
            lPreviewBitmap.Dispose();
        }

        /// <summary>
        /// Sets the preview bitmap, that should be saved within the document file.
        /// </summary>
        /// <param name="inBitmap">The bitmap.</param>
        public void SetPreviewBitmapStream(Bitmap inBitmap)
        {
            // Null clears the stored preview.
            if (inBitmap == null)
            {
                previewBitmapStream = null;
                return;
            }

            Bitmap resizedBitmap = inBitmap;
            try
            {
                int lWidth = inBitmap.Width;
                int lHeight = inBitmap.Height;
                // Reduces the size of too big preview bitmaps.
                // Maximum reduced preview bitmap has a limit width of MaximumPreviewSize.
                if (lWidth > MaximumPreviewSize || lHeight > MaximumPreviewSize)
                {
                    int lResizedWidth;
                    int lResizedHeight;
                    // Keeps the aspect ratio with integer division. For example, 16,384 × 4,096
                    // becomes 8,192 × 2,048, and 3,000 × 10,000 becomes 2,457 × 8,192.
                    if (lWidth >= lHeight)
                    {
                        lResizedWidth = MaximumPreviewSize;
                        lResizedHeight = lHeight * MaximumPreviewSize / lWidth;
                    }
                    else
                    {
                        lResizedWidth = lWidth * MaximumPreviewSize / lHeight;
                        lResizedHeight = MaximumPreviewSize;
                    }
                    resizedBitmap = new Bitmap(inBitmap, lResizedWidth, lResizedHeight);
                }

                // Supposed size of encoded bitmap (each pixel on 1 to 4 bytes in the file) and headers.
                const int reserve = 1024;   // Bitmap header should not be bigger than this
                // Example: 8,192 × 2,048 gives 4 × 16,777,216 + 1,024 = 67,109,888 bytes. The
                // buffer cannot grow.
                int bufferLength = 4 * resizedBitmap.Width * resizedBitmap.Height + reserve;    // Pixel count * bytes per pixel + reserve, or at least reserve.
                byte[] buffer = new byte[bufferLength];

                using (MemoryStream bitmapMemoryStream = new MemoryStream(buffer, true))
                {
                    PNGBitmapStream.WriteBitmap(resizedBitmap, bitmapMemoryStream);
                    int length = (int)bitmapMemoryStream.Position;
                    byte[] lResizedBuffer = new byte[length];
                    Array.Copy(buffer, lResizedBuffer, length);
                    // The stream is trimmed to the encoded length and only stored.
                    // WritePreviewBitmap writes it when PreviewMode is ImageFromFile or when no
                    // preview gets generated.
                    previewBitmapStream = new MemoryStream(lResizedBuffer, false);
                }
            }
            finally
            {
                // Only the resized copy is disposed. inBitmap stays owned by the caller.
                if (resizedBitmap != inBitmap)
                {
                    resizedBitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Method called when document is being saved.
        /// </summary>
        public virtual void UpdateOnSaving()
        {
        }

        /// <summary>
        /// Method called when document is about to be saved.
        /// </summary>
        public void NotifySavePreparing()
        {
            OnSavePreparing();
        }

        /// <summary>
        /// Method called when document is going to be saved.
        /// </summary>
        public void NotifySaving()
        {
            // Requires ManagingPdm to be set. While isSaving is true, AddReference and significant
            // NotifyModifying throw.
            if (managingPdm.IsPdmSequenceRunning)
            {
                managingPdm.UndoManager.AddAction(new SetFieldAction<bool>(isSaving, true, delegate (bool val) { isSaving = val; }));
            }
            isSaving = true;

            OnSaving();
        }

        /// <summary>
        /// Method called when saving was not successfull.
        /// </summary>
        public void NotifySavingFailed()
        {
            // Requires ManagingPdm to be set. The flag is cleared before the hook runs.
            isSaving = false;
            OnSavingFailed();
            if (managingPdm.IsPdmSequenceRunning)
            {
                managingPdm.UndoManager.AddAction(new SetFieldAction<bool>(isSaving, false, delegate (bool val) { isSaving = val; }));
            }
        }

        /// <summary>
        /// Method called when document has been saved.
        /// </summary>
        public void NotifySaved()
        {
            // Requires ManagingPdm to be set. The flag is cleared before Saved is raised.
            isSaving = false;
            OnSaved();
            if (managingPdm.IsPdmSequenceRunning)
            {
                managingPdm.UndoManager.AddAction(new SetFieldAction<bool>(isSaving, false, delegate (bool val) { isSaving = val; }));
            }
        }

        /// <summary>
        /// Method called when document is closed without being saved.
        /// </summary>
        protected virtual void OnClosingWithoutSaving()
        {
            isClosingWithoutSaving = true;
        }

        /// <summary>
        /// Method called just before document is about to be closed without being saved.
        /// </summary>
        public void NotifyClosingWithoutSaving()
        {
            OnClosingWithoutSaving();
        }
        /// <summary>
        /// Updates this document.
        /// </summary>
        /// <param name="inRecurses">True to update recursively.</param>
        /// <param name="inCompletes">True to complete the update.</param>
        public virtual void Update(bool inRecurses, bool inCompletes)
        {
        }

        /// <summary>
        /// Updates the private instances of this document.
        /// </summary>
        /// <param name="inPrivateIntanceRevisionIds">One row per private instance revision id.</param>
        public virtual void UpdatePrivateInstances(MinorRevisionIdList inPrivateIntanceRevisionIds)
        {
        }

        /// <summary>
        /// Method called just before document is viewed.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Method called just after document has been opened.
        /// </summary>
        /// <param name="inFileVersion">The version of the file that has been opened.</param>
        /// <remarks>
        /// This method is called by Open.
        /// </remarks>
        protected virtual void OnOpened(SX.Version inFileVersion)
        {
        }

        /// <summary>
        /// Sets the properties of this document.
        /// </summary>
        /// <param name="inProperties"></param>
        public virtual void SetProperties(UniversalPropertyList inProperties)
        {
        }

        /// <summary>
        /// Deletes the specified property of this document.
        /// </summary>
        public virtual void DeleteProperty(UniversalProperty inProperty)
        {
        }

        /// <summary>
        /// Determines whether the specified property identifier is modifiable.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified property identifier is modifiable; otherwise, <c>false</c>.
        /// </returns>
        /// <param name="inPropertyIdentifier">
        /// The property identifier.
        /// </param>
        public virtual bool IsPropertyModifiable(Gun inPropertyIdentifier)
        {
            return true;
        }

        /// <summary>
        /// Determines whether the specified property identifier is clearable.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified property identifier is clearable; otherwise, <c>false</c>.
        /// </returns>
        /// <param name="inPropertyIdentifier">
        /// The property identifier.
        /// </param>
        public virtual bool IsPropertyClearable(Gun inPropertyIdentifier)
        {
            return true;
        }

        /// <summary>
        /// Gets the localized properties of this document.
        /// </summary>
        /// <param name="inCulture">The culture.</param>
        /// <param name="outProperties">The list of properties.</param>
        public virtual void GetLocalizedProperties(CultureInfo inCulture, UniversalPropertyList outProperties)
        {
            outProperties.Clear();
        }
        #endregion

        #region Synchronization methods
        /// <summary>
        /// Gets the synchronization group documents.
        /// </summary>
        /// <param name="outDocuments">The documents of the synchronization group, including this document.</param>
        public virtual void GetSynchronizationGroupDocuments(DocumentList outDocuments)
        {
            outDocuments.Add(this);
        }

        /// <summary>
        /// Detaches a child document from the synchronization group.
        /// </summary>
        /// <param name="inDocument"></param>
        public virtual void DetachSynchronizationGroupChild(IDocument inDocument)
        {
        }
        #endregion

        #region Purge
        /// <summary>
        /// Get other documents to be purged during the annihilation of input documents.
        /// </summary>
        /// <param name="inDocsToAnnihilate">The documents to annihilate.</param>
        /// <param name="outOtherDocsToAnnihilate">The other documents in the group.</param>
        /// <remarks>
        /// Bare version returns an empty list.
        /// </remarks>
        public virtual void GetOtherDocumentsToAnnihilate(DocumentList inDocsToAnnihilate, DocumentList outOtherDocsToAnnihilate)
        {
            outOtherDocsToAnnihilate.Clear();
        }
        #endregion

        #region Compatibility
        /// <summary>
        /// Closes the underlying reader.
        /// </summary>
        public virtual void CloseReader()
        {
        }
        #endregion

        /// <summary>
        /// Sets the PDM document identifier. This method should be called only by TX and PDM.
        /// </summary>
        /// <param name="inPdmDocumentId">The PDM document ID.</param>
        /// <remarks>
        /// This method should be called only when setting dependent/private instance revision identifier to final one.
        /// </remarks>
        public void SetPdmDocumentIdRaw(string inPdmDocumentId)
        {
            // No store check and no undo action.
            pdmDocumentId = inPdmDocumentId;
        }

        #region Opening
        /// <summary>
        /// Opens a document from a file.
        /// </summary>
        /// <param name="inFullName">The file from which the document is read.</param>
        /// <param name="inReadOnly">Specify if the returned document should be readonly.</param>
        /// <param name="inPdmClient">An object describing the PDM used to open this document, can be null.</param>
        /// <returns>A document opened from a file.</returns>
        /// <remarks>
        /// This method uses the Persistence mechanism.
        /// </remarks>
        public static DocumentBase Open(string inFullName, bool inReadOnly, object inPdmClient)
        {
            return Open(inFullName, inReadOnly, inPdmClient, null);
        }

        /// <summary>
        /// Opens a document from a file.
        /// </summary>
        /// <param name="inFullName">The file from which the document is read.</param>
        /// <param name="inReadOnly">Specify if the returned document should be readonly.</param>
        /// <param name="inPdmClient">An object describing the PDM used to open this document, can be null.</param>
        /// <param name="inReadConstructor">A constructor to read the document.</param>
        /// <returns>A document opened from a file.</returns>
        /// <remarks>
        /// This method uses the Persistence mechanism.
        /// </remarks>
        public static DocumentBase Open(string inFullName, bool inReadOnly, object inPdmClient, ConstructorInfo inReadConstructor)
        {
            FileStream lFileStream;
            IReader lReader;
            CreateReader(inFullName, false, out lFileStream, out lReader);
            SX.Version lFileVersion = lReader.FileVersion;
            DocumentBase lDocument = (DocumentBase)Persistence.ReadNew(lReader, inPdmClient, inReadConstructor);
            // Lazily read documents keep the stream open for later reading. It is closed here only
            // when everything is already read.
            if (lDocument.IsReadingComplete)
            {
                lFileStream.Close();
            }
            // The reading constructor left IsSaved false.
            lDocument.IsSaved = true;
            // The document is not in the store yet, so no undo action is recorded.
            lDocument.IsReadOnly = inReadOnly;
            lDocument.OnOpened(lFileVersion);
            return lDocument;
        }

        /// <summary>
        /// Reads the document version.
        /// </summary>
        /// <param name="inFullName">The document file.</param>
        /// <returns></returns>
        public static SX.Version ReadDocumentVersion(string inFullName)
        {
            FileStream lFileStream;
            IReader lReader;
            // No preview skip and no undo registration. Only the initialized header is read.
            CreateReader(inFullName, false, false, out lFileStream, out lReader);
            SX.Version lFileVersion = lReader.FileVersion;
            lFileStream.Close();
            return lFileVersion;
        }

        /// <summary>
        /// Reads the document preview bitmap.
        /// </summary>
        /// <param name="inFullName">The document file.</param>
        public static Bitmap ReadDocumentPreviewBitmap(string inFullName)
        {
            Bitmap lPreviewBitmap = null;
            IReader lReader = null;
            IReader lMergedReader = null;
            try
            {
                FileStream lFileStream;
                // No undo action is registered for this stream.
                CreateReader(inFullName, false, false, out lFileStream, out lReader);
                System.Guid lCreationId = System.Guid.Empty;
                SX.Guid.Read(lReader, ref lCreationId);
                int lPreviewBitmapStreamLength;
                // Same header navigation as the reading constructor, up to the preview bytes.
                if (lReader.FileVersion < ChecksumBlockVersion)
                {
                    lMergedReader = lReader;
                    if (lMergedReader.FileVersion.IsAfter(7, 1, 63))
                    {
                        lMergedReader.ReadInt64(); // lLength
                    }
                }
                else
                {
                    // First read other data to see if there is an error.
                    Decompressor lDecompressor = new Decompressor();
                    try
                    {
                        lMergedReader = lDecompressor.ReadCompressed(lReader);
                    }
                    catch (BadReadChecksumException e)
                    {
                        string lMessage = GetBadReadChecksumExceptionMessage(e.Message, lReader);
                        throw new TerminateException(lMessage, true, e);
                    }
                }
                lPreviewBitmapStreamLength = CheckPreviewBitmapStreamLength(lMergedReader.ReadInt32());
                if (lPreviewBitmapStreamLength != 0)
                {
                    byte[] lPreviewBitmapBuffer = lMergedReader.ReadBytes(lPreviewBitmapStreamLength);
                    using (MemoryStream lPreviewBitmapMemoryStream = new MemoryStream(lPreviewBitmapBuffer, false))
                    {
                        using (Image lTempBitmap = new Bitmap(lPreviewBitmapMemoryStream))
                        {
                            // Copying into a new Bitmap detaches the result from the memory
                            // stream, which is disposed on leaving the using block.
                            lPreviewBitmap = new Bitmap(lTempBitmap);
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including a bad checksum or an unsupported version, yields null
                // instead of an exception.
                lPreviewBitmap = null;
            }
            finally
            {
                if (lReader != null)
                {
                    lReader.Close();
                }
                // The decompressed reader is closed separately only when it is a different object
                // from the file reader.
                if (lMergedReader != null && lMergedReader != lReader)
                {
                    lMergedReader.Close();
                }
            }
            return lPreviewBitmap;
        }

        /// <summary>
        /// Create a reader from a document file.
        /// </summary>
        /// <param name="inFullName">The file full name.</param>
        /// <param name="inSkipPreviewBitmap"><c>true</c> if the preview bitmap should be skipped (= Position changed).</param>
        /// <param name="outFileStream">The file stream.</param>
        /// <param name="outReader">The reader.</param>
        /// <remarks>
        /// Also initializes the reader.
        /// </remarks>
        public static void CreateReader(string inFullName, bool inSkipPreviewBitmap, out FileStream outFileStream, out IReader outReader)
        {
            CreateReader(inFullName, inSkipPreviewBitmap, true, out outFileStream, out outReader);
        }

        private static void CreateReader(string inFullName, bool inSkipPreviewBitmap, bool inWithUndo, out FileStream outFileStream, out IReader outReader)
        {
            Trace.WriteTimeAndLine("Reading document: " + inFullName);

            // FileShare.Read lets other readers open the file but not writers.
            outFileStream = new FileStream(inFullName, FileMode.Open, FileAccess.Read, FileShare.Read);
            outReader = new SX.IO.BinaryReader(outFileStream);
            try
            {
                InitializeReader(outReader, inSkipPreviewBitmap);
            }
            catch
            {
                // On a failed header check the stream is released before rethrowing. Otherwise the
                // caller owns it.
                if (outFileStream != null)
                    outFileStream.Dispose();
                throw;
            }

            // Inside an open PDM undo sequence the stream is registered, so undoing the sequence
            // disposes it.
            if (inWithUndo)
            {
                IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;
                if (lPdmClient != null && lPdmClient.UndoManager != null && lPdmClient.UndoManager.IsOpen)
                {
                    lPdmClient.UndoManager.AddAction(new CreateReaderAction(outFileStream));
                }
            }
        }

        private class CreateReaderAction : UndoAction
        {
            private FileStream fileStream;

            public CreateReaderAction(FileStream inFileStream)
            {
                fileStream = inFileStream;
            }

            public override void Undo(object inDocument)
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Intializes a reader before passing it to Persistence.Read.
        /// </summary>
        /// <param name="ioReader">The stream.</param>
        /// <param name="inSkipPreviewBitmap"><c>true</c> if the preview bitmap should be skipped (= Position changed).</param>
        /// <remarks>
        /// This method 1) checks the version of the file content, 2) skips the preview bitmap (optional) and 3) checks that the version is supported.
        /// </remarks>
        public static void InitializeReader(IReader ioReader, bool inSkipPreviewBitmap)
        {
            ulong? lChecksum;
            InitializeReader(ioReader, inSkipPreviewBitmap, out lChecksum);
        }

        /// <summary>
        /// Intializes a reader before passing it to Persistence.Read.
        /// </summary>
        /// <param name="ioReader">The stream.</param>
        /// <param name="inSkipPreviewBitmap"><c>true</c> if the preview bitmap should be skipped (= Position changed).</param>
        /// <param name="outChecksum">The checksum.</param>
        /// <remarks>
        /// This method 1) checks the version of the file content, 2) skips the preview bitmap (optional) and 3) checks that the version is supported.
        /// </remarks>
        private static void InitializeReader(IReader ioReader, bool inSkipPreviewBitmap, out ulong? outChecksum)
        {
            System.Guid lCreationIdentifier = System.Guid.Empty;
            // Must run first, because the version tests below read ioReader.FileVersion.
            DocumentChecksummer.InitializeReader(ioReader, out outChecksum);

            // The document preview is unnecessary and can be skipped.
            if (inSkipPreviewBitmap)
            {
                // The creation Guid precedes the header block. The preview length follows either
                // the legacy Int64 or the block check.
                SX.Guid.Read(ioReader, ref lCreationIdentifier);
                if (ioReader.FileVersion < ChecksumBlockVersion)
                {
                    if (ioReader.FileVersion.IsAfter(7, 1, 63))
                    {
                        long lPreviewPosition = ioReader.ReadInt64();
                    }
                }
                else
                {
                    Decompressor lDecompressor = new Decompressor();
                    lDecompressor.CheckUncompressedBlock(ioReader);
                }
                int lPreviewSize = CheckPreviewBitmapStreamLength(ioReader.ReadInt32());
                // The length is bounded before the position moves.
                ioReader.Position += lPreviewSize;
            }

            // && binds tighter than ||, so two separate ranges are refused: 7.15 versions before
            // 7.15.54, and 7.14 versions after 7.14.219 and before 7.14.290. For example, 7.14.250
            // is refused. This check runs whether or not the preview is skipped.
            if (ioReader.FileVersion.Major == 7 && ioReader.FileVersion.Minor == 15 && ioReader.FileVersion.IsBefore(7, 15, 54) ||
                ioReader.FileVersion.IsAfter(7, 14, 219) && ioReader.FileVersion.IsBefore(7, 14, 290))
                throw new UndoableException(string.Format("Document version is not compatible (Family Rollback): Version={0} Path={1}",
                    ioReader.FileVersion, ioReader.Stream is FileStream ? ((FileStream)ioReader.Stream).Name : "null"));
        }
        #endregion

        #region Purge-Forbiding Count
        /// <summary>
        /// Notifies the beginning of usage of this.
        /// </summary>
        public void IncrementPurgeForbiddingCount()
        {
            this.purgeForbiddingCount++;

            TraceDocument.WriteTimeAndLine(this,
                "DocumentBase.IncrementPurgeForbiddingCount(), new purgeForbidingCount = " + purgeForbiddingCount + " ");

            // The stack trace is kept for the diagnostic properties. It is captured on every call.
            this.incrementPurgeForbiddingCountCallStacks.Add(new System.Diagnostics.StackTrace().ToString());
        }

        /// <summary>
        /// Notifies the end of usage of this.
        /// </summary>
        public void DecrementPurgeForbiddingCount()
        {
            // Throws instead of letting the count go negative.
            if (this.purgeForbiddingCount == 0)
            {
                throw new Exception("Cannot decrement purge forbidding count to a negative value: " + PdmDocumentId);
            }

            this.purgeForbiddingCount--;

            TraceDocument.WriteTimeAndLine(this,
                "DocumentBase.DecrementPurgeForbiddingCount(), new purgeForbidingCount = " + purgeForbiddingCount + " ");

            if (!this.incrementPurgeForbiddingCountCallStacks.IsEmpty)
            {
                // Pops the most recent trace, which need not come from the increment that this
                // call matches.
                this.incrementPurgeForbiddingCountCallStacks.RemoveLast();
            }
        }

        /// <summary>
        /// Gets the purge forbidding count.
        /// </summary>
        public int GetPurgeForbiddingCount()
        {
            return purgeForbiddingCount;
        }

        internal static void IncrementNewUndoManagerDeactivatorCount()
        {
            newUndoManagerDeactivatorCount++;
        }

        internal static void DecrementNewUndoManagerDeactivatorCount()
        {
            newUndoManagerDeactivatorCount--;
        }

        #endregion

		#region PDM Reopening
		/// <summary>
		/// Adjusts the document to the given project.
		/// </summary>
		/// <param name="inProject">The project to which the document shall adjust.</param>
		public virtual void AdjustToProject(IProject inProject)
		{
		}
		#endregion
		#region True Modification Id

		/// <summary>
		/// Compute the true modification id.
		/// </summary>
		/// <param name="inPreviousMinorRevisionDocument">The previous document.</param>
		/// <param name="outTrueModificationId">The computed true modification id.</param>
		/// <returns>True if the modification id is computed.</returns>
		/// <remarks>
		/// True Modification is a special field used by PDM for caching data after 
		/// a check-in/copy. It stores the document modification id before check-in. 
		/// If it is 0 and no previous document passed then it computes its real value.
		/// </remarks>
		protected virtual bool ComputeTrueModificationIdRaw(IDocument inPreviousMinorRevisionDocument, out int outTrueModificationId)
		{
			DocumentBase lPreviousDocument = inPreviousMinorRevisionDocument as DocumentBase;
			// Example: with no previous DocumentBase, or one whose TrueModificationId is 0, a
			// ModificationId of 5 gives 5 and true. When the previous one holds 3, the result is 0
			// and false.
			if (lPreviousDocument == null || lPreviousDocument.TrueModificationId == 0)
			{
				outTrueModificationId = ModificationId;
				return true;
			}
			outTrueModificationId = 0;
			return false;
		}

		/// <summary>
		/// Compute the true modification id.
		/// </summary>
		/// <param name="inPreviousMinorRevisionDocument">The previous document.</param>
		/// <returns>True if the modification id is computed.</returns>
        public virtual bool ComputeTrueModificationId(IDocument inPreviousMinorRevisionDocument)
        {
			int lTrueModificationId;
			bool lAssigned = ComputeTrueModificationIdRaw(inPreviousMinorRevisionDocument, out lTrueModificationId);
			// Assigned even when the raw computation returns false, which stores 0.
			TrueModificationId = lTrueModificationId;

			return lAssigned;
		}

		/// <summary>
		/// Compute the true modification id.
		/// </summary>
		/// <param name="inPreviousMinorRevisionDocument">The previous document.</param>
		/// <param name="outTrueModificationId">The true modification id affected on success.</param>
		/// <returns>True if the modification id is computed.</returns>
		public virtual bool ComputeTrueModificationId(IDocument inPreviousMinorRevisionDocument, out int outTrueModificationId)
		{
			// This overload only returns the value and leaves TrueModificationId unchanged.
			bool lAssigned = ComputeTrueModificationIdRaw(inPreviousMinorRevisionDocument, out outTrueModificationId);

            return lAssigned;
        }
        #endregion

        #region Custom
		/// <summary>
		/// Gets the required extra add ins.
		/// </summary>
		/// <param name="outGuids">The guids of the add-ins required to open the file.</param>
		public virtual void GetRequiredExtraAddIns(GuidList outGuids)
		{
			outGuids.Clear();
		}

        /// <summary>
        /// Process post copy actions on the document.
        /// This method does nothing by default, use it in inherited classes.
        /// </summary>
        /// <param name="inCopiedDocumentByOriginalMinorRevisionId">The copied documents by their original minor revision id.</param>
        /// <param name="inCopiedFolderByOriginalMinorRevisionId">The copied folders by their original minor revision id.</param>
        /// <param name="inIsCreatingFromTemplate">True if the copy is created from a template document.</param>
        public virtual void OnCopied(
            Dictionary<MinorRevisionId, IDocument> inCopiedDocumentByOriginalMinorRevisionId,
            Dictionary<MinorRevisionId, MinorRevisionId> inCopiedFolderByOriginalMinorRevisionId,
            bool inIsCreatingFromTemplate)
        {
        }

        /// <summary>
        /// Copies the protection of another document.
        /// </summary>
        /// <param name="inDocument">The document whose protection has to be copied.</param>
        public virtual void CopyProtection(IDocument inDocument)
        {
		}

		/// <summary>
		/// Gets the command data about this document that does not depends on any language but only parameters, to use it in a pre invoke.
		/// </summary>
		/// <param name="ioCommandData"></param>
		public virtual void GetPreInvokeCommandData(PreInvokeCommandData ioCommandData)
		{
		}
		#endregion

		#region Accept undo references
		internal void AcceptUndoReferencesTo(DocumentList inDocuments)
		{
			if (!IsUndoManaged)
				return;
			if (undoReferences == null || undoReferences.IsEmpty)
				return;
			// Accepts the oldest undo actions one by one while the manager allows it and some
			// parked reference still targets a document in inDocuments. Accepting a
			// RemoveReferenceAction drops its parked reference, which ends the loop once none
			// targets inDocuments.
			while (undoManager.CanAcceptFirst)
			{
				bool lIsRemoved = false;
				foreach (IDocumentReference lReference in undoReferences)
				{
					if (inDocuments.Contains(lReference.Target))
					{
						lIsRemoved = true;
						break;
					}
				}
				if (!lIsRemoved)
					break;
				undoManager.AcceptFirst();
			}
		}
		#endregion

		/// <summary>
		/// Disposes of the document if needed.
		/// </summary>
		public void Dispose()
		{
			// If Dispose(true) throws because the document is still in the store, SuppressFinalize
			// is not reached and the finalizer stays registered.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void IUndoManagerOwner.OnUndone()
		{
			OnUndone();
		}

		void IUndoManagerOwner.OnRedone()
		{
			OnRedone();
		}

		void IUndoManagerOwner.GetRelatedUndoManagers(UndoManagerList outUndoManagers)
		{
			// Collects the managers of the other synchronization group members, in group order.
			outUndoManagers.Clear();
			DocumentList lSynchroDocuments = new DocumentList();
			GetSynchronizationGroupDocuments(lSynchroDocuments);
			foreach (IDocument lDocument in lSynchroDocuments)
			{
				if (lDocument != this && lDocument != null)
				{
					outUndoManagers.Add(lDocument.UndoManager);
				}
			}
		}

		/// <summary>
		/// Called after the undo operation has been performed.
		/// </summary>
		protected virtual void OnUndone()
		{
		}

		/// <summary>
		/// Called after the redo operation has been performed.
		/// </summary>
		protected virtual void OnRedone()
		{
		}

		/// <summary>
		/// Writes a persistent representation of this to the specified stream.
		/// </summary>
		/// <param name="inWriter">The writing mechanism.</param>
		public virtual void Write(IWriter inWriter)
		{
			#region Saving preview and references
			CheckIsNotDisposed();

			// The whole header, from preview to preview size, goes into one uncompressed block.
			// Its field order must match the reading constructor and
			// CopyDocumentWithNewReferences. All fields are written without version gates.
			Compressor lCompressor = new Compressor(inWriter.FileVersion);
			lCompressor.DoesCompressBlockLength = false;
			lCompressor.PrepareStream(inWriter, CompressionType.None);
			IWriter lTheWriter = lCompressor.Writer;

			WritePreviewBitmap(lTheWriter);
			byte[] lGuidBuffer = creationIdentifier.ToByteArray();
			lTheWriter.Write(lGuidBuffer);

			lTheWriter.Write(modificationId);
			lTheWriter.Write(trueModificationId);
			lTheWriter.Write(lastUsedReferenceId);

			// The count and the loop use the same filter, so the stored count matches the
			// references that follow.
			lTheWriter.Write(PersistentReferenceCount);
			foreach (DocumentBaseReference lReference in references)
			{
				if (!lReference.IsResolved || lReference.Target.IsPersistent)
				{
					lReference.Write(lTheWriter);
				}
			}

			lTheWriter.Write((int)(byte)previewMode);
			lTheWriter.Write(previewSize);

			// Closes the block on the outer writer, which the caller keeps writing to.
			lCompressor.CloseStream(inWriter);
			#endregion
		}

		#region Events

        /// <summary>
        /// Raises the modification event.
        /// </summary>
        public void NotifyModifying(bool inIsSignificant)
        {
            // Significant changes to an in-store document require it to be dirty and not saving,
            // so call EnsureIsDirty first. Other calls only raise the event.
            if (inIsSignificant && isInStore)
            {
                if (!IsDirty)
                    throw new Exception(string.Format("Document must be dirty to modify document. Call EnsureIsDirty to make document modifiable: {0} PdmDocumentId={1} IsDirty={2}", this.LocalizedName, this.PdmDocumentId, this.IsDirty));
                if (IsSaving)
                    throw new Exception(string.Format("Cannot modify document if document is being saved: {0} PdmDocumentId={1} IsSaving={2}", this.LocalizedName, this.PdmDocumentId, this.IsSaving));
            }
            OnModifying(inIsSignificant);
        }

		/// <summary>
		/// Raises the <see cref="Modifying"/> event.
		/// </summary>
		/// <param name="inIsSignificant"></param>
		protected virtual void OnModifying(bool inIsSignificant)
		{
			if (Modifying != null)
			{
				Modifying(this, new DocumentModificationEventArgs(inIsSignificant));
			}
		}
		#endregion

		#region IDocument Dirty Members

		/// <summary>
		/// <see cref="IDocument.EnsureIsDirty"/>
		/// </summary>
		public IDocument EnsureIsDirty()
        {
            if (IsDirty)
                return this;

            // Without a PDM, every document of the synchronization group, this one included,
            // becomes dirty through SetIsDirty.
            if (managingPdm == null)
            {
                DocumentList lSynchroDocuments = new DocumentList();
                GetSynchronizationGroupDocuments(lSynchroDocuments);
                foreach (IDocument document in lSynchroDocuments)
                    document.SetIsDirty(true);
                return this;
            }
            else
            {
                // The PDM may return another instance, so callers must continue with the returned
                // document. Throws if it is not dirty.
                DocumentBase lDocument = managingPdm.EnsureIsDirty(this) as DocumentBase;
                if (!lDocument.IsDirty)
                    throw new Exception(string.Format("Failed to set document dirty: \"{0}\" {1}", lDocument.Name != null ? lDocument.Name.ToString() : "null", lDocument.PdmDocumentId));
                return lDocument;
            }
        }

        /// <summary>
        /// Marks this Document as dirty or not.
        /// </summary>
        /// <param name="inIsDirty">True if this became dirty.</param>
        /// <remarks>
        /// This is called by PDM client.
        /// </remarks>
        void IDocument.SetIsDirty(bool inIsDirty)
        {
            // Goes through the private setter, so the undo recording, the event and the PDM check
            // all apply.
            IsDirty = inIsDirty;
        }

        /// <summary>
        /// Marks this Document as dirty or not.
        /// </summary>
        /// <param name="inIsDirty">True if this became dirty.</param>
        /// <remarks>
        /// No undo action is recorded.
        /// </remarks>
        void IDocument.SetIsDirtyRaw(bool inIsDirty)
        {
            // Unlike the IsDirty setter, this records no undo action, raises no IsDirtyChanged
            // event and runs no PDM check.
            if (isDirty == inIsDirty)
                return;
            isDirty = inIsDirty;

            // A document that becomes dirty must be completely read.
            if (isDirty)
            {
                // A dirty document can be modified and saved, so lazily read content is loaded
                // first.
                CompleteReading();
            }


            try
            {
                Trace.WriteTimeAndLine("DocumentBase.SetIsDirtyRaw = " + isDirty.ToString() + " - " + (PdmDocumentId == null ? "Unspecified PdmDocumentId" : PdmDocumentId) + ", " + Name);
            }
            catch
            {
                Trace.WriteTimeAndLine("Failed to write change of document dirty state in log.");
            }
        }

        /// <summary>
        /// Gets the localized name, optionally completed with the major and minor revisions and the file extension.
        /// </summary>
        /// <param name="inMajor">True to add the major revision.</param>
        /// <param name="inMinor">True to add the minor revision.</param>
        /// <param name="inExtension">True to add the file extension.</param>
        /// <returns>The full localized name.</returns>
        public string GetFullLocalizedName(bool inMajor, bool inMinor, bool inExtension)
        {
            string lName;
            try
            {
                // LocalizedName may throw, in which case the name is taken in the current culture.
                lName = LocalizedName;
            }
            catch
            {
                lName = Name.GetString(CultureInfo.CurrentCulture);
            }
            // Empty revisions are skipped. Example: "Bracket" with major "B" and minor "3" gives
            // "Bracket.B.3". The extension is appended as the factory returns it, with no
            // separator added.
            if (inMajor && MajorRevision != "")
            {
                lName = lName + "." + MajorRevision;
            }
            if (inMinor && MinorRevision != "")
            {
                lName = lName + "." + MinorRevision;
            }
            if (inExtension)
            {
                lName += DocumentFactory.FileExtension;
            }
            return lName;
        }

        /// <summary>
        /// Method invoked at the start of <see cref="Name"/> modification.
        /// </summary>
        protected virtual void OnNameChanging()
        {
            if (NameChanging != null)
            {
                NameChanging(this, null);
            }
        }

        /// <summary>
        /// Method invoked at the end of <see cref="Name"/> modification.
        /// </summary>
        protected virtual void OnNameChanged()
        {
            if (NameChanged != null)
            {
                NameChanged(this, null);
            }
        }

        /// <summary>
        /// Raises the property changed event, to be called by derived classes.
        /// </summary>
        /// <param name="inProperty">The property that has changed.</param>
        protected virtual void OnPropertyChanged(UniversalProperty inProperty)
        {
            if (PropertyChanged != null)
            {
                DocumentPropertyChangedEventArgs pcEventArgs = new DocumentPropertyChangedEventArgs(inProperty);
                PropertyChanged(this, pcEventArgs);
            }
        }

        /// <summary>
        /// Notifies the end of <see cref="IsDirty"/> modification.
        /// </summary>
        void IDocument.NotifyIsDirtyChanged()
        {
            OnIsDirtyChanged();
        }

        /// <summary>
        /// Method invoked at the end of <see cref="IsDirty"/> modification.
        /// </summary>
        protected virtual void OnIsDirtyChanged()
        {
            if (IsDirtyChanged != null)
            {
                IsDirtyChanged(this, null);
            }
        }

        /// <summary>
        /// Raises the <see cref="IsInvalidChanged"/> event.
        /// </summary>
        protected virtual void OnIsInvalidChanged()
        {
            if (IsInvalidChanged != null)
            {
                IsInvalidChanged(this, null);
            }
        }

        /// <summary>
        /// Completes reading the document stream.
        /// If it has been read before, does nothing.
        /// </summary>
        public void CompleteReading()
        {
            CompleteReading(false);
        }

        /// <summary>
        /// Completes reading the document stream.
        /// If it has been read before, does nothing.
        /// </summary>
        /// <param name="inShowsProgress">True to show progress while completing read.</param>
        public virtual void CompleteReading(bool inShowsProgress)
        {
            
        }

        /// <summary>
        /// Completes reading the document stream for visible elements display.
        /// </summary>
        public virtual void CompleteReadingVisibleElementsDisplay()
        {
            // Nothing.            
        }
        #endregion

        #region Undo Actions

        /// <summary>
        /// Holds the dirty flag as it was before the change. Undo swaps the stored and current
        /// values, so afterwards the action holds the value that the undo replaced. It writes the
        /// field directly: no event, no new undo action and no PDM check. The user interface is
        /// invalidated instead.
        /// </summary>
        private class SetIsDirtyAction : UndoAction
        {
            private DocumentBase document;
            private bool isDirty;

            public SetIsDirtyAction(DocumentBase inDocument)
            {
                document = inDocument;
                // Read here, before the IsDirty setter assigns the new value.
                isDirty = inDocument.isDirty;
            }

            public override void Undo(object inParent)
            {
                bool lIsDirty = document.isDirty;
                document.isDirty = isDirty;
                isDirty = lIsDirty;

                try
                {
                    Trace.WriteTimeAndLine("DocumentBase.SetIsDirtyAction.Undo(), DocumentBase.IsDirty = " + document.IsDirty.ToString() + " - " + (document.PdmDocumentId == null ? "Unspecified PdmDocumentId" : document.PdmDocumentId) + ", " + document.Name);
                }
                catch
                {
                    Trace.WriteTimeAndLine("DocumentBase.SetIsDirtyAction.Undo(), failed to write change of document dirty state in log.");
                }

                if (document.UserInterface != null)
                {
                    document.UserInterface.InvalidateData();
                }
            }
        }

        private class NotifyAddedToStoreAction : UndoAction
        {
            private DocumentBase document;

            public NotifyAddedToStoreAction(DocumentBase inDocument)
            {
                document = inDocument;
            }

            /// <summary>
            /// Only isInStore is reset. The undo manager created on entering the store stays
            /// assigned.
            /// </summary>
            public override void Undo(object inParent)
            {
                document.isInStore = false;
            }
        }

        private class NotifyRemovedFromStoreAction : UndoAction
        {
            private DocumentBase document;
            private UndoManager undoManager;

            public NotifyRemovedFromStoreAction(DocumentBase inDocument)
            {
                document = inDocument;
                undoManager = inDocument.UndoManager;
            }

            /// <summary>
            /// Restores the state before the removal, including wasInStore false, so the document
            /// can be removed again.
            /// </summary>
            public override void Undo(object inParent)
            {
                document.isInStore = true;
                document.wasInStore = false;
                document.undoManager = undoManager;
            }

            /// <summary>
            /// Once the removal is accepted it is final, so the manager captured at removal time is
            /// disposed here.
            /// </summary>
            public override void Accept(object inParent)
            {
                if (undoManager != null)
                {
                    undoManager.Dispose();
                }
            }
        }

        #endregion
    }
}
