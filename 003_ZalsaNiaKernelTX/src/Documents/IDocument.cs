using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;

using Bitmap = System.Drawing.Bitmap;
using CultureInfo = System.Globalization.CultureInfo;
using DateTime = System.DateTime;
using Guid = System.Guid;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Document kernel interface.
  /// </summary>
  public interface IDocument
  {
    /// <summary>
    /// Event triggered when document editing starts.
    /// </summary>
    event System.EventHandler EditingStarted;

    /// <summary>
    /// Event triggered when document editing ends.
    /// </summary>
    event System.EventHandler EditingEnded;

    /// <summary>
    /// Event triggered when IsDirty changes.
    /// </summary>
    event System.EventHandler IsDirtyChanged;

    /// <summary>
    /// Event triggered when IsInvalid changes.
    /// </summary>
    event System.EventHandler IsInvalidChanged;

    /// <summary>
    /// Event triggered when document modification occurs.
    /// </summary>
    event DocumentModificationEventHandler Modifying;

    /// <summary>
    /// Occurs when document name or document type changes.
    /// </summary>
    event System.EventHandler NameChanging;

    /// <summary>
    /// Occurs when document name or document type has changed.
    /// </summary>
    event System.EventHandler NameChanged;

    /// <summary>
    /// Occurs when a property is changed.
    /// </summary>
    /// <param name="inSender">Document whose property is changed.</param>
    /// <param name="inEventArgs">Event arguments.</param>
    event DocumentPropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Event occuring when a new document is being referenced.
    /// </summary>
    event DocumentReferenceEventHandler ReferenceAdding;

    /// <summary>
    /// Occurs just before a document is saved.
    /// </summary>
    event System.EventHandler SavePreparing;

    /// <summary>
    /// Event occuring when a document is saving.
    /// </summary>
    event System.EventHandler Saving;

    /// <summary>
    /// Event occuring when a document is saved.
    /// </summary>
    event System.EventHandler Saved;

    /// <summary>
    /// Document Factory.
    /// </summary>
    IDocumentFactory DocumentFactory { get; }

    /// <summary>
    /// Indicates if document is part of store i.e. is opened.
    /// </summary>
    bool IsInStore { get; }

    /// <summary>
    /// Indicates if document was in the document store i.e. was opened.
    /// </summary>
    bool WasInStore { get; }

    /// <summary>
    /// Gets a value indicating if document can be purged from document store.
    /// </summary>
    bool IsPurgeableFromStore { get; }

    /// <summary>
    /// Document name.
    /// </summary>
    LocalizableString Name { get; set; }

    /// <summary>
    /// Localized document name.
    /// </summary>
    string LocalizedName { get; }

    /// <summary>
    /// Author.
    /// </summary>
    string Author { get; set; }

    /// <summary>
    /// Creation date.
    /// </summary>
    DateTime CreationDate { get; set; }

    /// <summary>
    /// Modification date.
    /// </summary>
    DateTime ModificationDate { get; set; }

    /// <summary>
    /// Document major revision.
    /// </summary>
    string MajorRevision { get; set; }

    /// <summary>
    /// Document minor revision.
    /// </summary>
    string MinorRevision { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the document is persistent.
    /// </summary>
    bool IsPersistent { get; set; }

    /// <summary>
    /// Path to document file.
    /// </summary>
    string FilePath { get; set; }

    /// <summary>
    /// File name with extension.
    /// </summary>
    string FileName { get; set; }
    
    /// <summary>
    /// File path full name.
    /// </summary>
    string FileFullName { get; set; }

    /// <summary>
    /// Indicates if the document has fully read its data.
    /// </summary>
    bool IsReadingComplete { get; }

    /// <summary>
    /// Indicates if document is read only.
    /// </summary>
    bool IsReadOnly { get; set; }

    /// <summary>
    /// Indicates if document is analyzed only.
    /// </summary>
    bool IsAnalyzedOnly { get; set; }

    /// <summary>
    /// Indictes if document is currently in saving.
    /// </summary>
    bool IsSaving { get; }

    /// <summary>
    /// Indictes if document is saved.
    /// </summary>
    bool IsSaved { get; }

    /// <summary>
    /// Indicates if document is dirty.
    /// </summary>
    bool IsDirty { get; }

    /// <summary>
    /// Indicates if document is saved automatically.
    /// </summary>
    bool IsSavableAuto { get; }

    /// <summary>
    /// Indicates if document is invalid (document is up to date if not set).
    /// </summary>
    bool IsInvalid { get; }

    /// <summary>
    /// Indicates if the document needs refreshing its graphical representation.
    /// </summary>
    bool NeedsRefreshing { get; }

    /// <summary>
    /// Gets a value indicating if document is managed by PDM.
    /// </summary>
    bool IsManagedByPdm { get; }

    /// <summary>
    /// Gets a value indicating if document is visible or not.
    /// </summary>
    bool IsVisible { get; }

    /// <summary>
    /// PDM manager at the origin of document reading or initialized with new document.
    /// </summary>
    IPdmClient ManagingPdm { get; set; }

    /// <summary>
    /// PDM id of document minor revision.
    /// </summary>
    string PdmDocumentId { get; set; }

    /// <summary>
    /// Returns the minor revision identifier of current document.
    /// </summary>
    MinorRevisionId MinorRevisionId { get; }

    /// <summary>
    /// Cultures for dynamically localized strings.
    /// </summary>
    CultureInfoList Cultures { get; }

    /// <summary>
    /// Gets/Sets default culture for dynamically localized strings.
    /// </summary>
    CultureInfo DefaultCulture { get; set; }

    /// <summary>
    /// Gets/Sets current culture for usual string localization and for new dynamical strings.
    /// </summary>
    CultureInfo CurrentCulture { get; set; }

    /// <summary>
    /// Identifier of document at its creation.
    /// </summary>
    Guid CreationIdentifier { get; set; }

    /// <summary>
    /// Document modification identifier.
    /// It can only be reinitialized at document creation.
    /// </summary>
    int ModificationId { get; }

    /// <summary>
    /// Gets a value indicating if document manages true modification identifier.
    /// </summary>
    bool ManagesTrueModification { get; }

    /// <summary>
    /// Gets true document modification identifier.
    /// </summary>
    int TrueModificationId { get; }

    /// <summary>
    /// Number of references in the document.
    /// </summary>
    int ReferenceCount { get; }

    /// <summary>
    /// Gets a value array of document references.
    /// </summary>
    IEnumerable<IDocumentReference> References { get; }

    /// <summary>
    /// Document user interface
    /// </summary>
    IDocumentUserInterface UserInterface { get; set; }

    /// <summary>
    /// Gets document's preview associated bitmap.
    /// </summary>
    Bitmap PreviewBitmap { get; }

    /// <summary>
    /// Position of document preview in document file.
    /// </summary>
    int PreviewBitmapPosition { get; }

    /// <summary>
    /// Length of document preview in document file.
    /// </summary>
    int PreviewBitmapLength { get; }

    /// <summary>
    /// Indicates if documents belongs to a synchronization group.
    /// </summary>
    bool IsInSynchronizationGroup { get; }

    /// <summary>
    /// Indicates if document is a synchronization group parent.
    /// </summary>
    bool IsSynchronizationGroupParent { get; }

    /// <summary>
    /// Indicates if document is a synchroization group child.
    /// </summary>
    bool IsSynchronizationGroupChild { get; }

    /// <summary>
    /// Document Undo/Redo manager.
    /// </summary>
    UndoManager UndoManager { get; }

    /// <summary>
    /// Gets a list of documents that will be modified or deleted when undoing and redoing document edition operation. 
    /// </summary>
    IEnumerable<IDocumentReference> UndoReferences { get; }

    /// <summary>
    /// Gets and sets a value indicating document loading/saving interface shows progression.
    /// </summary>
    bool ShowsProgression { get; set; }

    /// <summary>
    /// Indicates if document is exportable.
    /// </summary>
    bool IsExportable { get; }

    /// <summary>
    /// Gets or sets value indicating whether the document is deletable only with its parent documents.
    /// </summary>
    bool IsDeletableOnlyWithParent { get; set; }

    /// <summary>
    /// Type of a document for the viewer.
    /// </summary>
    ViewerDocumentType ViewerDocumentType { get; }

    /// <summary>
    /// Provider of the license.
    /// </summary>
    string LicenseProvider { get; set; }

    /// <summary>
    /// User module identifier.
    /// </summary>
    int UserLicenseModuleIdentifier { get; set; }

    /// <summary>
    /// Contributor module identifier.
    /// </summary>
    int ContributorLicenseModuleIdentifier { get; set; }

    /// <summary>
    /// Public key of the license provider.
    /// </summary>
    string LicensePublicKey { get; set; }

    /// <summary>
    /// Version of the project that is licensed.
    /// </summary>
    string LicenseProjectVersion { get; set; }

    /// <summary>
    /// Signature that will make possible to check coherency between the licensed database and this document.
    /// </summary>
    string LicenseDatabaseSignature { get; set; }

    /// <summary>
    /// Indicates if at least one reference is a dependence and has a PDM document.
    /// </summary>
    bool HasPdmDependentItems { get; }

    /// <summary>
    /// Sets document cultures.
    /// </summary>
    void SetCultures(CultureInfoList inCultures, CultureInfo inDefaultCulture);

    /// <summary>
    /// Creates a LocalizableString with a specified default string. 
    /// The default string will be the initial string of the resulting LocalizableString and should be identical in all cultures
    /// </summary>
    LocalizableString MakeLocalizableString(string inDefaultString);

    /// <summary>
    /// Gets a string localized dynamically.
    /// </summary>
    string GetDynamicallyLocalizedString(Gun inStringId, string inDefaultString, CultureInfo inCulture);

    /// <summary>
    /// Gets the strings to localize dynamically.
    /// </summary>
    void GetStringsToLocalizeDynamically(LocalizableStringHandleList outLocalizableStringHandles);

    /// <summary>
    /// Notifies the document has just been put in a store.
    /// </summary>
    /// <param name="inUndoManager"></param>
    void NotifyAddedToStore(UndoManager inUndoManager);

    /// <summary>
    /// Notifies the document is just going to be removed from a store.
    /// </summary>
    /// <param name="inUndoManager"></param>
    void NotifyRemovedFromStore(UndoManager inUndoManager);

    /// <summary>
    /// Notifies the document is currently in edition.
    /// </summary>
    void NotifyEditingStarted(IDocument inPreviousDocument);

    /// <summary>
    /// Notifies the document is no more in edition.
    /// </summary>
    void NotifyEditingEnded(IDocument inNextDocument);

    /// <summary>
    /// Notifies the document is about to be modified and raises modifying event (unless document is already dirty).
    /// </summary>
    /// <param name="inIsSignificant">Indicates if modification is significant.</param>
    void NotifyModifying(bool inIsSignificant);

    /// <summary>
    /// Ensures document is dirty with a dirtiness raw set.
    /// </summary>
    IDocument EnsureIsDirty();

    /// <summary>
    /// Sets document is dirty.
    /// </summary>
    /// <param name="inIsDirty">Indicates if document is dirty.</param>
    void SetIsDirty(bool inIsDirty);

    /// <summary>
    /// Sets raw the flag indicating if document is dirty.
    /// </summary>
    void SetIsDirtyRaw(bool inIsDirty);

    /// <summary>
    /// Notifies IsDirtyChanged event to observers.
    /// </summary>
    void NotifyIsDirtyChanged();

    /// <summary>
    /// Gets document full name.
    /// </summary>
    /// <param name="inMajor">Major revision.</param>
    /// <param name="inMinor">Minor revision.</param>
    /// <param name="inExtension">Extension.</param>
    string GetFullLocalizedName(bool inMajor, bool inMinor, bool inExtension);

    /// <summary>
    /// Completes document reading from Io.
    /// </summary>
    void CompleteReading();

    /// <summary>
    /// Completes document reading from Io.
    /// </summary>
    /// <param name="inShowsProgress">Indicates if interface should show proegress.</param>
    void CompleteReading(bool inShowsProgress);

    /// <summary>
    /// complete display for entities that are visible in viewers.
    /// </summary>
    void CompleteReadingVisibleElementsDisplay();

    /// <summary>
    /// Saves document in a file with full name
    /// </summary>
    /// <param name="inFullName">Full name.</param>
    void SaveAs(string inFullName);

    /// <summary>
    /// Update document on saving.
    /// </summary>
    void UpdateOnSaving();

    /// <summary>
    /// Notifies document is about to be saved.
    /// </summary>
    void NotifySavePreparing();

    /// <summary>
    /// Notifies document is saving.
    /// </summary>
    void NotifySaving();

    /// <summary>
    /// Notifies document saving has failed.
    /// </summary>
    void NotifySavingFailed();

    /// <summary>
    /// Notifies document is saved.
    /// </summary>
    void NotifySaved();

    /// <summary>
    /// Notifies document is closed without being saved.
    /// </summary>
    void NotifyClosingWithoutSaving();

    /// <summary>
    /// Cleans references. 
    /// After this call, IsResolved will return true on each reference.
    /// </summary>
    void CleanReferences();

    /// <summary>
    /// Redirects references to target document to another document.
    /// </summary>
    /// <param name="inSource">Document containing reference to replace or delete.</param>
    /// <param name="inDestination">Document to substitute to source.</param>
    /// <param name="inIsReplacingTarget">Indicates wether the redirection is for replacing or deleting the target.</param>
    DocumentBaseReference RedirectReferences(IDocument inSource, IDocument inDestination, bool inIsReplacingTarget);

    /// <summary>
    /// Redirect references.
    /// </summary>
    /// <param name="inOldTargetPdmDocumentIds">Old target pdm document identifiers.</param>
    /// <param name="inNewTargetPdmDocumentIds">New target pdm document identifiers.</param>
    /// <param name="inNeededRedirections">Ask for redirections.</param>
    void RedirectReferences(StringList inOldTargetPdmDocumentIds, StringList inNewTargetPdmDocumentIds, BoolList inNeededRedirections);

    /// <summary>
    /// Makes all document references unresolved.
    /// This method sets all references target to null.
    /// </summary>
    void UnresolveReferences();

    /// <summary>
    /// Single-reference form of UnresolveReferences, which sets reference targets to null. This one
    /// takes a single reference instead of all of them.
    /// </summary>
    void UnresolveReference(IDocumentReference inDocumentReference);

    /// <summary>
    /// Order document to update its graphical representation or data.
    /// </summary>
    /// <param name="inRecurses">
    /// Indicates if update should recurse on dependent references.
    /// </param>
    /// <param name="inCompletes">
    /// Indicates if update should be complete i.e. all the element are updated
    /// This may be a long operation and force other documents complete update.
    /// </param>
    void Update(bool inRecurses, bool inCompletes);

    /// <summary>
    /// Updates private instance of generic part or assembly.
    /// </summary>
    /// <param name="inPrivateIntanceRevisionIds">Private instance revision identifiers.</param> 
    void UpdatePrivateInstances(MinorRevisionIdList inPrivateIntanceRevisionIds);

    /// <summary>
    /// Necessary to refresh graphics.
    /// </summary>
    void Refresh();

    /// <summary>
    /// Get Links.
    /// </summary>
    /// <param name="outLinks">Links.</param>
    void GetLinks(DocumentLinkList outLinks);

    /// <summary>
    /// Get classifications.
    /// </summary>
    /// <param name="outClassifyings">Classifyings.</param>
    void GetClassifyings(DocumentClassifyingList outClassifyings);

    /// <summary>
    /// Set classifying.
    /// </summary>
    /// <param name="inClassifyings">Classifyings to set.</param>
    /// <param name="inReplaceExistingClassification">If true replace classifying infos and add if required otherwise add only if required</param>
    void SetClassifyings(DocumentClassifyingList inClassifyings, bool inReplaceExistingClassification);

    /// <summary>
    /// Gets user defined properties.
    /// </summary>
    /// <param name="outProperties">Properties.</param>
    void GetProperties(UniversalPropertyList outProperties);

    /// <summary>
    /// Gets user defined properties.
    /// </summary>
    /// <param name="inCulture"></param>
    /// <param name="outProperties">Properties.</param>
    void GetLocalizedProperties(CultureInfo inCulture, UniversalPropertyList outProperties);

    /// <summary>
    /// Sets user defined properties.
    /// </summary>
    /// <param name="inProperties">Properties.</param>
    void SetProperties(UniversalPropertyList inProperties);

    /// <summary>
    /// Deletes the user defined properties.
    /// </summary>
    /// <param name="inProperty">Property.</param>
    void DeleteProperty(UniversalProperty inProperty);

    /// <summary>
    /// Checks if a property can be modified by external.
    /// </summary>
    /// <param name="inPropertyIdentifier">Property identifier.</param>
    bool IsPropertyModifiable(Gun inPropertyIdentifier);

    /// <summary>
    /// Checks if a property can be cleared by external.
    /// </summary>
    bool IsPropertyClearable(Gun inPropertyIdentifier);

    /// <summary>
    /// Gets documents belonging to the same synchronization group.
    /// If there's a synchronization parent it is included in the result.
    /// </summary>
    /// <param name="outDocuments">Documents in the synchronization group.</param>
    void GetSynchronizationGroupDocuments(DocumentList outDocuments);

    /// <summary>
    /// Detach documents belonging to the same synchronization group.
    /// </summary>
    /// <param name="inDocument">Document to detach from synchronization group parent.</param>
    void DetachSynchronizationGroupChild(IDocument inDocument);

    /// <summary>
    /// Called for document about to be annihilated, gets the other documents that should be annihilated as well.
    /// </summary>
    /// <param name="inDocsToAnnihilate"></param>
    /// <param name="outOtherDocsToAnnihilate"></param>
    void GetOtherDocumentsToAnnihilate(DocumentList inDocsToAnnihilate, DocumentList outOtherDocsToAnnihilate);

    /// <summary>
    /// Close document reader.
    /// </summary>
    void CloseReader();

    /// <summary>
    /// Set PDM document identifier raw.
    /// </summary>
    /// <param name="inPdmDocumentId">PDM document identifier.</param>
    void SetPdmDocumentIdRaw(string inPdmDocumentId);

    /// <summary>
    /// Increments the number of purge forbiddings.
    /// </summary>
    void IncrementPurgeForbiddingCount();

    /// <summary>
    /// Decrements the number of purge forbiddings.
    /// </summary>
    void DecrementPurgeForbiddingCount();

    /// <summary>
    /// Gets the number of purge forbiddings.
    /// </summary>
    int GetPurgeForbiddingCount();

    /// <summary>
    /// Adjust document to a project.
    /// This is called on the copy document of an imported library.
    /// </summary>
    /// <param name="inProject">Library import project.</param>
    void AdjustToProject(IProject inProject);

    /// <summary>
    /// Computes document sub-ids needed for document true modification identifier management.
    /// </summary>
    /// <param name="inPreviousMinorRevisionDocument">Previous document. Can be null for the first one.</param>
    /// <returns>If true, document is modified.</returns>
    bool ComputeTrueModificationId(IDocument inPreviousMinorRevisionDocument);

    /// <summary>
    /// Gets extra add-ins required by the document.
    /// </summary>
    /// <param name="outGuids">Extra add-in guids.</param>
    void GetRequiredExtraAddIns(GuidList outGuids);

    /// <summary>
    /// Called on copied document.
    /// </summary>
    /// <param name="inCopiedDocumentByOriginalMinorRevisionId">Document copy by original document.</param>
    /// <param name="inCopiedFolderByOriginalMinorRevisionId">Copied folder by original folder.</param>
    /// <param name="inIsCreatingFromTemplate">Indicates if document is created from template.</param>
    void OnCopied(Dictionary<MinorRevisionId, IDocument> inCopiedDocumentByOriginalMinorRevisionId,
                  Dictionary<MinorRevisionId, MinorRevisionId> inCopiedFolderByOriginalMinorRevisionId,
                  bool inIsCreatingFromTemplate);

    /// <summary>
    /// Copies the protection from a document.
    /// </summary>
    /// <param name="inDocument">Document to copy protection from.</param>
    void CopyProtection(IDocument inDocument);
  }
}
