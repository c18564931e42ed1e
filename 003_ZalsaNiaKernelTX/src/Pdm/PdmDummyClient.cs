/*
 * PdmDummyClient is an abstract base that satisfies the whole IPdmClient contract while a real PDM
 * back end is absent. It leaves four members abstract for subclasses: the document-window closing
 * and closed callbacks, the purge check and the application-closing hook. Most other members throw
 * right away. A fixed set returns neutral values such as false, true, null, Empty ids or new empty
 * lists, or does nothing, so callers that only ask for state or lists keep working. Besides that,
 * EnsureIsDirty and IsDocumentAlive act on the IDocument they receive, and the Notify helpers
 * raise the declared events to any subscribers.
 */
using System.ComponentModel;
using System.Globalization;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Classifications;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Families;
using ZalsaNia.Kernel.TX.Functions;
using ZalsaNia.Kernel.TX.Pdm.ErpCustomers;
using ZalsaNia.Kernel.TX.Pdm.Finder;
using ZalsaNia.Kernel.TX.Pdm.Security;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.TX.Templates;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.XK.BitmapStreams;
using Bitmap = System.Drawing.Bitmap;
using CultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <exclude/>
  [Automatable(false)]
  public abstract class PdmDummyClient : IPdmClient
  {
    #region IPdmClient Members

    /// <inheritdoc/>
    /// <remarks>
    /// <para>
    /// This function is called when document windows are about to be closed.
    /// There may be several document windows closing, or there may be just one.
    /// If <paramref name="inDocuments"/> contains more than one document,
    /// it means that the document windows are all part of the same project,
    /// and have been opened and closed together, because of a project opening and
    /// a user decision to close all of them except one.
    /// When the first document window closes, <paramref name="ioDocsToSave"/> contains
    /// the documents for which the user has been asked confirmation (if this confirmation is not disabled),
    /// and those for which the user said that he wanted them to be saved.
    /// For the next documents in the window closing chronology, <paramref name="ioDocsToSave"/>
    /// contains just the document corresponding the document window that is about to be closed.
    /// </para>
    /// </remarks>
    public
    abstract
    void
    OnDocumentWindowsClosing(
      DocumentList inDocuments,
      DocumentClosingEventArgs e,
      DocumentList ioDocsToSave
    );

    /// <inheritdoc/>
    public
    abstract
    void
    OnDocumentWindowsClosed(
      DocumentList inDocuments
    );

    /// <inheritdoc/>
    public
    abstract
    bool
    IsDocumentPurgeableFromStore(
      IDocument inDocument
    );

    /// <inheritdoc/>
    public
    abstract
    void
    OnApplicationClosing(
      CancelEventArgs ioCancelEventArgs
    );

    #endregion

    #region IPdmClientEvents Members

    /// <inheritdoc/>
    public
    event
    System.EventHandler
    UserInterfaceInitialized
    ;

    /// <inheritdoc/>
    public
    event
    PdmObjectActionEventHandler
    ObjectActionDone
    ;

    /// <inheritdoc/>
    /// <summary>
    /// EventHandler to catch project open event
    /// </summary>
    public
    event
    PdmAbstractObjectEventHandler
    ProjectOpen
    ;

    /// <inheritdoc/>
    /// <summary>
    /// EventHandler to catch project close event
    /// </summary>
    public
    event
    PdmAbstractObjectEventHandler
    ProjectClosed
    ;


    #endregion

    /// <exclude/>
    public
    PdmDummyClient(
    )
    {
      // The event is checked before it is raised because invoking a field-like event with no
      // subscribers dereferences null.
      if (this.ObjectActionDone != null)
      {
        // Raises ObjectActionDone with a null sender, a null object argument and
        // default(PdmAction), the enum's zero value, and only does so if a handler is already
        // attached at this point.
        this.ObjectActionDone(null, new PdmObjectActionEventArgs(null, default(PdmAction)));
      }
    }

    #region IClient Members

    /// <inheritdoc/>
    public
    virtual
    bool
    IsStarted
    {
      // Virtual, so a subclass that does run a session can override it. This base always reports
      // that no client is started.
      get
      {
        // A constant false lets callers branch on IsStarted without a try/catch, unlike most
        // members below.
        return false;
      }
    }

    /// <inheritdoc/>
    public
    virtual
    UndoManager
    UndoManager
    {
      // Virtual and returning null. Code that reads it must null-check before starting undo
      // sequences, as EnsureIsDirty does for a document's own UndoManager.
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public
    virtual
    string
    Signature
    {
      // Although virtual, this getter throws NotImplementedException, so any caller reaching the
      // base version gets an exception rather than a value.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    #endregion

    #region IPdmClient Members

    #region Members that can work when no PDM client is loaded

    /// <inheritdoc/>
    public
    string
    Name
    {
      // Non-virtual and throwing, so a subclass cannot override it. Only reimplementing IPdmClient
      // would give the name a value.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    LocalizedName
    {
      // Throws NotImplementedException on every read, like Name above.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    IsLocal
    {
      // Throws NotImplementedException, so callers cannot use this base to tell a local client
      // from a server one.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    IsReadOnly
    {
      // Throws NotImplementedException. Read-only state can only come from a subclass that
      // reimplements the interface.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    virtual
    bool
    IsPdmVisible
    {
      // Virtual and always false in this base, so UI code that asks whether PDM is visible can
      // hide PDM features without catching exceptions.
      get
      {
        // Returns a constant, with no dependence on session or user state.
        return false;
      }
    }

    /// <inheritdoc/>
    public
    string
    UserOldLogin
    {
      // Throws NotImplementedException on every read.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    UserAccountId
    {
      // Throws NotImplementedException, because this base class holds no user session.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    Password
    {
      // Throws NotImplementedException. No value is stored or returned by this class.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    UserName
    {
      // Throws NotImplementedException on every read.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    UserInitials
    {
      // Throws NotImplementedException on every read.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    SessionId
    SessionId
    {
      // The property and its type share the name SessionId. C# resolves SessionId.Empty to the
      // type's static member, so this is not a recursive property read.
      get
      {
        // Always the Empty session id, which lets callers compare against SessionId.Empty to see
        // that no session has been started.
        return SessionId.Empty;
      }
    }

    /// <inheritdoc/>
    public
    virtual
    string
    DatabaseManagementSystemName
    {
      // Virtual but throwing. A subclass that talks to a database has to override it to report the
      // system name.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    virtual
    string
    DatabaseManagementSystemEdition
    {
      // Virtual and throwing NotImplementedException, like the other database-description getters.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    virtual
    string
    DatabaseManagementSystemProductVersion
    {
      // Virtual and throwing NotImplementedException until a subclass overrides it.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    CultureInfo
    CurrentCulture
    {
      // Throws NotImplementedException. The CultureInfo type here is
      // System.Globalization.CultureInfo through the alias at the top.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    ShowsOpenDocumentCommand
    {
      // Throws NotImplementedException, so menus that query these Shows* flags on this base get an
      // exception, not false.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    ShowsConsultDocumentCommand
    {
      // Throws NotImplementedException on every read.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    ShowsAnalyzeDocumentCommand
    {
      // Throws NotImplementedException on every read.
      get
      {
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    StartSession
    (
      AuthenticationMode inAuthenticationMode,
      string inAccountId,
      string inUserPassword,
      bool inReadOnly,
      out bool unused
    )
    {
      // Throws before the out parameter is assigned. C# allows this because a method that leaves
      // by an exception need not set its out parameters.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    void
    EndSession(
    )
    {
    }

    /// <inheritdoc/>
    public
    void
    InitializeUserInterface
    (
    )
    {
      // Throws NotImplementedException. NotifyUserInterfaceInitialized is separate and does not
      // call this method.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithDocument
    (
      IDocument inDocument,
      bool inSetAutomaticName,
      MinorRevisionId inNeighborMinorRevisionId
    )
    {
      // All overloads that create an item from a document throw NotImplementedException, whatever
      // the neighbor revision or parent.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithDocument
    (
      IDocument inDocument,
      bool inSetAutomaticName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException for any parent node, including null.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateTemporaryItemWithDocument
    (
      IDocument inDocument,
      bool inSetAutomaticName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException. No temporary item is created.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IInstanceDocumentItem
    CreateInstanceItemWithDocument
    (
      IDocument inDocument,
      bool inSetAutomaticName,
      string inMajorRevisionText,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException regardless of the major revision text given.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    OpenDefaultTemplateDocument
    (
      System.Type inDocumentType,
      IProject inProject
    )
    {
      // Throws NotImplementedException for every document type and project.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithTemplate
    (
      System.Type inDocumentType,
      bool inSetAutomaticName,
      LocalizableString inItemName,
      INodeObject inParent,
      bool inAskForTemplateIfDefaultNotFound,
      bool inOpenDocument
    )
    {
      // Throws NotImplementedException, so none of the flags (ask for template, open document) are
      // ever looked at.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateFamilyWithTemplate
    (
      LocalizableString inItemName,
      INodeObject inParent,
      IDocument inGenericDocument,
      bool inSetAutomaticName,
      bool inAskForTemplateIfDefaultNotFound,
      bool inOpenDocument
    )
    {
      // Throws NotImplementedException. The generic document argument is not used.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateTemporaryItemWithTemplate
    (
      System.Type inDocumentType,
      bool inSetAutomaticName,
      LocalizableString inItemName,
      INodeObject inParent,
      bool inAskForTemplateIfDefaultNotFound,
      bool inOpenDocument
    )
    {
      // Throws NotImplementedException, as the non-temporary template overload does.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IDocumentItem>
    CreateItemsWithTemplates
    (
      System.Type inDocumentType,
      bool inSetAutomaticName,
      LocalizableString inItemName,
      INodeObject inParent,
      TemplatesExplorerMode inExplorerMode,
      PropertyLogicalCondition inPropertyLogicalCondition,
      bool inOpenDocuments
    )
    {
      // Throws NotImplementedException. The returned list is never created.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithTemplate
    (
      IDocumentItem inTemplate,
      bool inSetAutomaticName,
      LocalizableString inItemName,
      INodeObject inParent,
      bool inOpenDocument
    )
    {
      // This overload takes an explicit template item and also throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateTemporaryItemWithTemplate
    (
      IDocumentItem inTemplate,
      bool inSetAutomaticName,
      LocalizableString inItemName,
      INodeObject inParent,
      bool inOpenDocument
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IDocumentItem>
    CreateItemsWithTemplates
    (
      List<IDocumentItem> inTemplates,
      LocalizableString inItemName,
      INodeObject inParent,
      IDocument inGenericDocument,
      bool inSetAutomaticName,
      bool inAddSuffixName,
      bool inOpenDocuments
    )
    {
      // Throws NotImplementedException for any template list, empty or not.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    GetDefaultDocumentTemplate
    (
      System.Type inDocumentType,
      IProject inProject,
      TemplateAssociation? inTemplateAssociation
    )
    {
      // Throws NotImplementedException. The nullable template association is never read.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    GetDocumentTemplate
    (
      System.Type inDocumentType,
      IProject inProject,
      TemplateAssociation? inTemplateAssociation,
      bool inShowBlankTemplate,
      out bool outIsBlankTemplateSelected
    )
    {
      // Throws before outIsBlankTemplateSelected is set, so callers do not get a usable out value.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IDocumentItem>
    GetDocumentTemplates
    (
      System.Type inDocumentType,
      IProject inProject,
      TemplateAssociation? inTemplateAssociation
    )
    {
      // Throws NotImplementedException instead of returning an empty list, unlike
      // GetRecentDocuments.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IShortcut
    CreateShortcutOnObject
    (
      INodeObject inParent,
      IPdmObject inTargetObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithFile
    (
      string inFileFullName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException. The file path is not opened or checked.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    CreateItemWithDocumentAndObjectId
    (
      IDocument inDocument,
      Gun inObjectIdentifier,
      bool inSetAutomaticName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException whatever object identifier is supplied.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    NeedsNewMajorRevisionForCheckout
    (
      MinorRevisionId inMinorRevisionId,
      out string outMotive
    )
    {
      // Throws before outMotive is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    ShowDocumentTemplatesExplorer
    (
      IDocumentFactory inDocumentFactory,
      IProject inProject,
      TemplatesExplorerMode inTemplatesExplorerMode,
      string inOptionalFolderName,
      List<IDocumentItem> inOptionalTemplates,
      List<IDocumentItem> inTemplatesToFilter,
      PropertyLogicalCondition inPropertyLogicalCondition,
      IDocumentItem inSpecifiedTemplateToSelect,
      out bool outDialogCancelled
    )
    {
      // Throws before outDialogCancelled is set. No dialog is shown.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    Copy
    (
      List<IPdmObject> inObjectsToCopy,
      INodeObject inParent,
      out List<IPdmObject> ioCopiedObjects,
      out List<IPdmObject> ioSelectedByUserCopiedObjects
    )
    {
      // Both out lists stay unassigned because the method leaves by an exception.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    Copy
    (
      List<IPdmObject> inObjectsToCopy,
      INodeObject inParent,
      bool inKeepPartNumber,
      out List<IPdmObject> ioCopiedObjects,
      out List<IPdmObject> ioSelectedByUserCopiedObjects
    )
    {
      // The overload with inKeepPartNumber also throws NotImplementedException.
      throw new System.NotImplementedException();
    }


    /// <inheritdoc/>
    public
    void
    Move
    (
      List<IPdmObject> inObjectsToMove,
      INodeObject inParent,
      out List<IPdmObject> ioMovedObjects
    )
    {
      // Throws NotImplementedException. ioMovedObjects is an out parameter and is left unassigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    SearchDocumentItem
    (
      IProject inProject,
      Gun inUniversalIdentifier
    )
    {
      // Throws NotImplementedException for this and the other SearchDocumentItem overloads.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchDocumentsWithUniversalIdentifier
    (
      List<IProject> inProjects,
      Gun inUniversalIdentifier
    )
    {
      // Throws NotImplementedException, not an empty MinorRevisionIdList.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    SearchDocumentItem
    (
      PdmObjectId inObjectId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    SearchDocumentItem
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmObject
    SearchObjectInVault
    (
      PdmObjectId inObjectId
    )
    {
      // Throws NotImplementedException for both the PdmObjectId and string overloads.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmObject
    SearchObjectInVault
    (
      string inObjectId
    )
    {
      // Throws NotImplementedException. The string is not parsed.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    List<IPdmObject>
    SearchObjectsInVault
    (
      PdmObjectIdList inObjectIds
    )
    {
      // Virtual, so a subclass may override the batch search. The base throws
      // NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IDocumentItem
    SearchDocumentItem(
      IDocument inDocument
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IDocumentItem
    SearchDocumentItem(
      PdmObjectId inGenericObjectId,
      DocumentInstanceSignature inSignature
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IDocumentMajorRevision
    SearchDocumentMajorRevision(
      IDocument inDocument
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }
    /// <inheritdoc/>
    public
    virtual
    IDocumentMajorRevision
    SearchDocumentMajorRevision(
      MajorRevisionId inMajorRevisionId
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IDocumentMinorRevision
    SearchDocumentMinorRevision(
      MinorRevisionId inMinorRevisionId
    )
    {
      // Unlike the neighbouring searches, this returns null instead of throwing, so callers must
      // treat null as "not found".
      return null;
    }

    /// <inheritdoc/>
    public
    virtual
    IDocumentMinorRevision
    SearchDocumentMinorRevisionWithoutGet(
      MinorRevisionId inMinorRevisionId
    )
    {
      // Also returns null for any id, matching SearchDocumentMinorRevision above.
      return null;
    }

    /// <inheritdoc/>
    public
    virtual
    MinorRevisionId
    SearchLastCheckedInMinorRevisionId(
      MajorRevisionId inMajorRevisionId
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFunctionDocument
    SearchFunctionDocument
    (
      IProject inProject,
      Gun inUniversalIdentifier
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFunctionDocument
    SearchFunctionDocument
    (
      Gun inPropertyId,
      out int outParameterId
    )
    {
      // Throws before outParameterId is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    LoadFunctionProperties
    (
      Gun inFunctionId,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects
    )
    {
      // Throws NotImplementedException instead of returning a count.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    LoadFunctionPropertyDefinitions
    (
      List<IDocumentMinorRevision> inFunctionMinorRevisions
    )
    {
      // Throws NotImplementedException even for an empty list.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchDocumentsProvidingFunction
    (
      IFunctionDocument inFunctionDocument,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      PropertyList inDocumentTypes,
      int inMaxResultCount,
      bool inSkipsDeletedObjects
    )
    {
      // All three SearchDocumentsProvidingFunction overloads throw NotImplementedException.
      // inMaxResultCount is never read.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchDocumentsProvidingFunction
    (
      Gun inFunctionUniversalIdentifier,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      PropertyList inDocumentTypes,
      int inMaxResultCount,
      bool inSkipsDeletedObjects
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchDocumentsProvidingFunction
    (
      MinorRevisionId inFunctionMinorRevisionId,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      PropertyList inDocumentTypes,
      int inMaxResultCount,
      bool inSkipsDeletedObjects
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchDocuments
    (
      PropertyCondition inCondition,
      System.Type inDocumentType,
      ProjectList inProjects,
      bool inSearchInReferencedProjects
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    OpenDocument
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException. No document is loaded.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    OpenDocument
    (
      MinorRevisionId inMinorRevisionId,
      bool inReadOnly
    )
    {
      // The read-only overload throws NotImplementedException too.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    OpenMajorRevisionLastMinorRevisionDocument
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    ActivateDocument
    (
      MinorRevisionId inMinorRevisionId,
      bool inFocusesOnObject
    )
    {
      // Both ActivateDocument overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    ActivateDocument
    (
      MinorRevisionId inMinorRevisionId,
      ReadMode inReadMode,
      bool inFocusOnObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    void
    SaveDocument
    (
      IDocument inDocument,
      bool inIgnoreAskConfirmationOption
    )
    {
      // Virtual, so a subclass can override saving. The base throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    SaveDocumentAs
    (
      IDocument inDocument,
      INodeObject inParent,
      string inName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    SaveDefaultDocumentAs
    (
      MinorRevisionId inMinorRevisionId,
      string inFileFullPath
    )
    {
      // Throws NotImplementedException. No file is written to inFileFullPath.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    EnsureIsDirty
    (
      IDocument inDocument
    )
    {
      // A null inDocument throws NullReferenceException here. The branch decides whether the dirty
      // change is recorded through the document's undo machinery.
      if (inDocument.UndoManager != null)
      {
        // The optional undo sequence is named "EnsureIsDirty", and the using block disposes it
        // even if SetIsDirty throws.
        using (var seq = new DocumentUndoOptionalSequence(inDocument, "EnsureIsDirty"))
        {
          // The flag is set inside the sequence so the change is grouped with it.
          inDocument.SetIsDirty(true);
          // Terminate(true) is called inside the using, before Dispose runs at the end of the
          // block. If SetIsDirty throws, this line is skipped and only Dispose runs.
          seq.Terminate(true);
        }
      }
      else
      {
        // Without an undo manager there is no sequence to open, so the flag is set directly.
        inDocument.SetIsDirty(true);
      }
      // Returns the same instance it received, so calls can be chained. A document that is already
      // dirty is set dirty again.
      return inDocument;
    }

    /// <inheritdoc/>
    public
    bool
    IsCheckOutPossible
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    GetRedirectedDocument
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionId
    GetMinorRevisionId
    (
      string inDocumentId
    )
    {
      // Any string, including null or empty, maps to MinorRevisionId.Empty. The input is not
      // parsed.
      return MinorRevisionId.Empty;
    }

    /// <inheritdoc/>
    public
    PdmObjectId
    GetPdmObjectId
    (
      string inObjectId
    )
    {
      // Returns PdmObjectId.Empty for every input, the same pattern as GetMinorRevisionId.
      return PdmObjectId.Empty;
    }

    /// <inheritdoc/>
    public
    MajorRevisionId
    GetMajorRevisionId
    (
      string inMajorRevisionId
    )
    {
      // Returns MajorRevisionId.Empty for every input.
      return MajorRevisionId.Empty;
    }

    /// <inheritdoc/>
    public
    virtual
    IDocument
    GetLatestMinorRevisionDocument
    (
      IDocument inDocument
    )
    {
      // Virtual identity mapping: the document passed in is returned unchanged, and a null
      // argument comes back as null.
      return inDocument;
    }

    /// <inheritdoc/>
    public
    virtual
    MinorRevisionId
    GetLatestMinorRevisionId
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Virtual and throwing, unlike GetLatestMinorRevisionDocument, which works with no client.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    NeedsGettingLatestVersion
    (
      INodeObject inPdmCompositeObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    GetLatestVersion
    (
      INodeObject inPdmCompositeObject,
      bool inRecursive
    )
    {
      // Throws NotImplementedException. The recursive flag is never used.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<MinorRevisionId>
    GetRecentDocuments
    (
    )
    {
      // Each call allocates a fresh empty list, so a caller that adds to it does not affect later
      // calls.
      return new List<MinorRevisionId>();
    }

    /// <inheritdoc/>
    public
    void
    AddRecentDocument
    (
      MinorRevisionId inMinorRevision
    )
    {
      // Throws NotImplementedException. GetRecentDocuments still returns empty lists, because
      // nothing is stored.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AddsRecentDocument
    {
      // Both accessors of AddsRecentDocument throw NotImplementedException.
      get
      {
        // The read throws NotImplementedException.
        throw new System.NotImplementedException();
      }
      // Assigning the property also throws NotImplementedException.
      set
      {
        // The value is not stored.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    void
    ClearRecentDocuments
    (
    )
    {
      // Throws NotImplementedException even though there is nothing to clear.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IProject
    GetProject
    (
      IDocument inDocument
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    OpenProjectDocument
    (
      IDocument inDocument
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    GetProjectsRootProject
    (
    )
    {
      // Returns null as the projects root, so tree-building code must handle a missing root.
      return null;
    }

    /// <inheritdoc/>
    public
    IProject
    GetLibrariesRootProject
    (
    )
    {
      // The libraries root throws NotImplementedException instead of returning null like
      // GetProjectsRootProject.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    GetMyProjectTemplatesProject
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    GetCompanyProjectTemplatesProject
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    GetStandardProjectTemplateProjects
    (
    )
    {
      // Throws NotImplementedException, not an empty list.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    IProject
    GetCurrentProject
    (
    )
    {
      // Virtual and throwing, so "current project" has meaning only in an overriding subclass.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    CreateProject
    (
      string inLocalizedName,
      INodeObject inParent,
      bool inShowsDialog
    )
    {
      // Throws NotImplementedException. No dialog is shown, whatever inShowsDialog is.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    CreateProjectWithObjectId
    (
      string inLocalizedName,
      Gun inObjectIdentifier,
      INodeObject inParent,
      bool inShowsDialog
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    CreateProjectWithTemplate
    (
      string inName,
      IProject inProjectTemplate
    )
    {
      // Both CreateProjectWithTemplate overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }
    /// <inheritdoc/>
    public
    IProject
    CreateProjectWithTemplate
    (
      string inName,
      IProject inProjectTemplate,
      PdmObjectId inVaultId,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    FindLibrary
    (
      Gun inLibraryIdentifier
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    GetAllProjects
    (
    )
    {
      // Throws NotImplementedException. Use GetOpenProjects for a call that does not throw.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    GetAllDeletedProjects
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    GetAllLibraries
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    GetAllDeletedLibraries
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    CreateLibrary
    (
      string inLocalizedName,
      INodeObject inParent,
      bool inShowsDialog
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }


    /// <inheritdoc/>
    public
    IProject
    CreateLibraryWithObjectId
    (
      string inLocalizedName,
      Gun inObjectIdentifier,
      INodeObject inParent,
      bool inIsReadOnly,
      bool inShowsDialog
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    INodeObject
    DefineAsTemplateProjects
    (
      List<IProject> inProjects,
      INodeObject inTargetNodeObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IPdmObject>
    ShowProjectExplorer
    (
      IProject inProjectToExplore,
      IFolder inDefaultFolder,
      ProjectExplorerOption inProjectExplorerOptions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    ShowProjectsManager
    (
      ProjectManagerOption inProjectManagerOptions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ShowUserOrUserGroupSelectionDialog
    (
      List<string> ioUserAccountIds,
      PdmObjectIdList ioUserGroupIds
    )
    {
      // Throws NotImplementedException. The passed-in lists are left as they were.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<ProjectWorkingState>
    GetProjectWorkingStates
    (
      List<IProject> inProjects
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    List<IProject>
    GetOpenProjects
    (
    )
    {
      // Virtual, with a new empty list per call, so callers can loop over open projects and find
      // none.
      return new List<IProject>();
    }

    /// <inheritdoc/>
    public
    virtual
    List<MinorRevisionId>
    GetRecentProjects
    (
    )
    {
      // Virtual, returning a fresh empty list of recent project revision ids.
      return new List<MinorRevisionId>();
    }

    /// <inheritdoc/>
    public
    virtual
    void
    AddRecentProject
    (
      IProject inProject
    )
    {
      // Virtual and throwing. The empty recent list above stays consistent because nothing is ever
      // added.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ClearRecentProjects
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    PdmObjectId
    BlankTemplateObjectId
    {
      // Throws NotImplementedException on every read.
      get
      {
        // No blank-template id exists in this base.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    SearchBestDocumentTemplate
    (
      IDocumentFactory inDocumentFactory,
      IProject inProject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetTemplatesProjects
    (
      out PdmObjectId outUserDocumentTemplatesProjectId,
      out PdmObjectId outCompanyDocumentTemplatesProjectId,
      out PdmObjectId outUserProjectTemplatesProjectId,
      out PdmObjectId outCompanyProjectTemplatesProjectId
    )
    {
      // Throws before any of the four out ids is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetStandardTemplatesProjects
    (
      out List<PdmObjectId> outStandardDocumentTemplatesProjectIds,
      out List<PdmObjectId> outStandardProjectTemplatesProjectIds
    )
    {
      // Throws before either out list is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    bool
    IsDocumentAlive
    (
      IDocument inDocument
    )
    {
      // Virtual. A document counts as alive exactly when its IsInStore is true. A null argument
      // throws NullReferenceException.
      return inDocument.IsInStore;
    }

    /// <inheritdoc/>
    public
    virtual
    bool
    IsDocumentUpdatable
    (
      IDocument inDocument
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsCheckedIn
    (
      IDocument inDocument
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    PreserveDocument
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    UnpreserveDocument
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    UpdateCurrentDocument
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    OnDocumentWindowActivating
    (
      IDocument inDocument
    )
    {
      // Always allows activation by returning true, so window switching is never vetoed by this
      // base.
      return true;
    }

    /// <inheritdoc/>
    public
    virtual
    void
    OnDocumentWindowActivated
    (
      IDocument inDocument
    )
    {
    }

    /// <inheritdoc/>
    public
    virtual
    void
    ResolveDocumentReference
    (
      IDocumentReference ioDocumentReference
    )
    {
      // Virtual and throwing. The reference passed in is not changed.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    UpdateDocumentReferences
    (
      MinorRevisionId inMinorRevisionId,
      out RedirectionSummary outRedirectionSummary
    )
    {
      // Throws before outRedirectionSummary is set.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ShowReferences
    (
      IPdmAbstractObject inAbstractObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ShowBackReferences
    (
      IPdmAbstractObject inAbstractObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    PdmPropertyDefinitionList
    GetPropertyDefinitions
    (
      PdmPropertyDefinitionVisibility inPropertyDefinitionVisibilityMode
    )
    {
      // Throws NotImplementedException for every visibility mode.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    PdmPropertyDefinitionList
    GetProjectPropertyDefinitions
    (
      bool inIncludesProtectionPropertyDefinitions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmPropertyDefinition
    SearchPropertyDefinition
    (
      Gun inPropertyId
    )
    {
      // Both SearchPropertyDefinition and FindPropertyDefinition throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmPropertyDefinition
    FindPropertyDefinition
    (
      Gun inPropertyId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Gun
    MakePropertyDefinitionId
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public IPdmPropertyDefinition
    GetExplicitPropertyDefinition
    (
      ExplicitPropertyId inExplicitPropertyId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Gun
    GetFunctionParameterPropertyId
    (
      MinorRevisionId inMinorRevisionId,
      int inParameterId,
      string inParameterName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmPropertyDefinition
    SearchFunctionParameterPropertyDefinition
    (
      MinorRevisionId inMinorRevisionId,
      int inParameterId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IUserPropertyDocument
    SearchUserPropertyDocument
    (
      Gun inUserPropertyIdentifier
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentType
    GetDocumentType
    (
      System.Type inDocumentType
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }


    /// <inheritdoc/>
    public
    Property
    GetDocumentTypeProperty
    (
      System.Type inDocumentType
    )
    {
      // All four GetDocumentTypeProperty overloads throw NotImplementedException, whether keyed by
      // type, IDocumentType or file extension.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Property
    GetDocumentTypeProperty
    (
      IDocumentType inDocumentType
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Property
    GetDocumentTypeProperty
    (
      string inFileExtension
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Property
    GetDocumentTypeProperty
    (
      string inFileExtension
    , bool inIsZalsaNia
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetDocumentTypeFileExtension
    (
      PdmObjectId inDocumentTypePropertyId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    MakeNewPartNumber
    (
      IDocumentItem inDocumentItem
    )
    {
      // Throws NotImplementedException. No part number is generated.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IDocumentMinorRevision>
    GetDocumentMinorRevisionsWithPartNumber
    (
      List<IProject> inPdmProjects,
      string inPartNumber
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    PdmObjectClass
    GetObjectClass
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    SearchRevisionWithProperties
    (
      PropertyCondition inCondition,
      PdmPropertyDefinitionList inWantedProperties,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      PropertyList inDocumentTypes,
      bool inSkipsDeletedObjects,
      List<ClassificationCriterion> inClassificationCriteria,
      RevisionFilter inRevisionFilter,
      CultureInfo inCulture,
      int inMaxResultCount,
      out MinorRevisionIdList outRevisionIds,
      out List<IData> outPropertyData
    )
    {
      // Throws before outRevisionIds and outPropertyData are assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    SearchRevisionWithProperties
    (
      PropertyCondition inCondition,
      PdmPropertyDefinitionList inWantedProperties,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      bool inSkipsDeletedObjects,
      bool inSearchOnlyFoldersAndProjects,
      List<ClassificationCriterion> inClassificationCriteria,
      RevisionFilter inRevisionFilter,
      CultureInfo inCulture,
      int inMaxResultCount,
      out MinorRevisionIdList outRevisionIds,
      out List<IData> outPropertyData
    )
    {
      // The folders-and-projects overload also throws, leaving both out parameters unassigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IData
    GetMinorRevisionProperties
    (
      MinorRevisionId inMinorRevisionId,
      PdmPropertyDefinitionList inWantedProperties
    )
    {
      // Throws plain System.Exception, not NotImplementedException, so a catch written only for
      // NotImplementedException does not catch it.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    FilterRevisionsWithProperties
    (
      MinorRevisionIdList inMinorRevisionIds,
      PropertyCondition inCondition
    )
    {
      // Throws System.Exception. Catch handlers must be broad enough to cover it.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    UniversalPropertyList
    GetPropertiesForBom
    (
      MinorRevisionId inMinorRevisionId,
      PdmPropertyDefinitionList inDynamicPropertyDefinitions
    )
    {
      // Throws System.Exception, like the other property-reading members that use this message.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    Property
    GetDocumentProperty
    (
      MinorRevisionId inMinorRevisionId,
      IPdmPropertyDefinition inPropertyDefinition
    )
    {
      // Throws System.Exception.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    PdmObjectIdList
    SearchProjectsAndFoldersWithName
    (
      string inText
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }


    /// <inheritdoc/>
    public
    List<IPdmObject>
    GetProjectSelectedNodes
    (
      IProject inProject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IPdmObject>
    SearchModifiedObjects
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchReferencedMinorRevisions
    (
      MinorRevisionId inMinorRevisionId,
      DocumentTypeList inDocumentTypes
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchReferencingMinorRevisions
    (
      MinorRevisionId inMinorRevisionId,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      DocumentTypeList inDocumentTypes,
      RevisionFilter inRevisionFilter,
      bool inRecurses
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Property
    GetMinorRevisionProperty
    (
      MinorRevisionId inMinorRevisionId,
      IPdmPropertyDefinition inSearchedProperty
    )
    {
      // Throws System.Exception rather than NotImplementedException.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    void
    SetMinorRevisionProperty
    (
      MinorRevisionId inMinorRevisionId,
      IPdmPropertyDefinition inPropertyDefinition,
      Property inProperty
    )
    {
      // Throws System.Exception. The property value is not stored.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    List<IData>
    GetMinorRevisionsProperties
    (
      MinorRevisionIdList inMinorRevisionIds,
      PdmPropertyDefinitionList inSearchedProperties
    )
    {
      // Throws System.Exception.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchReferencingMinorRevisions
    (
      MajorRevisionId inMajorRevisionId,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      DocumentTypeList inDocumentTypes,
      RevisionFilter inRevisionFilter,
      bool inRecurses
    )
    {
      // This major-revision overload throws NotImplementedException, not System.Exception.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ShowProperties
    (
      IPdmObject inPdmObject,
      bool inShowRecycleBinProperties,
      bool inEnableEditControls
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    CloseAllOpenProjects
    (
      bool inSavesProjectsToReopen
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    void
    SaveAllOpenProjects
    (
    )
    {
      // Virtual and throwing NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    CheckOut
    (
      IPdmObject ioPdmObject,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public bool CheckIn
    (
      IPdmObject ioPdmObject,
      bool inRecurses,
      bool inAsksForConfirmation,
      bool inUseProgressBar
    )
    {
      // Throws NotImplementedException. No progress bar is shown.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public bool Save
    (
      List<IPdmObject> inPdmObjects,
      bool inRecurses,
      bool inAsksForConfirmation,
      bool inUseProgressBar,
      bool inIgnoreAskConfirmationOption
    )
    {
      // Both Save overloads, for one object and for a list, throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public bool Save
    (
      IPdmObject ioPdmObject,
      bool inRecurses,
      bool inAsksForConfirmation,
      bool inUseProgressBar,
      bool inIgnoreAskConfirmationOption
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    CheckIn
    (
      List<IPdmObject> inPdmObjects,
      bool inRecurses,
      bool inAsksForConfirmation,
      bool inUseProgressBar
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Delete
    (
      IPdmObject ioPdmObject,
      bool inAsksForConfirmation
    )
    {
      // Both Delete overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Delete
    (
      List<IPdmObject> ioPdmObjects,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Restore
    (
      IPdmObject ioPdmObject,
      bool inAsksForConfirmation
    )
    {
      // Both Restore overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Restore
    (
      List<IPdmObject> ioPdmObjects,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Purge
    (
      IPdmObject ioPdmObject,
      bool inPurgeDirectly,
      bool inAsksForConfirmation
    )
    {
      // Both Purge overloads throw NotImplementedException. The abstract
      // IsDocumentPurgeableFromStore is separate and must be supplied by subclasses.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    Purge
    (
      List<IPdmObject> ioPdmObjects,
      bool inPurgeDirectly,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool IsPurgeable
    (
      IPdmObject inPdmObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    UndoCheckOut
    (
      List<IPdmObject> inPdmObjects,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    SearchInstance
    (
      MinorRevisionId inFamilyMinorRevisionId,
      DocumentInstanceSignature inSignature
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    FindOrCreateInstance
    (
      MinorRevisionId inFamilyMinorRevisionId,
      DocumentInstanceSignature inSignature,
      out bool outHasNewMinorRevisionBeenCreated
    )
    {
      // Throws before outHasNewMinorRevisionBeenCreated is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    CreatePrivateInstance
    (
      MinorRevisionId inFamilyMinorRevisionId,
      string inCode,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    UpdatePrivateInstance
    (
      IDocument inOwnerDocument,
      MinorRevisionId inFamilyMinorRevisionId,
      IDocument inMainInstanceDocument,
      string inCode,
      IInstanceUpdater inInstanceUpdater,
      bool inIsSubInstance
    )
    {
      // Throws NotImplementedException. The instance updater is never called.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    MakePrivateVirtualInstanceDocumentId
    (
      IFamilyDocument inFamilyDocument,
      int inInstanceId,
      int inSubInstanceIndex
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFamilyDocumentItem
    CreateExplicitFamilyItem
    (
      IFamilyDocument ioFamilyDocument,
      DocumentInstanceSignature inInstanceSignature,
      bool inSetAutomaticName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFamilyDocumentItem
    CreateExplicitFamilyItemWithObjectId
    (
      IFamilyDocument ioFamilyDocument,
      DocumentInstanceSignature inInstanceSignature,
      Gun inObjectIdentifier,
      bool inSetAutomaticName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    DocumentList
    EnsureDocumentsAreDirty
    (
      DocumentList inDocuments
    )
    {
      // Throws NotImplementedException. The single-document EnsureIsDirty does work, but this list
      // form does not.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ResetVirtualInstances
    (
      MinorRevisionId inFamilyMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    FindOrCreateVirtualInstance
    (
      MinorRevisionId inFamilyMinorRevisionId,
      DocumentInstanceSignature inSignature
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    InvalidateVirtualInstance
    (
      MinorRevisionId inFamilyMinorRevisionId,
      DocumentInstanceSignature inSignature
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsInstance
    (
      string inDocumentId
    )
    {
      // Throws NotImplementedException, unlike IsVirtualInstance and IsPrivateVirtualInstance
      // below.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsVirtualInstance
    (
      string inInstanceDocumentId
    )
    {
      // Every id, including null, is reported as not being a virtual instance.
      return false;
    }

    /// <inheritdoc/>
    public
    bool
    IsPrivateVirtualInstance
    (
      string inInstanceDocumentId
    )
    {
      // Returns false for every id, like IsVirtualInstance.
      return false;
    }

    /// <inheritdoc/>
    public
    void
    PurgePrivateVirtualInstance
    (
      IDocument inInstanceDocument
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsSavedOnce
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    SearchInstanceFamilyItem
    (
      MinorRevisionId inInstanceMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocument
    SearchInstanceFamilyDocument
    (
      MinorRevisionId inInstanceMinorRevisionId,
      bool inGetsLastMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionId
    SearchInstanceFamilyMinorRevisionId
    (
      MinorRevisionId inInstanceMinorRevisionId,
      bool inGetsLastMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionId
    GetFamilyMinorRevisionId
    (
      Property inFamilyItemIdProperty,
      MinorRevisionId inInstanceMinorRevisionId
    )
    {
      // Both GetFamilyMinorRevisionId overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionId
    GetFamilyMinorRevisionId
    (
      PdmObjectId inFamilyObjectId,
      MinorRevisionId inInstanceMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetDynamicallyLocalizedString
    (
      MinorRevisionId inMinorRevisionId,
      Gun inStringId,
      string inDefaultString,
      CultureInfo inCulture
    )
    {
      // Throws NotImplementedException, so inDefaultString is not returned as a fallback.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    LoadDynamicallyLocalizedStrings
    (
      MinorRevisionIdList inMinorRevisionIds
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AskUserForLocalPdmDataArea
    (
      bool inIsFirstLocalPdmStart
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    ManageLocalPdmFirstStart
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    UpdateServerConnectionsWithPreviousVersionOnes
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    FilterReferenceableDocuments
    (
      MinorRevisionId inReferencingMinorRevisionId,
      MinorRevisionIdList ioMinorRevisionIdsToFilter,
      bool inKeepsOnlyValidRevisions
    )
    {
      // The three FilterReferenceableDocuments overloads throw and leave their io lists untouched.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    FilterReferenceableDocuments
    (
      MinorRevisionId inReferencingMinorRevisionId,
      DocumentList ioDocumentsToFilter,
      bool inKeepsOnlyValidRevisions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    FilterReferenceableDocuments
    (
      IProject inReferencingProject,
      MinorRevisionIdList ioMinorRevisionIdsToFilter,
      bool inKeepsOnlyValidRevisions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsDocumentReferenceable
    (
      MinorRevisionId inReferencingMinorRevisionId,
      MinorRevisionId inReferencedMinorRevisionId,
      bool inKeepsOnlyValidRevisions,
      bool inAskForAddingProjectReference,
      out string motive
    )
    {
      // Throws before the out motive is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsDocumentReferenceable
    (
      IProject inReferencingProject,
      MinorRevisionId inReferencedMinorRevisionId,
      bool inKeepsOnlyValidRevisions,
      bool inAskForAddingProjectReference,
      out string motive
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<INodeObject>
    GetPathInProject
    (
      IPdmObject inPdmObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    FocusOnObject
    (
      IPdmObject inPdmObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    FocusOnMinorRevision
    (
      IDocumentMinorRevision inMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    BeginEdit
    (
      IDocumentItem inDocumentItem
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmSequence
    MakePdmSequence
    (
      string inSequenceName
    )
    {
      // Both MakePdmSequence overloads throw NotImplementedException, so no PDM sequence can be
      // started through this base.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmSequence
    MakePdmSequence
    (
      string inSequenceName
    , bool inGrabsCurrentUndoSequence
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    virtual
    bool
    IsPdmSequenceRunning
    {
      // Virtual. The base reports that no PDM sequence is running, which agrees with
      // MakePdmSequence never producing one.
      get
      {
        // Returns a constant false.
        return false;
      }
    }

    /// <inheritdoc/>
    public
    virtual
    bool
    IsPdmSequenceServiceLocked
    {
      // Virtual and always false, so the sequence service is never reported as locked.
      get
      {
        // Returns a constant false.
        return false;
      }
    }

    /// <inheritdoc/>
    public
    void
    AttachDocumentToUndoSequence
    (
      IDocument ioDocument
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    FindResourceProjects
    (
      Gun inResourceId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    AddResourceProject
    (
      Gun inResourceId,
      LocalizableString inProjectName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    AddStandardTemplatesResourceProject
    (
      Gun inResourceId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    AskStandardTemplatesResourceProjectName
    (
      out string ioProjectName
    )
    {
      // Throws before the out parameter ioProjectName is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    SearchCompanyDefaultProject
    (
      Gun inResourceId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IProject
    SearchUserDefaultProject
    (
      Gun inResourceId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AreRevisionsOfSameItem
    (
      string inDocumentId1,
      string inDocumentId2
    )
    {
      // All four AreRevisionsOf* overloads throw NotImplementedException, for string ids and for
      // MinorRevisionId alike.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AreRevisionsOfSameItem
    (
      MinorRevisionId inMinorRevisionId1,
      MinorRevisionId inMinorRevisionId2
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AreRevisionsOfSameMajorRevision
    (
      string inDocumentId1,
      string inDocumentId2
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AreRevisionsOfSameMajorRevision
    (
      MinorRevisionId inMinorRevisionId1,
      MinorRevisionId inMinorRevisionId2
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionId
    GetLatestMinorRevision
    (
      MinorRevisionIdList inMinorRevisionIds
    )
    {
      // Throws NotImplementedException, even for an empty list.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    EnumerationValueList
    GetUserEnumerationLocalizedValues
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetUserEnumerationLocalizedValue
    (
      MinorRevisionId inMinorRevisionId,
      int inUnderlyingValue
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    ClassificationClassList
    GetLocalizedClassificationClasses
    (
      MinorRevisionId inClassificationMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetClassificationClassLocalizedDescription
    (
      MinorRevisionId inClassificationMinorRevisionId,
      int inClassId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetClassificationClassesLocalizedDescription
    (
      MinorRevisionId inClassificationMinorRevisionId,
      IntList inClassIds
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    ClassificationLevelList
    GetClassificationLevelLocalizedDescriptions
    (
      MinorRevisionId inClassificationMinorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Gun
    GetClassificationLevelPropertyId
    (
      MinorRevisionId inClassificationMinorRevisionId,
      int inLevelIx
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <summary>
    /// Public method with no doc comment. It throws NotImplementedException, so no customer list is
    /// produced.
    /// </summary>
    public
      List<ErpCustomer>
      GetErpCustomers
      (
      )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <summary>
    /// Public method with no doc comment. It throws for every customer id.
    /// </summary>
    public
      List<ErpCustomerContact>
      GetErpCustomerContacts
      (
        int inCustomerId
      )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    PublishesDesignMajorRevisions
    {
      // Throws NotImplementedException on every read.
      get
      {
        // Throws NotImplementedException.
        throw new System.NotImplementedException();
      }
    }

    /// <summary>
    /// Public method with no doc comment. It throws plain System.Exception, not
    /// NotImplementedException.
    /// </summary>
    public
      void
      DeleteInPlacePart
      (
        MinorRevisionId inMinorRevisionId
      )
    {
      // Catch blocks that expect NotImplementedException do not catch this.
      throw new System.Exception("The method or operation is not implemented.");
    }

    /// <inheritdoc/>
    public
    IDocumentFactory
    SearchDocumentFactory
    (
      PdmObjectId inDocumentTypePropertyId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Bitmap
    GetPreviewBitmap
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Throws NotImplementedException, so callers get no preview Bitmap.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchNotUpToDateLastMajorRevisions
    (
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public void RedirectItemReferencesToLastMajorRevisions(MinorRevisionId inMinorRevisionId)
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public bool NeedsDocumentRedirection(MinorRevisionId inMinorRevisionId)
    {
      // Both NeedsDocumentRedirection overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
      bool NeedsDocumentRedirection(MinorRevisionId inMinorRevisionId, bool inTrueRedirection)
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    NotifyPropertyChanged
    (
      IDocument inDocument,
      UniversalProperty inProperty
    )
    {
      // Throws NotImplementedException. No change notification is sent.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    ImportPackageAsReplication
    (
      string inPackageFileFullName,
      bool inShowsDialog
    )
    {
      // All three ImportPackageAsReplication overloads throw NotImplementedException. The package
      // file is not opened.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    ImportPackageAsReplication
    (
      string inPackageFileFullName,
      bool inShowsDialog,
      bool inUpdatesEvenIfConflict
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    ImportPackageAsReplication
    (
      string inPackageFileFullName,
      INodeObject inTargetNode,
      bool inShowsDialog
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<IProject>
    ImportPackageAsCopy
    (
      string inPackageFileFullName,
      INodeObject inParent,
      bool inShowDialog,
      bool inResetCreationProperties,
      bool inKeepPartNumbering
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ImportFileAsNewMinorRevision
    (
      IDocumentItem inDefaultItemToUpdate,
      string inNewRevisionFileFullName,
      bool? inCheckIn
    )
    {
      // Throws NotImplementedException. The nullable inCheckIn is never read.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IDocumentItem
    ImportFileWithoutConversion
    (
      INodeObject inParent,
      string inFileToImportWithoutConversionFileFullName,
      bool? inCheckIn
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ExportFileWithoutConversion
    (
      IDocumentMinorRevision minorRevision,
      string inFileFullName
    )
    {
      // Throws NotImplementedException. Nothing is written to inFileFullName.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public void ExportPackage
    (
      IPdmObject inMainObjectToExport,
      List<IPdmObject> inObjectsToExport,
      bool inIsSilent,
      bool inExportsForDelivery,
      bool inExportsIncrementalPackage,
      bool inExportsOnlyVisualization,
      bool inAllowAnalysis,
      string inPackageFileFullName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public void ExportSelfExecutingPackage
    (
      IPdmObject inMainObjectToExport,
      List<IPdmObject> inObjectsToExport,
      bool inIsSilent,
      bool inExportsForDelivery,
      bool inExportsIncrementalPackage,
      bool inAllowsMeasurement,
      string inPackageFileFullName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    GetNotDocumentObjectIconIndex
    (
      IPdmAbstractObject inObject
    )
    {
      // All icon-index getters throw NotImplementedException instead of returning an index.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    GetFolderIconIndex
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    GetTemplatesFolderIconIndex
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    GetProjectIconIndex
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    int
    GetLibraryIconIndex
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchLinkedDocuments
    (
      MinorRevisionId inMinorRevisionId,
      DocumentLinkType inLinkType,
      DocumentLinkSearch inLinkSearch,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      bool inScansMajorRevision,
      bool inKeepsOnlyLastInParentItemMinorRevision
    )
    {
      // All four SearchLinkedDocuments overloads throw NotImplementedException, whether they take
      // one id, an id list, one document or a document list.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    MinorRevisionIdList
    SearchLinkedDocuments
    (
      MinorRevisionIdList inMinorRevisionId,
      DocumentLinkType inLinkType,
      DocumentLinkSearch inLinkSearch,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      bool inScansMajorRevision,
      bool inKeepsOnlyLastInParentItemMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    DocumentList
    SearchLinkedDocuments
    (
      IDocument inDocument,
      DocumentLinkType inLinkType,
      DocumentLinkSearch inLinkSearch,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      bool inScansMajorRevision,
      bool inKeepsOnlyLastInParentItemMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    DocumentList
    SearchLinkedDocuments
    (
      DocumentList inDocuments,
      DocumentLinkType inLinkType,
      DocumentLinkSearch inLinkSearch,
      List<IProject> inProjects,
      bool inSearchInReferencedProjects,
      bool inScansMajorRevision,
      bool inKeepsOnlyLastInParentItemMinorRevision
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFolder
    FindOrCreateFolder
    (
      Gun inFolderIdentifier,
      string inName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IFolder
    FindOrCreateFolderWithObjectId
    (
      Gun inObjectIdentifier,
      string inName,
      INodeObject inParent
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public INodeObject FindValidParent(IDocumentItem inDocumentItem)
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsDocumentActivable
    (
      MinorRevisionId inMinorRevisionId
    )
    {
      // Every revision id counts as activable, matching OnDocumentWindowActivating, which always
      // allows activation.
      return true;
    }

    /// <inheritdoc/>
    public
    void
    RestoreLastBackup
    (
      IPdmObject inPdmObject,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public void CreateIncrementalBackup
    (
      long inTimeout
    )
    {
      // Throws NotImplementedException. The timeout is not used.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    RestoreAsLastRevision
    (
      IDocumentMinorRevision inMinorRevision,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsMainAdmin
    {
      // Throws NotImplementedException on every read.
      get
      {
        // No admin state is kept, so the getter throws.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    bool
    IsAdmin
    {
      // Throws NotImplementedException on every read, like IsMainAdmin.
      get
      {
        // Throws NotImplementedException.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    System.Collections.Generic.List<string>
    GetUserAccountIds
    (
      bool inGetsActiveUsers,
      bool inGetsInactiveUsers
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsUserActive
    (
      string inAccountId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ActivateUser
    (
      string inAccountId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    DeactivateUser
    (
      string inAccountId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    CreateUser
    (
      string inFirstName,
      string inLastName,
      string inInitials,
      string inAccountId,
      string inPassword
    )
    {
      // Throws NotImplementedException. No user is created.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetUserName
    (
      string inAccountId,
      out string outFirstName,
      out string outLastName,
      out string outInitials,
      out string outPrincipalName
    )
    {
      // Throws before any of the four out strings is assigned.
      throw new System.NotImplementedException();
    }


    /// <inheritdoc/>
    public
    void
    SetUserName
    (
      string inAccountId,
      string inFirstName,
      string inLastName,
      string inInitials
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetUserEmailAddress
    (
      string inAccountId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    SetUserEmailAddress
    (
      string inAccountId,
      string inEmailAddress
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetUserAccountId
    (
      UserId inUserId
    )
    {
      // Both GetUserAccountId overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetUserAccountId
    (
      short inUserNumber
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    UserId
    GetUserId
    (
      string inAccountId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<UserId>
    GetConnectedUsers
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ChangeUserPassword
    (
      string inAccountId,
      string inOldPassword,
      string inNewPassword
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    SetUserPassword
    (
      string inAccountId,
      string inNewPassword,
      string inSessionToken
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    Gun
    ErpClassificationUniversalId
    {
      // Returns Gun.Empty instead of throwing, so callers can read it safely when no ERP
      // classification exists.
      get
      {
        // Returns a constant.
        return Gun.Empty;
      }
    }

    #endregion

    #endregion

    /// <exclude/>
    public void NotifyUserInterfaceInitialized()
    {
      // Public, so code outside this class can raise UserInterfaceInitialized. If no handler is
      // subscribed, the call does nothing.
      if (this.UserInterfaceInitialized != null)
      {
        // EventArgs.Empty is a shared instance, so raising the event allocates no arguments
        // object.
        System.EventArgs eventArgs = System.EventArgs.Empty;
        // Handlers run in order on the calling thread, with this client as the sender.
        this.UserInterfaceInitialized(this, eventArgs);
      }
    }

    /// <exclude/>
    internal void NotifyProjectOpen(IProject inProject)
    {
      // Internal, so only code in the same assembly can raise ProjectOpen.
      if (this.ProjectOpen != null)
      {
        // A new args object wraps the project and is built only when at least one handler is
        // attached. A null project is passed through unchanged.
        PdmAbstractObjectEventArgs e = new PdmAbstractObjectEventArgs(inProject);
        // Handlers run on the calling thread. An exception in a handler propagates to the caller
        // of NotifyProjectOpen.
        this.ProjectOpen(this, e);
      }
    }

    /// <exclude/>
    internal void NotifyProjectClosed(IProject inProject)
    {
      // Mirrors NotifyProjectOpen for ProjectClosed and is also internal.
      if (this.ProjectClosed != null)
      {
        // A new args object is built only when at least one handler is attached.
        PdmAbstractObjectEventArgs e = new PdmAbstractObjectEventArgs(inProject);
        // Raises ProjectClosed with this client as the sender.
        this.ProjectClosed(this, e);
      }
    }

    #region IPdmClient Members

    /// <inheritdoc/>
    public
    PdmObjectId
    GetObjectId
    (
      Property inProperty
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    DoesNameConflictAtSameLevel(
      IPdmObject inPdmObject,
      string inNewName,
      bool inChecksSameType
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    DoesPartNumberConflict
    (
      IPdmObject inPdmObject,
      string inPartNumber
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    DocumentTypeList
    GetDocumentTypes
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<System.Collections.Generic.Dictionary<TranslationState, StringList>>
    ExportDictionaries
    (
      List<IProject> inProjects,
      CultureInfo[] inCultures,
      string[] inFileFullNames
    )
    {
      // Throws NotImplementedException. The culture and file arrays are not compared or read.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ImportDictionaries
    (
      PdmObjectIdList inProjectIds,
      string[] inFileFullNames,
      System.Collections.Generic.Dictionary<string, string> ioErrorMessages
    )
    {
      // Throws NotImplementedException. No entries are added to ioErrorMessages.
      throw new System.NotImplementedException();
    }
    /// <inheritdoc/>
    public
    void
    UpdateLocalization
    (
      System.Collections.Generic.Dictionary<MinorRevisionId, List<System.Collections.Generic.KeyValuePair<PdmObjectId, LocalizableString>>> inLocalizableStrings
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    HasDefaultExportPath
    {
      // Throws NotImplementedException on every read.
      get
      {
        // Throws NotImplementedException.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    string
    GetDefaultExportPath
    (
      IPdmObject inSelectedObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetDefaultRootExportPath
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    string
    GetDefaultExportPathDefinition
    (
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    AddChangesetLock
    (
      PdmObjectId inObjectId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ChangeLifeCycleMainState
    (
      List<IDocumentMajorRevision> inMajorRevisions,
      MajorRevisionLifeCycleMainState inNewLifeCycleMainState
    )
    {
      // Both ChangeLifeCycleMainState overloads throw NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ChangeLifeCycleMainState
    (
      IDocumentMajorRevision inMajorRevision,
      MajorRevisionLifeCycleMainState inNewLifeCycleMainState
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    IPdmObject
    CreateLifeCycleSubState
    (
      MajorRevisionLifeCycleMainState inLifeCycleMainState,
      string inName
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ChangeLifeCycleSubState
    (
      IDocumentMajorRevision inMajorRevision,
      ILifeCycleSubState inNewLifeCycleSubState
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    PdmObjectIdList
    GetLifeCycleSubStateIds
    (
      MajorRevisionLifeCycleMainState inLifeCycleMainState
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetLifeCycleMainStateHistory
    (
      MajorRevisionId inMajorRevisionId,
      out List<System.DateTime> outChangeDates,
      out List<UserId> outUserIds,
      out List<MajorRevisionLifeCycleMainState> outLifeCycleMainStates
    )
    {
      // Throws before any of the three out lists is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetMajorRevisionWorkflowTransitions
    (
      MajorRevisionId inMajorRevisionId,
      out List<PdmObjectId> outTransitionIds,
      out List<string> outTransitionNames
    )
    {
      // Throws before either out list is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    StartWorkflowTransition
    (
      MajorRevisionId inMajorRevisionId,
      PdmObjectId inWorkflowTransitionId,
      bool inAsksForConfirmation
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    CancelWorkflowTransition
    (
      MajorRevisionId inMajorRevisionId
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    AnswerWorkflowTransition
    (
      MajorRevisionId inMajorRevisionId,
      bool inIsYesAnswer,
      string inComment,
      List<string> inEmailAddresses
    )
    {
      // Throws NotImplementedException. No comment or email list is sent.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public void GetWorkflowActionStates
    (
      MajorRevisionId inMajorRevisionId,
      out List<PdmObjectId> outWorkflowTransitionIds,
      out List<WorkflowActionState> outWorkflowTransitionStates
    )
    {
      // Throws before either out list is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public MajorRevisionIdList GetPendingRequests()
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    IsSecurityActivated
    {
      // Both accessors of IsSecurityActivated throw NotImplementedException.
      get
      {
        // Throws NotImplementedException.
        throw new System.NotImplementedException();
      }
      // Assigning the property throws too, so the value is never stored.
      set
      {
        // Throws NotImplementedException.
        throw new System.NotImplementedException();
      }
    }

    /// <inheritdoc/>
    public
    void
    GetPermissions
    (
      IPdmObject inPdmObject,
      out List<UserPermissions> outUserPermissions,
      out List<UserGroupPermissions> outUserGroupPermissions
    )
    {
      // Throws before either out permissions list is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    SetPermissions
    (
      IPdmObject inPdmObject,
      List<UserPermissions> inUserPermissions,
      List<UserGroupPermissions> inUserGroupPermissions
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    ShowSecurities
    (
      IPdmObject inPdmObject
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    System.Collections.Generic.Dictionary<PdmObjectId, bool>
    HavePermissions
    (
      List<PdmObjectId> inObjectIdList,
      Right inRight
    )
    {
      // Throws NotImplementedException. No dictionary is built.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
      bool
      HasPermission
      (
        Right inRight,
        out string outMotive
      )
    {
      // Throws before outMotive is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    bool
    AskModificationPassword
    (
      System.Collections.Generic.IEnumerable<IPdmObject> inSecurityManageables,
      bool inAskBeforeDeletion
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    List<PdmObjectId>
    GetUserGroups
    (
    bool inGetsActiveUserGroups,
    bool inGetsInactiveUserGroups
    )
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public
    void
    GetUserGroupName
    (
      PdmObjectId inUserGroupId,
      out string outName,
      out string outDescription,
      out string outActiveDirectoryName
    )
    {
      // Throws before any out string is assigned.
      throw new System.NotImplementedException();
    }

    /// <inheritdoc/>
    public List<string> GetUserGroupUserAccountIds(PdmObjectId inUserGroupId)
    {
      // Throws NotImplementedException.
      throw new System.NotImplementedException();
    }

    #endregion

    /// <exclude/>
    public void TreatMessages()
    {
    }

    /// <exclude/>
    public void ExecuteSearch(MinorRevisionId inMinorRevisionId)
    {
    }

    /// <summary>
    /// Public overload with no doc comment. Like the MinorRevisionId overload above, its body is
    /// empty and both arguments are ignored.
    /// </summary>
    public void ExecuteSearch(SearchDefinition inSearchDefinition, string inSearchDefinitionId)
    {
    }
  }
}
