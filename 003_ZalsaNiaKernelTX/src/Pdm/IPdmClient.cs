/*
 * Declares what a PDM client must provide to the host: session start and end, creating, searching,
 * opening, saving and checking in document items and revisions, projects, libraries and templates,
 * family instances, property definitions and values, localization, users, permissions, life cycle,
 * workflow, and package import and export. It has no state or code of its own, so every member is
 * supplied by the implementing class. That class also takes on IsStarted, UndoManager and
 * Signature from IClient and the members of IPdmClientEvents. Many operations come as overloads
 * keyed by a MinorRevisionId, MajorRevisionId, PdmObjectId, IDocument, string id or a list of
 * these. Secondary results come back through out parameters, which the implementation must assign
 * on every return path.
 */
using System.ComponentModel;
using System.Globalization;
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
	/// <summary>
	/// The PDM client: the host's add-in talking to the PDM server. The host hands it in through
	/// <see cref="PdmClientStore.CurrentPdmClient"/>; <see cref="PdmDummyClient"/> is its base for a host without a server.
	/// </summary>
	public interface IPdmClient : IClient, IPdmClientEvents
	{
		/// <summary>
		/// The closing notification carries the event arguments and a second DocumentList besides
		/// the closing documents, while the closed notification on the next line carries only the
		/// documents, so anything an implementation needs from the arguments or the extra list has
		/// to be handled in this call.
		/// </summary>
		void OnDocumentWindowsClosing(DocumentList inDocuments, DocumentClosingEventArgs e, DocumentList ioDocsToSave);
		void OnDocumentWindowsClosed(DocumentList inDocuments);
		/// <summary>
		/// Every implementing class has to answer this per document, because the interface gives no
		/// default body.
		/// </summary>
		bool IsDocumentPurgeableFromStore(IDocument inDocument);
		/// <summary>
		/// The argument is the System.ComponentModel CancelEventArgs, whose Cancel flag an
		/// implementation can set; the method returns nothing, so that flag is its only way to send
		/// an answer back to the caller.
		/// </summary>
		void OnApplicationClosing(CancelEventArgs ioCancelEventArgs);
		string Name { get; }
		string LocalizedName { get; }
		bool IsLocal { get; }
		bool IsReadOnly { get; }
		bool IsPdmVisible { get; }
		string UserOldLogin { get; }
		string UserAccountId { get; }
		string Password { get; }
		string UserName { get; }
		string UserInitials { get; }
		SessionId SessionId { get; }
		string DatabaseManagementSystemName { get; }
		string DatabaseManagementSystemEdition { get; }
		string DatabaseManagementSystemProductVersion { get; }
		/// <summary>
		/// The CultureInfo alias at the top of the file pins this type, and every other CultureInfo
		/// parameter here, to System.Globalization.CultureInfo. An alias takes precedence over
		/// names brought in by the using-namespace directives, so the other imported globalization
		/// namespace cannot change it.
		/// </summary>
		CultureInfo CurrentCulture { get; }
		bool ShowsOpenDocumentCommand { get; }
		bool ShowsConsultDocumentCommand { get; }
		bool ShowsAnalyzeDocumentCommand { get; }
		/// <summary>
		/// Returns a bool and also hands back a second bool through an out parameter, so callers
		/// must supply a variable for it even when they ignore the value.
		/// </summary>
		bool StartSession(AuthenticationMode inAuthenticationMode, string inAccountId, string inUserPassword, bool inReadOnly, out bool unused);
		void EndSession();
		void InitializeUserInterface();
		/// <summary>
		/// This overload and the next one share a name and their first two parameters and differ
		/// only in the third, a MinorRevisionId or an INodeObject parent, so the compiler picks
		/// between them by the static type of that argument.
		/// </summary>
		IDocumentItem CreateItemWithDocument(IDocument inDocument, bool inSetAutomaticName, MinorRevisionId inNeighborMinorRevisionId);
		IDocumentItem CreateItemWithDocument(IDocument inDocument, bool inSetAutomaticName, INodeObject inParent);
		IDocumentItem CreateTemporaryItemWithDocument(IDocument inDocument, bool inSetAutomaticName, INodeObject inParent);
		/// <summary>
		/// Unlike the other creation calls, this one returns the narrower IInstanceDocumentItem and
		/// takes the major revision as text.
		/// </summary>
		IInstanceDocumentItem CreateInstanceItemWithDocument(IDocument inDocument, bool inSetAutomaticName, string inMajorRevisionText, INodeObject inParent);
		IDocument OpenDefaultTemplateDocument(System.Type inDocumentType, IProject inProject);
		IDocumentItem CreateItemWithTemplate(System.Type inDocumentType, bool inSetAutomaticName, LocalizableString inItemName, INodeObject inParent, bool inAskForTemplateIfDefaultNotFound, bool inOpenDocument);
		/// <summary>
		/// The parameters come in a different order from the CreateItemWithTemplate overloads: name
		/// and parent first, then the generic document, then three bools in a row. Named arguments
		/// keep such calls from silently swapping flags.
		/// </summary>
		IDocumentItem CreateFamilyWithTemplate(LocalizableString inItemName, INodeObject inParent, IDocument inGenericDocument, bool inSetAutomaticName, bool inAskForTemplateIfDefaultNotFound, bool inOpenDocument);
		IDocumentItem CreateTemporaryItemWithTemplate(System.Type inDocumentType, bool inSetAutomaticName, LocalizableString inItemName, INodeObject inParent, bool inAskForTemplateIfDefaultNotFound, bool inOpenDocument);
		/// <summary>
		/// List&lt;T&gt; in this interface is not System.Collections.Generic.List&lt;T&gt;, because
		/// that namespace is not imported here. Where the BCL list or dictionary is meant, as on
		/// GetUserAccountIds or ExportDictionaries, the file spells out the full name, and
		/// implementers must match each signature exactly.
		/// </summary>
		List<IDocumentItem> CreateItemsWithTemplates(System.Type inDocumentType, bool inSetAutomaticName, LocalizableString inItemName, INodeObject inParent, TemplatesExplorerMode inExplorerMode, PropertyLogicalCondition inPropertyLogicalCondition, bool inOpenDocuments);
		IDocumentItem CreateItemWithTemplate(IDocumentItem inTemplate, bool inSetAutomaticName, LocalizableString inItemName, INodeObject inParent, bool inOpenDocument);
		IDocumentItem CreateTemporaryItemWithTemplate(IDocumentItem inTemplate, bool inSetAutomaticName, LocalizableString inItemName, INodeObject inParent, bool inOpenDocument);
		List<IDocumentItem> CreateItemsWithTemplates(List<IDocumentItem> inTemplates, LocalizableString inItemName, INodeObject inParent, IDocument inGenericDocument, bool inSetAutomaticName, bool inAddSuffixName, bool inOpenDocuments);
		/// <summary>
		/// TemplateAssociation is nullable here and in the next two declarations, so callers may
		/// pass null instead of an association value.
		/// </summary>
		IDocumentItem GetDefaultDocumentTemplate(System.Type inDocumentType, IProject inProject, TemplateAssociation? inTemplateAssociation);
		/// <summary>
		/// The selected template comes back as the return value, and whether the blank template was
		/// chosen comes back through the out flag, which is assigned separately.
		/// </summary>
		IDocumentItem GetDocumentTemplate(System.Type inDocumentType, IProject inProject, TemplateAssociation? inTemplateAssociation, bool inShowBlankTemplate, out bool outIsBlankTemplateSelected);
		List<IDocumentItem> GetDocumentTemplates(System.Type inDocumentType, IProject inProject, TemplateAssociation? inTemplateAssociation);
		IShortcut CreateShortcutOnObject(INodeObject inParent, IPdmObject inTargetObject);
		IDocumentItem CreateItemWithFile(string inFileFullName, INodeObject inParent);
		IDocumentItem CreateItemWithDocumentAndObjectId(IDocument inDocument, Gun inObjectIdentifier, bool inSetAutomaticName, INodeObject inParent);
		/// <summary>
		/// Returns the decision as a bool and passes a motive string back through an out parameter,
		/// the same pattern as HasPermission and IsDocumentReferenceable.
		/// </summary>
		bool NeedsNewMajorRevisionForCheckout(MinorRevisionId inMinorRevisionId, out string outMotive);
		/// <summary>
		/// The out flag lets a caller tell a cancelled dialog apart from whatever item is returned,
		/// so callers should check it before using the result.
		/// </summary>
		IDocumentItem ShowDocumentTemplatesExplorer(IDocumentFactory inDocumentFactory, IProject inProject, TemplatesExplorerMode inTemplatesExplorerMode, string inOptionalFolderName, List<IDocumentItem> inOptionalTemplates, List<IDocumentItem> inTemplatesToFilter, PropertyLogicalCondition inPropertyLogicalCondition, IDocumentItem inSpecifiedTemplateToSelect, out bool outDialogCancelled);
		/// <summary>
		/// Both result lists are out parameters, so the implementation supplies them and nothing
		/// the caller held in those variables is read. The overload below adds a part number flag
		/// and is otherwise the same.
		/// </summary>
		void Copy(List<IPdmObject> inObjectsToCopy, INodeObject inParent, out List<IPdmObject> ioCopiedObjects, out List<IPdmObject> ioSelectedByUserCopiedObjects);
		void Copy(List<IPdmObject> inObjectsToCopy, INodeObject inParent, bool inKeepPartNumber, out List<IPdmObject> ioCopiedObjects, out List<IPdmObject> ioSelectedByUserCopiedObjects);
		/// <summary>
		/// As with Copy, the result list is an out parameter created by the implementation.
		/// </summary>
		void Move(List<IPdmObject> inObjectsToMove, INodeObject inParent, out List<IPdmObject> ioMovedObjects);
		/// <summary>
		/// SearchDocumentItem has five overloads in this interface. They are keyed by a project
		/// with a Gun, a PdmObjectId, a MinorRevisionId, an IDocument, or a generic object id with
		/// an instance signature, and the compiler chooses among them by argument types.
		/// </summary>
		IDocumentItem SearchDocumentItem(IProject inProject, Gun inUniversalIdentifier);
		MinorRevisionIdList SearchDocumentsWithUniversalIdentifier(List<IProject> inProjects, Gun inUniversalIdentifier);
		IDocumentItem SearchDocumentItem(PdmObjectId inObjectId);
		IDocumentItem SearchDocumentItem(MinorRevisionId inMinorRevisionId);
		IPdmObject SearchObjectInVault(PdmObjectId inObjectId);
		/// <summary>
		/// This overload accepts the id as a string; GetPdmObjectId, declared below, takes such a
		/// string and returns a PdmObjectId.
		/// </summary>
		IPdmObject SearchObjectInVault(string inObjectId);
		List<IPdmObject> SearchObjectsInVault(PdmObjectIdList inObjectIds);
		IDocumentItem SearchDocumentItem(IDocument inDocument);
		IDocumentItem SearchDocumentItem(PdmObjectId inGenericObjectId, DocumentInstanceSignature inSignature);
		IDocumentMajorRevision SearchDocumentMajorRevision(IDocument inDocument);
		IDocumentMajorRevision SearchDocumentMajorRevision(MajorRevisionId inMajorRevisionId);
		IDocumentMinorRevision SearchDocumentMinorRevision(MinorRevisionId inMinorRevisionId);
		IDocumentMinorRevision SearchDocumentMinorRevisionWithoutGet(MinorRevisionId inMinorRevisionId);
		MinorRevisionId SearchLastCheckedInMinorRevisionId(MajorRevisionId inMajorRevisionId);
		IFunctionDocument SearchFunctionDocument(IProject inProject, Gun inUniversalIdentifier);
		/// <summary>
		/// The parameter id comes back as an int through the out parameter, the same type as
		/// FunctionParameterDescriptor.Id.
		/// </summary>
		IFunctionDocument SearchFunctionDocument(Gun inPropertyId, out int outParameterId);
		int LoadFunctionProperties(Gun inFunctionId, List<IProject> inProjects, bool inSearchInReferencedProjects);
		void LoadFunctionPropertyDefinitions(List<IDocumentMinorRevision> inFunctionMinorRevisions);
		/// <summary>
		/// The three overloads of this search differ only in how the function is named: an
		/// IFunctionDocument, a Gun, or a MinorRevisionId. The projects, referenced-project flag,
		/// document types, int result cap and deleted-objects flag follow in the same order in all
		/// of them.
		/// </summary>
		MinorRevisionIdList SearchDocumentsProvidingFunction(IFunctionDocument inFunctionDocument, List<IProject> inProjects, bool inSearchInReferencedProjects, PropertyList inDocumentTypes, int inMaxResultCount, bool inSkipsDeletedObjects);
		MinorRevisionIdList SearchDocumentsProvidingFunction(Gun inFunctionUniversalIdentifier, List<IProject> inProjects, bool inSearchInReferencedProjects, PropertyList inDocumentTypes, int inMaxResultCount, bool inSkipsDeletedObjects);
		MinorRevisionIdList SearchDocumentsProvidingFunction(MinorRevisionId inFunctionMinorRevisionId, List<IProject> inProjects, bool inSearchInReferencedProjects, PropertyList inDocumentTypes, int inMaxResultCount, bool inSkipsDeletedObjects);
		/// <summary>
		/// Unlike the function searches, this one takes a ProjectList rather than a List of
		/// IProject and has no result cap.
		/// </summary>
		MinorRevisionIdList SearchDocuments(PropertyCondition inCondition, System.Type inDocumentType, ProjectList inProjects, bool inSearchInReferencedProjects);
		IDocument OpenDocument(MinorRevisionId inMinorRevisionId);
		/// <summary>
		/// The same as the overload above, plus an explicit read-only flag.
		/// </summary>
		IDocument OpenDocument(MinorRevisionId inMinorRevisionId, bool inReadOnly);
		IDocument OpenMajorRevisionLastMinorRevisionDocument(MinorRevisionId inMinorRevisionId);
		IDocument ActivateDocument(MinorRevisionId inMinorRevisionId, bool inFocusesOnObject);
		/// <summary>
		/// Adds a ReadMode between the revision and the focus flag; otherwise the same as the
		/// overload above.
		/// </summary>
		IDocument ActivateDocument(MinorRevisionId inMinorRevisionId, ReadMode inReadMode, bool inFocusOnObject);
		void SaveDocument(IDocument inDocument, bool inIgnoreAskConfirmationOption);
		IDocument SaveDocumentAs(IDocument inDocument, INodeObject inParent, string inName);
		void SaveDefaultDocumentAs(MinorRevisionId inMinorRevisionId, string inFileFullPath);
		IDocument EnsureIsDirty(IDocument inDocument);
		bool IsCheckOutPossible(MinorRevisionId inMinorRevisionId);
		IDocument GetRedirectedDocument(MinorRevisionId inMinorRevisionId);
		/// <summary>
		/// These three conversions take a string and return the typed id for a minor revision, an
		/// object and a major revision.
		/// </summary>
		MinorRevisionId GetMinorRevisionId(string inDocumentId);
		PdmObjectId GetPdmObjectId(string inObjectId);
		MajorRevisionId GetMajorRevisionId(string inMajorRevisionId);
		IDocument GetLatestMinorRevisionDocument(IDocument inDocument);
		MinorRevisionId GetLatestMinorRevisionId(MinorRevisionId inMinorRevisionId);
		bool NeedsGettingLatestVersion(INodeObject inPdmCompositeObject);
		bool GetLatestVersion(INodeObject inPdmCompositeObject, bool inRecursive);
		List<MinorRevisionId> GetRecentDocuments();
		void AddRecentDocument(MinorRevisionId inMinorRevision);
		/// <summary>
		/// This is a settable property, so implementers must provide both a getter and a setter.
		/// </summary>
		bool AddsRecentDocument { get; set; }
		void ClearRecentDocuments();
		IProject GetProject(IDocument inDocument);
		IDocument OpenProjectDocument(IDocument inDocument);
		IProject GetProjectsRootProject();
		IProject GetLibrariesRootProject();
		IProject GetMyProjectTemplatesProject();
		IProject GetCompanyProjectTemplatesProject();
		List<IProject> GetStandardProjectTemplateProjects();
		IProject GetCurrentProject();
		IProject CreateProject(string inLocalizedName, INodeObject inParent, bool inShowsDialog);
		IProject CreateProjectWithObjectId(string inLocalizedName, Gun inObjectIdentifier, INodeObject inParent, bool inShowsDialog);
		IProject CreateProjectWithTemplate(string inName, IProject inProjectTemplate);
		IProject CreateProjectWithTemplate(string inName, IProject inProjectTemplate, PdmObjectId inVaultId, INodeObject inParent);
		IProject FindLibrary(Gun inLibraryIdentifier);
		List<IProject> GetAllProjects();
		List<IProject> GetAllDeletedProjects();
		List<IProject> GetAllLibraries();
		List<IProject> GetAllDeletedLibraries();
		IProject CreateLibrary(string inLocalizedName, INodeObject inParent, bool inShowsDialog);
		IProject CreateLibraryWithObjectId(string inLocalizedName, Gun inObjectIdentifier, INodeObject inParent, bool inIsReadOnly, bool inShowsDialog);
		INodeObject DefineAsTemplateProjects(List<IProject> inProjects, INodeObject inTargetNodeObject);
		List<IPdmObject> ShowProjectExplorer(IProject inProjectToExplore, IFolder inDefaultFolder, ProjectExplorerOption inProjectExplorerOptions);
		List<IProject> ShowProjectsManager(ProjectManagerOption inProjectManagerOptions);
		/// <summary>
		/// Neither parameter is ref or out, so any selection can reach the caller only through
		/// changes to the list objects it passed in.
		/// </summary>
		void ShowUserOrUserGroupSelectionDialog(List<string> ioUserAccountIds, PdmObjectIdList ioUserGroupIds);
		List<ProjectWorkingState> GetProjectWorkingStates(List<IProject> inProjects);
		List<IProject> GetOpenProjects();
		List<MinorRevisionId> GetRecentProjects();
		void AddRecentProject(IProject inProject);
		void ClearRecentProjects();
		PdmObjectId BlankTemplateObjectId { get; }
		IDocumentItem SearchBestDocumentTemplate(IDocumentFactory inDocumentFactory, IProject inProject);
		/// <summary>
		/// All four template project ids are out parameters, assigned by the implementation in one
		/// call.
		/// </summary>
		void GetTemplatesProjects(out PdmObjectId outUserDocumentTemplatesProjectId, out PdmObjectId outCompanyDocumentTemplatesProjectId, out PdmObjectId outUserProjectTemplatesProjectId, out PdmObjectId outCompanyProjectTemplatesProjectId);
		void GetStandardTemplatesProjects(out List<PdmObjectId> outStandardDocumentTemplatesProjectIds, out List<PdmObjectId> outStandardProjectTemplatesProjectIds);
		bool IsDocumentAlive(IDocument inDocument);
		bool IsDocumentUpdatable(IDocument inDocument);
		bool IsCheckedIn(IDocument inDocument);
		void PreserveDocument(MinorRevisionId inMinorRevisionId);
		void UnpreserveDocument(MinorRevisionId inMinorRevisionId);
		void UpdateCurrentDocument();
		bool OnDocumentWindowActivating(IDocument inDocument);
		void OnDocumentWindowActivated(IDocument inDocument);
		void ResolveDocumentReference(IDocumentReference ioDocumentReference);
		/// <summary>
		/// The redirection result comes back only through the out summary, because the method
		/// returns void.
		/// </summary>
		void UpdateDocumentReferences(MinorRevisionId inMinorRevisionId, out RedirectionSummary outRedirectionSummary);
		void ShowReferences(IPdmAbstractObject inAbstractObject);
		void ShowBackReferences(IPdmAbstractObject inAbstractObject);
		PdmPropertyDefinitionList GetPropertyDefinitions(PdmPropertyDefinitionVisibility inPropertyDefinitionVisibilityMode);
		PdmPropertyDefinitionList GetProjectPropertyDefinitions(bool inIncludesProtectionPropertyDefinitions);
		IPdmPropertyDefinition SearchPropertyDefinition(Gun inPropertyId);
		IPdmPropertyDefinition FindPropertyDefinition(Gun inPropertyId);
		Gun MakePropertyDefinitionId(MinorRevisionId inMinorRevisionId);
		IPdmPropertyDefinition GetExplicitPropertyDefinition(ExplicitPropertyId inExplicitPropertyId);
		/// <summary>
		/// The int and string parameters have the same types as FunctionParameterDescriptor.Id and
		/// Name, and the result is a Gun. SearchFunctionDocument above takes a Gun and passes back
		/// a document plus an int parameter id.
		/// </summary>
		Gun GetFunctionParameterPropertyId(MinorRevisionId inMinorRevisionId, int inParameterId, string inParameterName);
		IPdmPropertyDefinition SearchFunctionParameterPropertyDefinition(MinorRevisionId inMinorRevisionId, int inParameterId);
		IUserPropertyDocument SearchUserPropertyDocument(Gun inUserPropertyIdentifier);
		IDocumentType GetDocumentType(System.Type inDocumentType);
		/// <summary>
		/// GetDocumentTypeProperty has four overloads, keyed by a System.Type, an IDocumentType, a
		/// file extension, or a file extension with a bool.
		/// </summary>
		Property GetDocumentTypeProperty(System.Type inDocumentType);
		Property GetDocumentTypeProperty(IDocumentType inDocumentType);
		Property GetDocumentTypeProperty(string inFileExtension);
		Property GetDocumentTypeProperty(string inFileExtension , bool inIsZalsaNia);
		string GetDocumentTypeFileExtension(PdmObjectId inDocumentTypePropertyId);
		string MakeNewPartNumber(IDocumentItem inDocumentItem);
		List<IDocumentMinorRevision> GetDocumentMinorRevisionsWithPartNumber(List<IProject> inPdmProjects, string inPartNumber);
		PdmObjectClass GetObjectClass(MinorRevisionId inMinorRevisionId);
		/// <summary>
		/// The two overloads differ in the fifth and sixth positions. The first takes a
		/// PropertyList of document types and then the deleted-objects flag; the second takes the
		/// deleted-objects flag and then a folders-and-projects flag. Both return a bool and pass
		/// the revision ids and property data back through out parameters.
		/// </summary>
		bool SearchRevisionWithProperties(PropertyCondition inCondition, PdmPropertyDefinitionList inWantedProperties, List<IProject> inProjects, bool inSearchInReferencedProjects, PropertyList inDocumentTypes, bool inSkipsDeletedObjects, List<ClassificationCriterion> inClassificationCriteria, RevisionFilter inRevisionFilter, CultureInfo inCulture, int inMaxResultCount, out MinorRevisionIdList outRevisionIds, out List<IData> outPropertyData);
		bool SearchRevisionWithProperties(PropertyCondition inCondition, PdmPropertyDefinitionList inWantedProperties, List<IProject> inProjects, bool inSearchInReferencedProjects, bool inSkipsDeletedObjects, bool inSearchOnlyFoldersAndProjects, List<ClassificationCriterion> inClassificationCriteria, RevisionFilter inRevisionFilter, CultureInfo inCulture, int inMaxResultCount, out MinorRevisionIdList outRevisionIds, out List<IData> outPropertyData);
		IData GetMinorRevisionProperties(MinorRevisionId inMinorRevisionId, PdmPropertyDefinitionList inWantedProperties);
		MinorRevisionIdList FilterRevisionsWithProperties(MinorRevisionIdList inMinorRevisionIds, PropertyCondition inCondition);
		UniversalPropertyList GetPropertiesForBom(MinorRevisionId inMinorRevisionId, PdmPropertyDefinitionList inDynamicPropertyDefinitions);
		Property GetDocumentProperty(MinorRevisionId inMinorRevisionId, IPdmPropertyDefinition inPropertyDefinition);
		PdmObjectIdList SearchProjectsAndFoldersWithName(string inText);
		List<IPdmObject> GetProjectSelectedNodes(IProject inProject);
		List<IPdmObject> SearchModifiedObjects();
		MinorRevisionIdList SearchReferencedMinorRevisions(MinorRevisionId inMinorRevisionId, DocumentTypeList inDocumentTypes);
		MinorRevisionIdList SearchReferencingMinorRevisions(MinorRevisionId inMinorRevisionId, List<IProject> inProjects, bool inSearchInReferencedProjects, DocumentTypeList inDocumentTypes, RevisionFilter inRevisionFilter, bool inRecurses);
		Property GetMinorRevisionProperty(MinorRevisionId inMinorRevisionId, IPdmPropertyDefinition inSearchedProperty);
		/// <summary>
		/// This is the write counterpart of GetMinorRevisionProperty above and takes the same
		/// revision and definition plus the Property to store.
		/// </summary>
		void SetMinorRevisionProperty(MinorRevisionId inMinorRevisionId, IPdmPropertyDefinition inPropertyDefinition, Property inProperty);
		List<IData> GetMinorRevisionsProperties(MinorRevisionIdList inMinorRevisionIds, PdmPropertyDefinitionList inSearchedProperties);
		MinorRevisionIdList SearchReferencingMinorRevisions(MajorRevisionId inMajorRevisionId, List<IProject> inProjects, bool inSearchInReferencedProjects, DocumentTypeList inDocumentTypes, RevisionFilter inRevisionFilter, bool inRecurses);
		void ShowProperties(IPdmObject inPdmObject, bool inShowRecycleBinProperties, bool inEnableEditControls);
		bool CloseAllOpenProjects(bool inSavesProjectsToReopen);
		void SaveAllOpenProjects();
		/// <summary>
		/// CheckOut returns void, whereas CheckIn, Save, Delete, Restore and Purge return a bool.
		/// Each of those five has a single-object overload and a list overload.
		/// </summary>
		void CheckOut(IPdmObject ioPdmObject, bool inAsksForConfirmation);
		bool CheckIn(IPdmObject ioPdmObject, bool inRecurses, bool inAsksForConfirmation, bool inUseProgressBar);
		bool Save(List<IPdmObject> inPdmObjects, bool inRecurses, bool inAsksForConfirmation, bool inUseProgressBar, bool inIgnoreAskConfirmationOption);
		bool Save(IPdmObject ioPdmObject, bool inRecurses, bool inAsksForConfirmation, bool inUseProgressBar, bool inIgnoreAskConfirmationOption);
		bool CheckIn(List<IPdmObject> inPdmObjects, bool inRecurses, bool inAsksForConfirmation, bool inUseProgressBar);
		bool Delete(IPdmObject ioPdmObject, bool inAsksForConfirmation);
		bool Delete(List<IPdmObject> ioPdmObjects, bool inAsksForConfirmation);
		bool Restore(IPdmObject ioPdmObject, bool inAsksForConfirmation);
		bool Restore(List<IPdmObject> ioPdmObjects, bool inAsksForConfirmation);
		bool Purge(IPdmObject ioPdmObject, bool inPurgeDirectly, bool inAsksForConfirmation);
		bool Purge(List<IPdmObject> ioPdmObjects, bool inPurgeDirectly, bool inAsksForConfirmation);
		bool IsPurgeable(IPdmObject inPdmObject);
		void UndoCheckOut(List<IPdmObject> inPdmObjects, bool inAsksForConfirmation);
		IDocument SearchInstance(MinorRevisionId inFamilyMinorRevisionId, DocumentInstanceSignature inSignature);
		/// <summary>
		/// Returns the document and reports through the out flag whether a new minor revision was
		/// made for it; SearchInstance above takes the same key and returns only a document.
		/// </summary>
		IDocument FindOrCreateInstance(MinorRevisionId inFamilyMinorRevisionId, DocumentInstanceSignature inSignature, out bool outHasNewMinorRevisionBeenCreated);
		IDocument CreatePrivateInstance(MinorRevisionId inFamilyMinorRevisionId, string inCode, INodeObject inParent);
		IDocument UpdatePrivateInstance(IDocument inOwnerDocument, MinorRevisionId inFamilyMinorRevisionId, IDocument inMainInstanceDocument, string inCode, IInstanceUpdater inInstanceUpdater, bool inIsSubInstance);
		/// <summary>
		/// Builds a string id from a family document and two ints. IsInstance, IsVirtualInstance
		/// and IsPrivateVirtualInstance below take string ids.
		/// </summary>
		string MakePrivateVirtualInstanceDocumentId(IFamilyDocument inFamilyDocument, int inInstanceId, int inSubInstanceIndex);
		IFamilyDocumentItem CreateExplicitFamilyItem(IFamilyDocument ioFamilyDocument, DocumentInstanceSignature inInstanceSignature, bool inSetAutomaticName, INodeObject inParent);
		IFamilyDocumentItem CreateExplicitFamilyItemWithObjectId(IFamilyDocument ioFamilyDocument, DocumentInstanceSignature inInstanceSignature, Gun inObjectIdentifier, bool inSetAutomaticName, INodeObject inParent);
		DocumentList EnsureDocumentsAreDirty(DocumentList inDocuments);
		void ResetVirtualInstances(MinorRevisionId inFamilyMinorRevisionId);
		IDocument FindOrCreateVirtualInstance(MinorRevisionId inFamilyMinorRevisionId, DocumentInstanceSignature inSignature);
		void InvalidateVirtualInstance(MinorRevisionId inFamilyMinorRevisionId, DocumentInstanceSignature inSignature);
		bool IsInstance(string inDocumentId);
		bool IsVirtualInstance(string inInstanceDocumentId);
		bool IsPrivateVirtualInstance(string inInstanceDocumentId);
		void PurgePrivateVirtualInstance(IDocument inInstanceDocument);
		bool IsSavedOnce(MinorRevisionId inMinorRevisionId);
		IDocumentItem SearchInstanceFamilyItem(MinorRevisionId inInstanceMinorRevisionId);
		IDocument SearchInstanceFamilyDocument(MinorRevisionId inInstanceMinorRevisionId, bool inGetsLastMinorRevision);
		MinorRevisionId SearchInstanceFamilyMinorRevisionId(MinorRevisionId inInstanceMinorRevisionId, bool inGetsLastMinorRevision);
		MinorRevisionId GetFamilyMinorRevisionId(Property inFamilyItemIdProperty, MinorRevisionId inInstanceMinorRevisionId);
		MinorRevisionId GetFamilyMinorRevisionId(PdmObjectId inFamilyObjectId, MinorRevisionId inInstanceMinorRevisionId);
		/// <summary>
		/// Besides the revision and string id, the caller passes a culture and a default string;
		/// LoadDynamicallyLocalizedStrings takes a whole MinorRevisionIdList at once.
		/// </summary>
		string GetDynamicallyLocalizedString(MinorRevisionId inMinorRevisionId, Gun inStringId, string inDefaultString, CultureInfo inCulture);
		void LoadDynamicallyLocalizedStrings(MinorRevisionIdList inMinorRevisionIds);
		bool AskUserForLocalPdmDataArea(bool inIsFirstLocalPdmStart);
		bool ManageLocalPdmFirstStart();
		void UpdateServerConnectionsWithPreviousVersionOnes();
		/// <summary>
		/// The lists to filter are neither ref nor out, so filtering can only change the objects
		/// passed in. The three overloads are keyed by a referencing revision or a referencing
		/// project, each with a list to filter.
		/// </summary>
		void FilterReferenceableDocuments(MinorRevisionId inReferencingMinorRevisionId, MinorRevisionIdList ioMinorRevisionIdsToFilter, bool inKeepsOnlyValidRevisions);
		void FilterReferenceableDocuments(MinorRevisionId inReferencingMinorRevisionId, DocumentList ioDocumentsToFilter, bool inKeepsOnlyValidRevisions);
		void FilterReferenceableDocuments(IProject inReferencingProject, MinorRevisionIdList ioMinorRevisionIdsToFilter, bool inKeepsOnlyValidRevisions);
		/// <summary>
		/// Both IsDocumentReferenceable overloads return the answer as a bool and pass the motive
		/// string back through an out parameter.
		/// </summary>
		bool IsDocumentReferenceable(MinorRevisionId inReferencingMinorRevisionId, MinorRevisionId inReferencedMinorRevisionId, bool inKeepsOnlyValidRevisions, bool inAskForAddingProjectReference, out string motive);
		bool IsDocumentReferenceable(IProject inReferencingProject, MinorRevisionId inReferencedMinorRevisionId, bool inKeepsOnlyValidRevisions, bool inAskForAddingProjectReference, out string motive);
		List<INodeObject> GetPathInProject(IPdmObject inPdmObject);
		void FocusOnObject(IPdmObject inPdmObject);
		void FocusOnMinorRevision(IDocumentMinorRevision inMinorRevision);
		void BeginEdit(IDocumentItem inDocumentItem);
		IPdmSequence MakePdmSequence(string inSequenceName);
		/// <summary>
		/// Adds a flag for taking over the current undo sequence, which ties sequences to the
		/// UndoManager that IClient exposes.
		/// </summary>
		IPdmSequence MakePdmSequence(string inSequenceName , bool inGrabsCurrentUndoSequence);
		bool IsPdmSequenceRunning { get; }
		bool IsPdmSequenceServiceLocked { get; }
		void AttachDocumentToUndoSequence(IDocument ioDocument);
		List<IProject> FindResourceProjects(Gun inResourceId);
		IProject AddResourceProject(Gun inResourceId, LocalizableString inProjectName);
		IProject AddStandardTemplatesResourceProject(Gun inResourceId);
		/// <summary>
		/// Declared out, so the implementation assigns the project name and any value in the
		/// caller's variable is not read.
		/// </summary>
		void AskStandardTemplatesResourceProjectName(out string ioProjectName);
		IProject SearchCompanyDefaultProject(Gun inResourceId);
		IProject SearchUserDefaultProject(Gun inResourceId);
		/// <summary>
		/// Each AreRevisionsOf check comes in a string-id overload and a MinorRevisionId overload.
		/// </summary>
		bool AreRevisionsOfSameItem(string inDocumentId1, string inDocumentId2);
		bool AreRevisionsOfSameItem(MinorRevisionId inMinorRevisionId1, MinorRevisionId inMinorRevisionId2);
		bool AreRevisionsOfSameMajorRevision(string inDocumentId1, string inDocumentId2);
		bool AreRevisionsOfSameMajorRevision(MinorRevisionId inMinorRevisionId1, MinorRevisionId inMinorRevisionId2);
		MinorRevisionId GetLatestMinorRevision(MinorRevisionIdList inMinorRevisionIds);
		EnumerationValueList GetUserEnumerationLocalizedValues(MinorRevisionId inMinorRevisionId);
		string GetUserEnumerationLocalizedValue(MinorRevisionId inMinorRevisionId, int inUnderlyingValue);
		ClassificationClassList GetLocalizedClassificationClasses(MinorRevisionId inClassificationMinorRevisionId);
		string GetClassificationClassLocalizedDescription(MinorRevisionId inClassificationMinorRevisionId, int inClassId);
		string GetClassificationClassesLocalizedDescription(MinorRevisionId inClassificationMinorRevisionId, IntList inClassIds);
		ClassificationLevelList GetClassificationLevelLocalizedDescriptions(MinorRevisionId inClassificationMinorRevisionId);
		Gun GetClassificationLevelPropertyId(MinorRevisionId inClassificationMinorRevisionId, int inLevelIx);
		List<ErpCustomer> GetErpCustomers();
		List<ErpCustomerContact> GetErpCustomerContacts(int inCustomerId);
		bool PublishesDesignMajorRevisions { get; }
		void DeleteInPlacePart(MinorRevisionId inMinorRevisionId);
		IDocumentFactory SearchDocumentFactory(PdmObjectId inDocumentTypePropertyId);
		Bitmap GetPreviewBitmap(MinorRevisionId inMinorRevisionId);
		MinorRevisionIdList SearchNotUpToDateLastMajorRevisions(INodeObject inParent);
		void RedirectItemReferencesToLastMajorRevisions(MinorRevisionId inMinorRevisionId);
		bool NeedsDocumentRedirection(MinorRevisionId inMinorRevisionId);
		bool NeedsDocumentRedirection(MinorRevisionId inMinorRevisionId, bool inTrueRedirection);
		void NotifyPropertyChanged(IDocument inDocument, UniversalProperty inProperty);
		List<IProject> ImportPackageAsReplication(string inPackageFileFullName, bool inShowsDialog);
		List<IProject> ImportPackageAsReplication(string inPackageFileFullName, bool inShowsDialog, bool inUpdatesEvenIfConflict);
		List<IProject> ImportPackageAsReplication(string inPackageFileFullName, INodeObject inTargetNode, bool inShowsDialog);
		List<IProject> ImportPackageAsCopy(string inPackageFileFullName, INodeObject inParent, bool inShowDialog, bool inResetCreationProperties, bool inKeepPartNumbering);
		void ImportFileAsNewMinorRevision(IDocumentItem inDefaultItemToUpdate, string inNewRevisionFileFullName, bool? inCheckIn);
		IDocumentItem ImportFileWithoutConversion(INodeObject inParent, string inFileToImportWithoutConversionFileFullName, bool? inCheckIn);
		void ExportFileWithoutConversion(IDocumentMinorRevision minorRevision, string inFileFullName);
		void ExportPackage(IPdmObject inMainObjectToExport, List<IPdmObject> inObjectsToExport, bool inIsSilent, bool inExportsForDelivery, bool inExportsIncrementalPackage, bool inExportsOnlyVisualization, bool inAllowAnalysis, string inPackageFileFullName);
		void ExportSelfExecutingPackage(IPdmObject inMainObjectToExport, List<IPdmObject> inObjectsToExport, bool inIsSilent, bool inExportsForDelivery, bool inExportsIncrementalPackage, bool inAllowsMeasurement, string inPackageFileFullName);
		int GetNotDocumentObjectIconIndex(IPdmAbstractObject inObject);
		int GetFolderIconIndex();
		int GetTemplatesFolderIconIndex();
		int GetProjectIconIndex();
		int GetLibraryIconIndex();
		MinorRevisionIdList SearchLinkedDocuments(MinorRevisionId inMinorRevisionId, DocumentLinkType inLinkType, DocumentLinkSearch inLinkSearch, List<IProject> inProjects, bool inSearchInReferencedProjects, bool inScansMajorRevision, bool inKeepsOnlyLastInParentItemMinorRevision);
		/// <summary>
		/// The default values declared here apply only at call sites that call through IPdmClient.
		/// A call made through the implementing class uses that class's own parameter list and
		/// defaults.
		/// </summary>
		MinorRevisionIdList SearchLinkedDocuments(MinorRevisionIdList inMinorRevisionId, DocumentLinkType inLinkType, DocumentLinkSearch inLinkSearch, List<IProject> inProjects = null, bool inSearchInReferencedProjects = false, bool inScansMajorRevision = false, bool inKeepsOnlyLastInParentItemMinorRevision = false);
		DocumentList SearchLinkedDocuments(IDocument inDocument, DocumentLinkType inLinkType, DocumentLinkSearch inLinkSearch, List<IProject> inProjects, bool inSearchInReferencedProjects, bool inScansMajorRevision, bool inKeepsOnlyLastInParentItemMinorRevision);
		DocumentList SearchLinkedDocuments(DocumentList inDocuments, DocumentLinkType inLinkType, DocumentLinkSearch inLinkSearch, List<IProject> inProjects, bool inSearchInReferencedProjects, bool inScansMajorRevision, bool inKeepsOnlyLastInParentItemMinorRevision);
		IFolder FindOrCreateFolder(Gun inFolderIdentifier, string inName, INodeObject inParent);
		IFolder FindOrCreateFolderWithObjectId(Gun inObjectIdentifier, string inName, INodeObject inParent);
		INodeObject FindValidParent(IDocumentItem inDocumentItem);
		bool IsDocumentActivable(MinorRevisionId inMinorRevisionId);
		void RestoreLastBackup(IPdmObject inPdmObject, bool inAsksForConfirmation);
		void CreateIncrementalBackup(long inTimeout);
		void RestoreAsLastRevision(IDocumentMinorRevision inMinorRevision, bool inAsksForConfirmation);
		bool IsMainAdmin { get; }
		bool IsAdmin { get; }
		/// <summary>
		/// The return type is the BCL System.Collections.Generic.List&lt;string&gt;, which is a
		/// different type from the List&lt;string&gt; returned by GetUserGroupUserAccountIds below.
		/// </summary>
		System.Collections.Generic.List<string> GetUserAccountIds(bool inGetsActiveUsers, bool inGetsInactiveUsers);
		bool IsUserActive(string inAccountId);
		void ActivateUser(string inAccountId);
		void DeactivateUser(string inAccountId);
		void CreateUser(string inFirstName, string inLastName, string inInitials, string inAccountId, string inPassword);
		/// <summary>
		/// The four name parts come back as out strings, assigned by the implementation.
		/// </summary>
		void GetUserName(string inAccountId, out string outFirstName, out string outLastName, out string outInitials, out string outPrincipalName);
		void SetUserName(string inAccountId, string inFirstName, string inLastName, string inInitials);
		string GetUserEmailAddress(string inAccountId);
		void SetUserEmailAddress(string inAccountId, string inEmailAddress);
		string GetUserAccountId(UserId inUserId);
		/// <summary>
		/// The user can be looked up either by a UserId or by a short user number.
		/// </summary>
		string GetUserAccountId(short inUserNumber);
		UserId GetUserId(string inAccountId);
		List<UserId> GetConnectedUsers();
		void ChangeUserPassword(string inAccountId, string inOldPassword, string inNewPassword);
		void SetUserPassword(string inAccountId, string inNewPassword, string inSessionToken);
		Gun ErpClassificationUniversalId { get; }
		void NotifyUserInterfaceInitialized();
		PdmObjectId GetObjectId(Property inProperty);
		bool DoesNameConflictAtSameLevel(IPdmObject inPdmObject, string inNewName, bool inChecksSameType);
		bool DoesPartNumberConflict(IPdmObject inPdmObject, string inPartNumber);
		DocumentTypeList GetDocumentTypes();
		/// <summary>
		/// Takes the cultures and file names as arrays and returns a list of BCL dictionaries keyed
		/// by TranslationState.
		/// </summary>
		List<System.Collections.Generic.Dictionary<TranslationState, StringList>> ExportDictionaries(List<IProject> inProjects, CultureInfo[] inCultures, string[] inFileFullNames);
		/// <summary>
		/// The error dictionary is neither ref nor out, so messages reach the caller only through
		/// the dictionary object it passes in.
		/// </summary>
		void ImportDictionaries(PdmObjectIdList inProjectIds, string[] inFileFullNames, System.Collections.Generic.Dictionary<string, string> ioErrorMessages);
		/// <summary>
		/// The argument maps each revision to a list of object id and localizable string pairs.
		/// </summary>
		void UpdateLocalization(System.Collections.Generic.Dictionary<MinorRevisionId, List<System.Collections.Generic.KeyValuePair<PdmObjectId, LocalizableString>>> inLocalizableStrings);
		bool HasDefaultExportPath { get; }
		string GetDefaultExportPath(IPdmObject inSelectedObject);
		string GetDefaultRootExportPath();
		string GetDefaultExportPathDefinition();
		void AddChangesetLock(PdmObjectId inObjectId);
		void ChangeLifeCycleMainState(List<IDocumentMajorRevision> inMajorRevisions, MajorRevisionLifeCycleMainState inNewLifeCycleMainState);
		/// <summary>
		/// Single major revision overload of the list version above, with the same target state.
		/// </summary>
		void ChangeLifeCycleMainState(IDocumentMajorRevision inMajorRevision, MajorRevisionLifeCycleMainState inNewLifeCycleMainState);
		IPdmObject CreateLifeCycleSubState(MajorRevisionLifeCycleMainState inLifeCycleMainState, string inName);
		void ChangeLifeCycleSubState(IDocumentMajorRevision inMajorRevision, ILifeCycleSubState inNewLifeCycleSubState);
		PdmObjectIdList GetLifeCycleSubStateIds(MajorRevisionLifeCycleMainState inLifeCycleMainState);
		/// <summary>
		/// The history comes back as three out lists, all assigned by the implementation.
		/// </summary>
		void GetLifeCycleMainStateHistory(MajorRevisionId inMajorRevisionId, out List<System.DateTime> outChangeDates, out List<UserId> outUserIds, out List<MajorRevisionLifeCycleMainState> outLifeCycleMainStates);
		void GetMajorRevisionWorkflowTransitions(MajorRevisionId inMajorRevisionId, out List<PdmObjectId> outTransitionIds, out List<string> outTransitionNames);
		void StartWorkflowTransition(MajorRevisionId inMajorRevisionId, PdmObjectId inWorkflowTransitionId, bool inAsksForConfirmation);
		void CancelWorkflowTransition(MajorRevisionId inMajorRevisionId);
		void AnswerWorkflowTransition(MajorRevisionId inMajorRevisionId, bool inIsYesAnswer, string inComment, List<string> inEmailAddresses);
		void GetWorkflowActionStates(MajorRevisionId inMajorRevisionId, out List<PdmObjectId> outWorkflowTransitionIds, out List<WorkflowActionState> outWorkflowTransitionStates);
		MajorRevisionIdList GetPendingRequests();
		/// <summary>
		/// This is the second settable property on the interface, so implementers must also provide
		/// a setter here.
		/// </summary>
		bool IsSecurityActivated { get; set; }
		void GetPermissions(IPdmObject inPdmObject, out List<UserPermissions> outUserPermissions, out List<UserGroupPermissions> outUserGroupPermissions);
		void SetPermissions(IPdmObject inPdmObject, List<UserPermissions> inUserPermissions, List<UserGroupPermissions> inUserGroupPermissions);
		void ShowSecurities(IPdmObject inPdmObject);
		/// <summary>
		/// Returns a BCL dictionary that maps each object id to a bool for the requested right.
		/// </summary>
		System.Collections.Generic.Dictionary<PdmObjectId, bool> HavePermissions(List<PdmObjectId> inObjectIdList, Right inRight);
		bool HasPermission(Right inRight, out string outMotive);
		/// <summary>
		/// Takes any IEnumerable of IPdmObject, so callers can pass a list, an array or a query.
		/// </summary>
		bool AskModificationPassword(System.Collections.Generic.IEnumerable<IPdmObject> inSecurityManageables, bool inAskBeforeDeletion);
		List<PdmObjectId> GetUserGroups(bool inGetsActiveUserGroups, bool inGetsInactiveUserGroups);
		void GetUserGroupName(PdmObjectId inUserGroupId, out string outName, out string outDescription, out string outActiveDirectoryName);
		List<string> GetUserGroupUserAccountIds(PdmObjectId inUserGroupId);
		void TreatMessages();
		/// <summary>
		/// ExecuteSearch is keyed either by a revision id or by a search definition together with
		/// its string id.
		/// </summary>
		void ExecuteSearch(MinorRevisionId inMinorRevisionId);
		void ExecuteSearch(SearchDefinition inSearchDefinition, string inSearchDefinitionId);
	}
}
