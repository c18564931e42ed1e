/*
 * Keeps the process-wide registry of open documents, keyed by PDM document id, together with which
 * document is being edited and which one serves as its editing context. Adds, removals, id changes
 * and edited-document switches record undo actions when the current PDM client has an undo manager
 * ready or a PDM sequence is running, so they can be rolled back. Purge keeps visible, pinned or
 * PDM-protected documents and everything they reach through references, and removes the rest. The
 * reference queries walk References in either direction to answer which documents a document
 * depends on or is used by. Add and remove must run on the primary thread and raise before/after
 * events around the change to the dictionary.
 */
using System.Linq;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Threading;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;

namespace ZalsaNia.Kernel.TX.Documents
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public static class DocumentStore
    {
        /// <summary>
        /// Every stored document is keyed by its PdmDocumentId, so a document's id must match its
        /// key; ChangeDocumentPdmId re-keys the entry when the id changes.
        /// </summary>
        static Dictionary<string, IDocument> storeDocuments = new Dictionary<string, IDocument>();
        /// <summary>
        /// Ids currently being loaded by FindOrAddDocument; AddDocument, RemoveDocumentAction.Undo
        /// and ChangeDocumentPdmId refuse to insert a document under an id in this set.
        /// </summary>
        static Set<string> documentsBeingLoaded = new Set<string>();
        static IDocument editedDocument = null;
        /// <summary>
        /// Only settable while editedDocument is non-null; while it is set, EndDocumentEditing
        /// refuses to switch to a different non-null document.
        /// </summary>
        static IDocument editingContextDocument = null;
        /// <summary>
        /// Copied from the edited DocumentBase each time the editing context document changes, and
        /// false when the edited document is not a DocumentBase.
        /// </summary>
        static bool canDependOnEditingContext = false;
        static EditingContextDocumentState editingContextDocumentState = EditingContextDocumentState.None;
        /// <summary>
        /// Initial values apply until StartSession reads the persisted configuration.
        /// </summary>
        static EditingContextRenderMode editingContextRenderMode = EditingContextRenderMode.Mixed;
        static ZalsaNia.Kernel.SX.Drawing.Transparency editingContextTransparency = ZalsaNia.Kernel.SX.Drawing.Transparency.SemiTransparent;
        static IDocument executingDocument = null;       

        public class DocumentEventArgs : EventArgs
        {
            /// <summary>
            /// Public field set once by the constructor; handlers receive the document the store is
            /// about to act on or just acted on.
            /// </summary>
            public IDocument Document;

            public DocumentEventArgs(IDocument inDocument)
            {
                Document = inDocument;
            }
        }

        /// <summary>
        /// Carries whether the close is compulsory and a Canceled flag that handlers can set;
        /// CloseDocument itself does not read Canceled back.
        /// </summary>
        public class DocumentClosingEventArgs : DocumentEventArgs
        {
            public bool IsCompulsory;
            public bool Canceled;

            public DocumentClosingEventArgs(IDocument inDocument, bool inIsCompulsory)
                : base(inDocument)
            {
                IsCompulsory = inIsCompulsory;
            }
        }

        /// <summary>
        /// Store events are raised with a null sender because the store is static.
        /// </summary>
        public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);
        public delegate void DocumentClosingEventHandler(object sender, DocumentClosingEventArgs e);

        /// <summary>
        /// Adding and Removing fire before the dictionary changes and before any undo action is
        /// recorded; Added and Removed fire after NotifyAddedToStore or NotifyRemovedFromStore.
        /// </summary>
        public static event DocumentEventHandler DocumentAdding;
        public static event DocumentEventHandler DocumentAdded;
        
        public static event DocumentEventHandler DocumentRemoving;
        public static event DocumentEventHandler DocumentRemoved;

        public static event DocumentClosingEventHandler DocumentClosing;

        /// <summary>
        /// Raised after both editingContextDocument and canDependOnEditingContext have been
        /// updated.
        /// </summary>
        public static event EventHandler EditingContextDocumentChanged;
        public static event DocumentEventHandler DocumentEditingEnding;
        public static event DocumentEventHandler DocumentEditingStarted;



        /// <summary>
        /// Removes every document that is neither kept itself nor reachable from a kept document.
        /// For example, if A is visible and references B, B references C, and D is referenced by
        /// nothing kept, then the first pass keeps A, the loop adds B and then C, the next round
        /// finds nothing new and stops, and only D is removed.
        /// </summary>
        public static void Purge()
        {            
            // Re-entrancy guard: RemoveDocument raises events and notifies documents, and a nested
            // Purge from that work returns at once instead of walking a dictionary that is being
            // modified.
            if (isPurging)
                return;
            isPurging = true;
            try
            {
                // Runs before any keep decision, because the reachability walk below follows
                // UndoReferences as well as References.
                AcceptUndoReferencesToZombies();
                Dictionary<string, IDocument> nonPurgeableDocuments = new Dictionary<string, IDocument>(DocumentCount);
                foreach (IDocument document in storeDocuments.Values)
                {
                    bool isPurgeable = true;
                    // A document is kept if it is visible, if it is not marked purgeable, or if
                    // its managing PDM declines to purge it; each test runs only while the
                    // previous ones still allow purging.
                    if (document.IsVisible)
                        isPurgeable = false;
                    if (isPurgeable && !document.IsPurgeableFromStore)
                        isPurgeable = false;
                    if (isPurgeable && document.IsManagedByPdm && !document.ManagingPdm.IsDocumentPurgeableFromStore(document))
                        isPurgeable = false;
                    if (!isPurgeable)
                        nonPurgeableDocuments.Add(document.PdmDocumentId, document);
                }
                Dictionary<string, IDocument> newNonPurgeableDocuments = nonPurgeableDocuments;
                // Fixpoint loop: each round returns only documents not yet in the kept set, so it
                // ends once a round adds nothing.
                while (newNonPurgeableDocuments.Count != 0)
                {
                    newNonPurgeableDocuments = GetReferencedDocuments(newNonPurgeableDocuments, nonPurgeableDocuments);
                    foreach (IDocument document in newNonPurgeableDocuments.Values)
                        nonPurgeableDocuments[document.PdmDocumentId] = document;
                }
                // Nothing to remove: every stored document ended up kept.
                if (nonPurgeableDocuments.Count == DocumentCount)
                    return;

                int nonPurgeableCount = nonPurgeableDocuments.Count;
                DocumentList documentsToPurge = new DocumentList(DocumentCount - nonPurgeableCount);
                // With no kept documents the lookup is skipped and the whole store is listed for
                // removal.
                if (nonPurgeableCount == 0)
                    foreach (IDocument document in storeDocuments.Values)
                        documentsToPurge.Add(document);
                else
                    foreach (IDocument document in storeDocuments.Values)
                        if (!nonPurgeableDocuments.TryGetValue(document.PdmDocumentId, out _))
                            documentsToPurge.Add(document);
                // Traces the count and the caller's stack whenever documents are actually purged.
                if (documentsToPurge.Count != 0)
                {
                    var info = $"Purge {documentsToPurge.Count} documents.";
                    Trace.WriteTimeAndLine(info);
                    var callstack = new System.Diagnostics.StackTrace().ToString();
                    Trace.WriteTimeAndLine(callstack);
                }
                // When the PDM client has an undo manager, all removals are grouped into one PDM
                // sequence, so each RemoveDocument records its undo action inside that sequence
                // and the document is only closed for reading rather than disposed.
                using (var pdmSequence = PdmClientStore.CurrentPdmClient.UndoManager != null ?
                    PdmClientStore.CurrentPdmClient.MakePdmSequence("DocumentStore.Purge") : null)
                {
                    foreach (IDocument document in documentsToPurge)
                        RemoveDocument(document);
                    if (pdmSequence != null)
                        pdmSequence.Terminate();
                }
            }
            finally           
            {
                // Cleared in finally so that an exception during removal does not leave later
                // purges disabled.
                isPurging = false;
            }
        }
        
        /// <summary>
        /// Returns the targets reached in one step from inDocuments that are not yet in
        /// inAlreadyNonPurgeableDocuments. Only references that are already resolved, or whose
        /// target id is present in the store, have their Target read.
        /// </summary>
        static Dictionary<string, IDocument> GetReferencedDocuments(Dictionary<string, IDocument> inDocuments, Dictionary<string, IDocument> inAlreadyNonPurgeableDocuments)
        {
            Dictionary<string, IDocument> referencedDocuments = new Dictionary<string, IDocument>();
            foreach (IDocument document in inDocuments.Values)
                foreach (IDocumentReference reference in document.References.Concat(document.UndoReferences))
                    if (!inAlreadyNonPurgeableDocuments.ContainsKey(reference.TargetPdmDocumentId))
                        if (reference.IsResolved || storeDocuments.ContainsKey(reference.TargetPdmDocumentId))
                        {
                            IDocument target = reference.Target;
                            // Deduplicates by the target's own id, since several documents in the
                            // same round can reference the same target.
                            if (target != null && !referencedDocuments.ContainsKey(target.PdmDocumentId))
                                referencedDocuments.Add(target.PdmDocumentId, target);
                        }
            return referencedDocuments;

        }

        /// <summary>
        /// Removes a single document regardless of the purge rules: its dirty flag is cleared
        /// without side effects, references pointing to it are unresolved, and it is then taken out
        /// of the store.
        /// </summary>
        public static void PurgeDocument(IDocument ioDocument)
        {
            ioDocument.SetIsDirtyRaw(false);
            DetachReferencingDocuments(ioDocument);
            RemoveDocument(ioDocument);
        }

        /// <summary>
        /// Finds stored documents whose minor revision the PDM client no longer knows. It then asks
        /// every other DocumentBase in the store to accept its undo references to them.
        /// </summary>
        static void AcceptUndoReferencesToZombies()
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null)
                return;

            DocumentList remainingZombies = null;
            foreach (IDocument document in storeDocuments.Values)
            {
                // Virtual and private virtual instances are skipped, because they are not checked
                // against stored minor revisions here.
                if (pdmClient.IsVirtualInstance(document.PdmDocumentId) || pdmClient.IsPrivateVirtualInstance(document.PdmDocumentId))
                    continue;
                IDocumentMinorRevision documentMinorRevision;
                try
                {
                    // A lookup that throws UndoableException leaves that document out of the
                    // zombie list rather than aborting the scan.
                    documentMinorRevision = pdmClient.SearchDocumentMinorRevisionWithoutGet(document.MinorRevisionId);
                }
                catch (UndoableException)
                {
                    continue;
                }
                if (documentMinorRevision == null)
                {
                    if (remainingZombies == null)
                        remainingZombies = new DocumentList();
                    remainingZombies.Add(document);
                }
            }

            if (remainingZombies == null || remainingZombies.IsEmpty)
                return;
            // Zombies are excluded from the callers, so only documents that are still known
            // process references to the zombies.
            foreach (IDocument otherDocument in storeDocuments.Values)
                if (!remainingZombies.Contains(otherDocument))
                    if (otherDocument is DocumentBase iDocumentBase)
                        iDocumentBase.AcceptUndoReferencesTo(remainingZombies);
        }

        static bool isPurging;

        public static int DocumentCount
        {
            get
            {
                return storeDocuments.Count;
            }
        }

        /// <summary>
        /// Yields straight from the dictionary, so adding or removing documents while the caller is
        /// still enumerating fails with the usual Dictionary enumeration error; GetDocuments gives
        /// a snapshot instead.
        /// </summary>
        public static IEnumerable<IDocument> Documents
        {
            get
            {
                foreach (IDocument document in storeDocuments.Values)
                    yield return document;
            }
        }

        /// <summary>
        /// Assigning a document ends the current editing, passing the new document as the next one,
        /// and then starts editing the new one, passing the old one as previous. Assigning null
        /// only ends editing. Assigning the current value does nothing.
        /// </summary>
        public static IDocument EditedDocument
        {
            get
            {
                return editedDocument;
            }
            set
            {
                if (editedDocument == value)
                    return;
                IDocument previousDocument = editedDocument;
                if (editedDocument != null)
                    EndDocumentEditing(value);
                if (value != null)
                    StartDocumentEditing(previousDocument, value);
            }
        }

        /// <summary>
        /// The new value must be in the store, and an edited document must exist. When a PDM
        /// sequence is running, each field change is recorded as a SetFieldAction holding the old
        /// value, so undo restores both the context document and the dependency flag.
        /// </summary>
        public static IDocument EditingContextDocument
        {
            get
            {
                return editingContextDocument;
            }
            set
            {
                if (editingContextDocument == value)
                    return;

                if (value != null)
                    CheckDocumentIsInStore(value);

                if (editedDocument == null)
                    throw new Exception("Editing context document cannot be changed when there is no edited document.");

                IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

                // The undo action is built before the assignment so that it captures the previous
                // value.
                if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
                    pdmClient.UndoManager.AddAction(new SetFieldAction<IDocument>(editingContextDocument, value, delegate (IDocument val) { editingContextDocument = val; }));
                editingContextDocument = value;

                // The edited document decides whether it can depend on the context; any other
                // IDocument implementation is treated as unable to.
                if (editedDocument is DocumentBase)
                {
                    if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
                        pdmClient.UndoManager.AddAction(new SetFieldAction<bool>(canDependOnEditingContext, ((DocumentBase)editedDocument).CanDependOnEditingContext, delegate (bool val) { canDependOnEditingContext = val; }));
                    canDependOnEditingContext = ((DocumentBase)editedDocument).CanDependOnEditingContext;
                }
                else
                {
                    if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
                        pdmClient.UndoManager.AddAction(new SetFieldAction<bool>(canDependOnEditingContext, false, delegate (bool val) { canDependOnEditingContext = val; }));
                    canDependOnEditingContext = false;
                }

                if (EditingContextDocumentChanged != null)
                    EditingContextDocumentChanged(null, EventArgs.Empty);
            }
        }

        public static bool CanDependOnEditingContext
        {
            get
            {
                return canDependOnEditingContext;
            }
            set
            {
                canDependOnEditingContext = value;
            }
        }

        public static EditingContextDocumentState EditingContextDocumentState
        {
            get
            {
                return editingContextDocumentState;
            }
            set
            {
                editingContextDocumentState = value;
            }
        }

        /// <summary>
        /// The setter also persists the mode to configuration, with 2 as the default, stored
        /// through a byte cast; StartSession reads it back the same way.
        /// </summary>
        public static EditingContextRenderMode EditingContextRenderMode
        {
            get
            {
                return editingContextRenderMode;
            }
            set
            {
                editingContextRenderMode = value;
                Config.SetIntValue(typeof(DocumentStore), "EditingContextRenderMode", 2, (int)(byte)editingContextRenderMode);
            }
        }

        /// <summary>
        /// The setter persists the value as a float, with SemiTransparent as the default, matching
        /// what StartSession reads back.
        /// </summary>
        public static ZalsaNia.Kernel.SX.Drawing.Transparency EditingContextTransparency
        {
            get
            {
                return editingContextTransparency;
            }
            set
            {
                editingContextTransparency = value;
                Config.SetDoubleValue(typeof(DocumentStore), "EditingContextTransparency", ZalsaNia.Kernel.SX.Drawing.Transparency.SemiTransparent.ToFloat(), editingContextTransparency.ToFloat());
            }
        }

        public static IDocument ExecutingDocument
        {
            get
            {
                return executingDocument;
            }
            set
            {
                executingDocument = value;
            }
        }

        /// <summary>
        /// Reloads the persisted render mode and transparency into the static fields, falling back
        /// to the same defaults the setters write.
        /// </summary>
        internal static void StartSession()
        {
            editingContextRenderMode = (EditingContextRenderMode)(byte)Config.GetIntValue(typeof(DocumentStore), "EditingContextRenderMode", 2);
            editingContextTransparency = ZalsaNia.Kernel.SX.Drawing.Transparency.FromFloat((float)Config.GetDoubleValue(typeof(DocumentStore), "EditingContextTransparency", ZalsaNia.Kernel.SX.Drawing.Transparency.SemiTransparent.ToFloat()));
        }

        /// <summary>
        /// Fills a caller-owned list with a snapshot of the store; the list is cleared first, so
        /// earlier contents are lost.
        /// </summary>
        public static void GetDocuments(DocumentList outDocuments)
        {
            outDocuments.Clear();
            outDocuments.EnsureRoomFor(storeDocuments.Count);
            foreach (IDocument document in storeDocuments.Values)
                outDocuments.Add(document);
        }

        /// <summary>
        /// Looks up by PdmDocumentId only, so a different document object stored under the same id
        /// also passes.
        /// </summary>
        public static void CheckDocumentIsInStore(IDocument inDocument)
        {
            if (!storeDocuments.TryGetValue(inDocument.PdmDocumentId, out _))
                throw new Exception($"Document is not in the store: {TraceDocument.GetDocumentData(inDocument)} IsManagedByPdm={inDocument.IsManagedByPdm} Type={inDocument.GetType().FullName}");
        }

        public static void CheckDocumentIsNotInStore(IDocument inDocument)
        {
            if (storeDocuments.TryGetValue(inDocument.PdmDocumentId, out _))
                throw new Exception($"Document is in the store: {TraceDocument.GetDocumentData(inDocument)} IsManagedByPdm={inDocument.IsManagedByPdm} Type={inDocument.GetType().FullName}");
        }

        /// <summary>
        /// Validates that a document can enter or leave the store. Its id must be non-empty and its
        /// managing PDM must be the current client. When adding, the id must also resolve to a
        /// minor revision known to PDM, unless the client is the dummy client or the id is a
        /// virtual or private virtual instance.
        /// </summary>
        static void CheckDocumentIsManaged(IDocument inDocument, bool inAdding)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (string.IsNullOrEmpty(inDocument.PdmDocumentId))
                throw new Exception("Document has an empty PdmDocumentId.");
            if (inDocument.ManagingPdm == null || inDocument.ManagingPdm != pdmClient)
                throw new Exception("Document is not managed by PDM: " + inDocument.PdmDocumentId);
            // ParseIdentifyingString runs only after the dummy-client and virtual-instance tests
            // have failed, because the conditions short-circuit in that order.
            if (inAdding &&
                !(pdmClient is PdmDummyClient) &&
                !pdmClient.IsVirtualInstance(inDocument.PdmDocumentId) &&
                !pdmClient.IsPrivateVirtualInstance(inDocument.PdmDocumentId) &&
                pdmClient.SearchDocumentMinorRevision(MinorRevisionId.ParseIdentifyingString(inDocument.PdmDocumentId)) == null)
                throw new Exception("Document PdmDocumentId is unknwon from PDM: " + inDocument.PdmDocumentId);
        }

        /// <summary>
        /// Public entry point; it always enforces the rule that a document whose id is currently
        /// being loaded cannot be added from outside the loader.
        /// </summary>
        public static void AddDocument(IDocument inDocument)
        {
            AddDocument(inDocument, true);
        }

        /// <summary>
        /// The order of steps is: thread and validity checks, the Adding event, the undo action,
        /// insertion into the dictionary, NotifyAddedToStore, the Added event, then a trace.
        /// inCheckBeingLoaded is false only when FindOrAddDocument adds the document it is loading
        /// itself.
        /// </summary>
        private static void AddDocument(IDocument inDocument, bool inCheckBeingLoaded)
        {
            Thread primaryThread = ZalsaNia.Kernel.SX.Threading.Environment.PrimaryThread;
            // When no primary thread is registered, the thread check is skipped.
            if (primaryThread != null && Thread.CurrentThread != primaryThread)
                throw new TerminateException("All document methods must be invoked on the primary thread.");

            if (inCheckBeingLoaded && documentsBeingLoaded.Contains(inDocument.PdmDocumentId))
                throw new NotSupportedException("Cannot add a document while loading it: " + inDocument.PdmDocumentId);

            CheckDocumentIsManaged(inDocument, true);
            CheckDocumentIsNotInStore(inDocument);

            if(DocumentAdding != null)
            {
                var eventArgs = new DocumentEventArgs(inDocument);
                DocumentAdding(null, eventArgs);
            }

            // The undo action is recorded before insertion; its Undo removes the entry by the id
            // captured now and disposes the document.
            UndoManager undoManager = GetUndoManager();
            if (undoManager != null)
                undoManager.AddAction(new AddDocumentAction(inDocument));
            storeDocuments.Add(inDocument.PdmDocumentId, inDocument);
            inDocument.NotifyAddedToStore(undoManager);

            if (DocumentAdded != null)
            {
                var eventArgs = new DocumentEventArgs(inDocument);
                DocumentAdded(null, eventArgs);
            }

            TraceDocument.WriteTimeAndLine(inDocument, "DocumentStore " + (undoManager == null ? "(NO UNDO) + " : "+ "));
        }

        /// <summary>
        /// Removes a document and decides its lifetime. Without an undo manager the document is
        /// disposed right away. With one, only its reader is closed, and disposal waits for
        /// RemoveDocumentAction.Accept, so undo can put the same object back.
        /// </summary>
        internal static void RemoveDocument(IDocument inDocument)
        {
            Thread primaryThread = ZalsaNia.Kernel.SX.Threading.Environment.PrimaryThread;
            if (primaryThread != null && Thread.CurrentThread != primaryThread)
                throw new TerminateException("All document methods must be invoked on the primary thread.");

            // Passing false skips the PDM existence lookup, so documents whose revision has
            // vanished can still be removed.
            CheckDocumentIsManaged(inDocument, false);
            CheckDocumentIsInStore(inDocument);

            if (DocumentRemoving != null)
            {
                var eventArgs = new DocumentEventArgs(inDocument);
                DocumentRemoving(null, eventArgs);
            }

            UndoManager undoManager = GetUndoManager();
            TraceDocument.WriteTimeAndLine(inDocument, "DocumentStore " + (undoManager == null ? "(NO UNDO) - " : "- "));
            if (undoManager != null)
                undoManager.AddAction(new RemoveDocumentAction(inDocument));
            storeDocuments.Remove(inDocument.PdmDocumentId);
            inDocument.NotifyRemovedFromStore(undoManager);

            if(DocumentRemoved != null)
            {
                var eventArgs = new DocumentEventArgs(inDocument);
                DocumentRemoved(null, eventArgs);
            }

            if (undoManager == null)
            {
                if (inDocument is IDisposable)
                    ((IDisposable)inDocument).Dispose();
            }
            else
                inDocument.CloseReader();
        }

        /// <summary>
        /// Returns the current client's undo manager only when it is active and either open or set
        /// to open automatically; otherwise store changes are made without undo.
        /// </summary>
        static UndoManager GetUndoManager()
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient != null && pdmClient.UndoManager != null && pdmClient.UndoManager.IsActive &&
                (pdmClient.UndoManager.IsOpen || pdmClient.UndoManager.OpensAuto))
                return pdmClient.UndoManager;
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id rather than throwing.
        /// </summary>
        public static IDocument SearchDocument(string inPdmDocumentId)
        {
            if (storeDocuments.TryGetValue(inPdmDocumentId, out IDocument document))
                return document;
            return null;
        }

        /// <summary>
        /// Returns the stored document for an id, or loads it through the document factory, stamps
        /// its PDM client and id, and adds it. The id is marked as loading for the whole step, so
        /// any nested attempt to add the same id through the public AddDocument throws.
        /// </summary>
        internal static IDocument FindOrAddDocument(string inPdmDocumentId, string inFullName, bool inReadOnly, IPdmClient inPdmClient)
        {
            IDocument document = null;
            documentsBeingLoaded.Add(inPdmDocumentId);
            try
            {
                document = SearchDocument(inPdmDocumentId);
                // An already-stored document is returned from inside try: finally still unmarks
                // the id, but CompleteReading below runs only for newly loaded documents.
                if (document != null)
                    return document;
                document = DocumentFactoryStore.LoadDocument(inFullName, inReadOnly, inPdmClient);
                // ManagingPdm and PdmDocumentId are set before AddDocument, because
                // CheckDocumentIsManaged and the dictionary key both read them.
                document.ManagingPdm = inPdmClient;
                document.PdmDocumentId = inPdmDocumentId;
                AddDocument(document, false);
            }
            finally
            {
                // Unmarked even when loading or adding throws, so a failed load does not block
                // later loads of the same id.
                documentsBeingLoaded.Remove(inPdmDocumentId);
            }
            if (Session.CompletesReadingOpenedDocuments)
                document.CompleteReading();
            return document;
        }

        /// <summary>
        /// Undo of an add removes the entry under the id captured at construction, not the
        /// document's current id, and disposes the document.
        /// </summary>
        class AddDocumentAction : UndoAction
        {
            private IDocument document;
            private string pdmDocumentId;

            public AddDocumentAction(IDocument inDocument)
            {
                document = inDocument;
                pdmDocumentId = inDocument.PdmDocumentId;
            }

            /// <summary>
            /// The document is disposed here because, once the add is undone, the store no longer
            /// holds it.
            /// </summary>
            public override void Undo(object inParent)
            {
                storeDocuments.Remove(pdmDocumentId);
                if (document is IDisposable)
                    ((IDisposable)document).Dispose();
                TraceDocument.WriteTimeAndLine(document, "DocumentStore (AddDocumentAction.Undo) - ");
            }
        }

        /// <summary>
        /// Undo of a removal reinserts the same document object, which is why RemoveDocument did
        /// not dispose it when undo was available.
        /// </summary>
        class RemoveDocumentAction : UndoAction
        {
            private IDocument document;
            private string pdmDocumentId;

            public RemoveDocumentAction(IDocument inDocument)
            {
                document = inDocument;
                pdmDocumentId = inDocument.PdmDocumentId;
            }

            public override void Undo(object inParent)
            {
                // Refuses to reinsert while FindOrAddDocument is loading the same id, since the
                // loader would then also add an entry under that id.
                if (documentsBeingLoaded.Contains(pdmDocumentId))
                    throw new NotSupportedException("Cannot add a document while loading it: " + pdmDocumentId);
                storeDocuments.Add(pdmDocumentId, document);
                TraceDocument.WriteTimeAndLine(document, "DocumentStore (RemoveDocumentAction.Undo) + ");
            }

            /// <summary>
            /// Accepting the removal makes it final, so the document deferred by RemoveDocument is
            /// disposed now.
            /// </summary>
            public override void Accept(object inParent)
            {
                if (document is IDisposable)
                    ((IDisposable)document).Dispose();
            }
        }

        /// <summary>
        /// Records a rename of a document's store key, holding both ids captured when the action is
        /// created.
        /// </summary>
        class ChangeDocumentPdmIdAction : UndoAction
        {
            IDocument document;
            string oldPdmDocumentId;
            string newPdmDocumentId;

            public ChangeDocumentPdmIdAction(IDocument inDocument, string inNewPdmDocumentId)
            {
                document = inDocument;
                oldPdmDocumentId = inDocument.PdmDocumentId;
                newPdmDocumentId = inNewPdmDocumentId;
            }

            /// <summary>
            /// Calls ChangeDocumentPdmId back to the old id with a null undo manager, so undoing
            /// records no new action.
            /// </summary>
            public override void Undo(object inParent)
            {
                ChangeDocumentPdmId(document, oldPdmDocumentId, null);
            }
        }

        /// <summary>
        /// Moves a stored document to a new key. It is a no-op when the id is unchanged. The
        /// document must be the object stored under its current id, and the new id must be free.
        /// The entry is removed under the old key, the raw id is set on the document, and the entry
        /// is added back under the new key.
        /// </summary>
        public static void ChangeDocumentPdmId(IDocument inDocument, string inNewPdmDocumentId, UndoManager inUndoManager)
        {
            if (inDocument.PdmDocumentId == inNewPdmDocumentId)
                return;

            // The object found under the id must be this exact instance; a different one stored
            // under the same id throws with diagnostic details.
            IDocument searchedDocument = SearchDocument(inDocument.PdmDocumentId);
            if (searchedDocument == null)
                throw new Exception("Invalid call to DocumentStore.ChangeDocumentPdmDocumentId. Searched document is null.");

            if (searchedDocument != inDocument)
            {
                var docBase = inDocument as DocumentBase;
                var otherDocBase = searchedDocument as DocumentBase;
                var message = $"Invalid call to ChangeDocumentPdmDocumentId, another document has been found: inDocument={docBase?.Id.ToString() ?? "null"} foundDocument={otherDocBase?.Id.ToString() ?? "null"} PdmDocumentId={otherDocBase.PdmDocumentId} IsPurgeableFromStore={otherDocBase.IsPurgeableFromStore} LastIncrementPurgeForbiddingCountCallStack={otherDocBase.LastIncrementPurgeForbiddingCountCallStack}";
                throw new Exception(message);
            }

            TraceDocument.WriteTimeAndLine(inDocument, "DocumentStore " + inNewPdmDocumentId + (inUndoManager == null ? " (NO UNDO) <- " : " <- "));
            if (inUndoManager != null)
                inUndoManager.AddAction(new ChangeDocumentPdmIdAction(searchedDocument, inNewPdmDocumentId));

            IDocument newDocument = SearchDocument(inNewPdmDocumentId);
            if (newDocument != null)
            {
                var newDocBase = newDocument as DocumentBase;
                var message = $"Invalid call to ChangeDocumentPdmDocumentId, an entry already exists: PdmDocumentId={inNewPdmDocumentId} IsVisible={newDocBase.IsVisible} IsPurgeableFromStore={newDocBase.IsPurgeableFromStore} LastIncrementPurgeForbiddingCountCallStack={newDocBase.LastIncrementPurgeForbiddingCountCallStack}";
                throw new Exception(message);
            }

            // Removal uses the old key while the document still carries its old id;
            // SetPdmDocumentIdRaw then changes the id, and the later lookups use the new one.
            storeDocuments.Remove(searchedDocument.PdmDocumentId);
            searchedDocument.SetPdmDocumentIdRaw(inNewPdmDocumentId);
            if(documentsBeingLoaded.Contains(searchedDocument.PdmDocumentId))
                throw new NotSupportedException("Cannot add a document while loading it: " + searchedDocument.PdmDocumentId);
            storeDocuments.Add(searchedDocument.PdmDocumentId, searchedDocument);
        }

        /// <summary>
        /// Tells whether inDocument1 reaches inDocument2 through dependence or synchronization
        /// references, PDM links, or later revisions of the documents it reaches. A match is either
        /// the same object or, for documents in the store, another revision of the same PDM item.
        /// </summary>
        public static bool FindIfDocumentDependsOn(IDocument inDocument1, IDocument inDocument2)
        {
            Set<IDocument> document1ReferencedDocuments = new Set<IDocument>();
            FindReferencedDocuments(inDocument1, true, document1ReferencedDocuments);
            // Adds PDM-linked documents, such as slave or workspace inputs, to the reachable set
            // before the search starts.
            FindLinkedDocuments(inDocument1, document1ReferencedDocuments);

            if (document1ReferencedDocuments.Count == 0)
                return false;

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            Set<IDocument> newDocuments = new Set<IDocument>();
            newDocuments.AddRange(document1ReferencedDocuments);
            Set<IDocument> referencedDocuments = new Set<IDocument>();
            // Breadth-first over waves. For example, if doc1 reaches X at revision 1 and the
            // latest revision of X, X2, is loaded, then X2 and its references form the next wave.
            // The loop ends once a wave adds no further latest revisions.
            while (newDocuments.Count > 0)
            {
                referencedDocuments.Clear();
                foreach (IDocument referencedDocument in newDocuments)
                {
                    if (referencedDocument == inDocument2)
                        return true;
                    // Revision equality is only asked of the PDM client when both documents are in
                    // the store.
                    if (referencedDocument.IsInStore && inDocument2.IsInStore && pdmClient.AreRevisionsOfSameItem(referencedDocument.PdmDocumentId, inDocument2.PdmDocumentId))
                        return true;

                    if (referencedDocument.IsManagedByPdm)
                    {
                        IDocumentMajorRevision documentMajorRevision = pdmClient.SearchDocumentMajorRevision(referencedDocument);
                        if (documentMajorRevision != null)
                        {
                            IDocumentMinorRevision lastMinorRevision = documentMajorRevision.GetLastDocumentMinorRevision();
                            // Only follows the latest minor revision when it is a different
                            // document from the one reached, and only if that document is
                            // currently loaded in the store.
                            if (lastMinorRevision.DocumentId != referencedDocument.PdmDocumentId)
                            {
                                IDocument lastDocument = SearchDocument(lastMinorRevision.DocumentId);
                                // document1ReferencedDocuments doubles as the visited set, so each
                                // latest revision is expanded at most once.
                                if (lastDocument != null && !document1ReferencedDocuments.Contains(lastDocument))
                                {
                                    document1ReferencedDocuments.Add(lastDocument);
                                    Set<IDocument> lastDocumentReferencedDocuments = new Set<IDocument>();
                                    FindReferencedDocuments(lastDocument, true, lastDocumentReferencedDocuments);
                                    referencedDocuments.Add(lastDocument);
                                    referencedDocuments.AddRange(lastDocumentReferencedDocuments);
                                }
                            }
                        }
                    }
                }

                newDocuments.Clear();
                newDocuments.AddRange(referencedDocuments);
            }

            return false;
        }

        /// <summary>
        /// Fills outDocuments with everything reachable from inDocument through resolved targets,
        /// transitively. The list is cleared first, and inDocument itself is removed at the end.
        /// With inDependenceOnly set, only dependence and synchronization references are followed.
        /// </summary>
        public static void FindReferencedDocuments(IDocument inDocument, bool inDependenceOnly, Set<IDocument> outDocuments)
        {
            if (inDocument == null)
                throw new ArgumentNullException("inDocument");
            outDocuments.Clear();
            AddReferencedDocuments(inDocument, inDependenceOnly, outDocuments);
            outDocuments.Remove(inDocument);
        }

        /// <summary>
        /// Depth-first walk; the early return on already-visited documents stops cycles such as A
        /// to B to A.
        /// </summary>
        static void AddReferencedDocuments(IDocument inDocument, bool inDependenceOnly, Set<IDocument> ioDocuments)
        {
            if (ioDocuments.Contains(inDocument))
                return;
            ioDocuments.Add(inDocument);
            foreach (IDocumentReference reference in inDocument.References)
                if (reference.Target != null)
                    if (!inDependenceOnly || reference.IsDependence || reference.IsSynchronization)
                        AddReferencedDocuments(reference.Target, inDependenceOnly, ioDocuments);
        }

        /// <summary>
        /// Adds to outDocuments the documents PDM links to inDocument1 and to the documents already
        /// in outDocuments, based on four boolean PDM properties. It does nothing for a virtual
        /// instance.
        /// </summary>
        private static void FindLinkedDocuments(IDocument inDocument1, Set<IDocument> outDocuments)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (pdmClient.IsVirtualInstance(inDocument1.PdmDocumentId))
                return;

            MinorRevisionIdList documentIds = new MinorRevisionIdList();
            // Only documents without unsaved changes are queried, by their MinorRevisionId; dirty
            // documents contribute no linked documents.
            if (!inDocument1.IsDirty)
                documentIds.Add(inDocument1.MinorRevisionId);
            documentIds.AddRange(outDocuments.Where((IDocument d) => { return !d.IsDirty; }).Select((IDocument d) => { return d.MinorRevisionId; }));

            PdmPropertyDefinitionList propertyDefinitions = new PdmPropertyDefinitionList
                {
                    pdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.IsSlave.Id),
                    pdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.IsWorkspace.Id),
                    pdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.IsWorkspaceBackground.Id),
                    pdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.IsWorkspaceContextAssembly.Id)
                };

            // Results are read by position: dataCollection[i] goes with documentIds[i], and value
            // slots 0 to 3 follow the order of the property definition list above.
            ZalsaNia.Kernel.SX.Collections.Generic.List<IData> dataCollection = pdmClient.GetMinorRevisionsProperties(documentIds, propertyDefinitions);
            MinorRevisionIdList slaveDocumentIds = new MinorRevisionIdList();
            MinorRevisionIdList workspaceDocumentIds = new MinorRevisionIdList();
            MinorRevisionIdList workspaceBackgroundDocumentIds = new MinorRevisionIdList();
            MinorRevisionIdList workspaceContextAssemblyDocumentIds = new MinorRevisionIdList();
            for (int i = 0; i < documentIds.Count; i++)
            {
                MinorRevisionId documentId = documentIds[i];
                PropertyList documentProperties = dataCollection[i].Values;
                // A value that is not a BooleanProperty counts as false.
                if (documentProperties[0] is BooleanProperty && ((BooleanProperty)documentProperties[0]).Value)
                    slaveDocumentIds.Add(documentId);
                if (documentProperties[1] is BooleanProperty && ((BooleanProperty)documentProperties[1]).Value)
                    workspaceDocumentIds.Add(documentId);
                if (documentProperties[2] is BooleanProperty && ((BooleanProperty)documentProperties[2]).Value)
                    workspaceBackgroundDocumentIds.Add(documentId);
                if (documentProperties[3] is BooleanProperty && ((BooleanProperty)documentProperties[3]).Value)
                    workspaceContextAssemblyDocumentIds.Add(documentId);
            }

            // Each category is searched in one batched call, and every linked revision found is
            // opened as a document before being added.
            if (slaveDocumentIds.Count > 0)
            {
                MinorRevisionIdList inputDocumentIds = pdmClient.SearchLinkedDocuments(slaveDocumentIds, DocumentLinkType.SearchSlave, DocumentLinkSearch.None);
                outDocuments.AddRange(inputDocumentIds.Select((MinorRevisionId m) => { return pdmClient.SearchDocumentMinorRevision(m).OpenDocument(); }));
            }
            if (workspaceDocumentIds.Count > 0)
            {
                MinorRevisionIdList inputDocumentIds = pdmClient.SearchLinkedDocuments(workspaceDocumentIds, DocumentLinkType.SearchWorkspace, DocumentLinkSearch.None);
                outDocuments.AddRange(inputDocumentIds.Select((MinorRevisionId m) => { return pdmClient.SearchDocumentMinorRevision(m).OpenDocument(); }));
            }
            if (workspaceBackgroundDocumentIds.Count > 0)
            {
                MinorRevisionIdList inputDocumentIds = pdmClient.SearchLinkedDocuments(workspaceBackgroundDocumentIds, DocumentLinkType.SearchWorkspaceBackground, DocumentLinkSearch.None);
                outDocuments.AddRange(inputDocumentIds.Select((MinorRevisionId m) => { return pdmClient.SearchDocumentMinorRevision(m).OpenDocument(); }));
            }
            if (workspaceContextAssemblyDocumentIds.Count > 0)
            {
                MinorRevisionIdList inputDocumentIds = pdmClient.SearchLinkedDocuments(workspaceContextAssemblyDocumentIds, DocumentLinkType.SearchWorkspaceContextAssembly, DocumentLinkSearch.None);
                outDocuments.AddRange(inputDocumentIds.Select((MinorRevisionId m) => { return pdmClient.SearchDocumentMinorRevision(m).OpenDocument(); }));
            }
        }

        /// <summary>
        /// Fills outDocuments with every stored document that references inDocument directly or
        /// through other referencing documents; with inDependenceOnly set, only dependence
        /// references count. inDocument is placed at index 0 as the seed and removed at the end.
        /// </summary>
        public static void FindReferencingDocuments(IDocument inDocument, bool inDependenceOnly, DocumentList outDocuments)
        {
            outDocuments.Clear();
            outDocuments.Add(inDocument);

            bool documentsAdded;
            // Repeated full passes until one adds nothing. For example, if C references B and B
            // references A, a pass that meets C before B adds only B, and the following pass adds
            // C.
            do
            {
                documentsAdded = false;
                foreach (IDocument document in storeDocuments.Values)
                {
                    if (!outDocuments.Contains(document))
                        foreach (IDocumentReference reference in document.References)
                        {
                            if (!inDependenceOnly || reference.IsDependence)
                                if (ReferencesOneOf(reference, outDocuments))
                                {
                                    outDocuments.Add(document);
                                    documentsAdded = true;
                                    // One matching reference is enough to add a document, so its
                                    // remaining references are skipped.
                                    break;
                                }
                        }
                }
            }
            while (documentsAdded);

            outDocuments.RemoveAt(0);
        }

        internal static bool ReferencesOneOf(IDocumentReference inDocumentReference, DocumentList inDocuments)
        {
            foreach (IDocument inDocument in inDocuments)
                if (IsReferenceTo(inDocumentReference, inDocument))
                    return true;
            return false;
        }

        /// <summary>
        /// PDM-managed documents are matched by target id, even when the reference is unresolved;
        /// other documents match only through a resolved Target that is the same object.
        /// </summary>
        private static bool IsReferenceTo(IDocumentReference inDocumentReference, IDocument inDocument)
        {
            if (inDocument.IsManagedByPdm)
                return inDocumentReference.TargetPdmDocumentId == inDocument.PdmDocumentId;
            if (!inDocumentReference.IsResolved)
                return false;
            return inDocumentReference.Target == inDocument;
        }

        /// <summary>
        /// Unresolves, in each stored document, the first non-synchronization reference to
        /// inDocument. It then asks the edited document's visible user interface to redraw.
        /// </summary>
        public static void DetachReferencingDocuments(IDocument inDocument)
        {
            TraceDocument.WriteTimeAndLine(inDocument, "DetachReferencingDocuments: ");

            DocumentList documents = new DocumentList();
            // Works on a snapshot, so the store can change while references are being unresolved
            // without breaking the iteration.
            GetDocuments(documents);

            foreach (IDocument document in documents)
                foreach (IDocumentReference reference in document.References)
                    if (!reference.IsSynchronization && IsReferenceTo(reference, inDocument))
                    {
                        document.UnresolveReference(reference);
                        break;
                    }

            if (editedDocument != null)
            {
                IDocumentUserInterface userInterface = editedDocument.UserInterface;
                if (userInterface != null && userInterface.IsVisible)
                    userInterface.InvalidateGraphics();
            }
        }

        /// <summary>
        /// Points the first reference in each stored document whose target id is the old id at the
        /// new id, using the raw setter; further matching references in the same document keep the
        /// old id.
        /// </summary>
        public static void SetReferencingDocumentsTargetPdmDocumentIdRaw(string inOldPdmDocumentId, string inNewPdmDocumentId)
        {
            foreach (IDocument document in storeDocuments.Values)
                foreach (IDocumentReference reference in document.References)
                    if (reference.TargetPdmDocumentId == inOldPdmDocumentId)
                    {
                        reference.SetTargetPdmDocumentIdRaw(inNewPdmDocumentId);
                        break;
                    }
        }

        /// <summary>
        /// Returns true when no stored document other than inReferencingDocument references
        /// inDocument, including when nothing references it at all.
        /// </summary>
        public static bool IsReferencedOnlyBy(IDocument inReferencingDocument, IDocument inDocument)
        {
            foreach (IDocument document in storeDocuments.Values)
                if (document != inReferencingDocument)
                    foreach (IDocumentReference reference in document.References)
                        if (IsReferenceTo(reference, inDocument))
                            return false;
            return true;
        }

        /// <summary>
        /// Only raises DocumentClosing with the compulsory flag; the store itself is not changed
        /// here.
        /// </summary>
        public static void CloseDocument(IDocument inDocument, bool inIsCompulsory)
        {
            if(DocumentClosing != null)
            {
                DocumentClosingEventArgs eventArgs = new DocumentClosingEventArgs(inDocument, inIsCompulsory);
                DocumentClosing(null, eventArgs);
            }
         }

        /// <summary>
        /// Requires the document to be in the store. If another document is being edited, that one
        /// becomes the previous document and its editing is ended first. The switch is recorded for
        /// undo while a PDM sequence runs, then the document and listeners are notified.
        /// </summary>
        public static void StartDocumentEditing(IDocument inPreviousDocument, IDocument inDocument)
        {
            CheckDocumentIsInStore(inDocument);
            if (editedDocument != null)
            {
                inPreviousDocument = editedDocument;
                EndDocumentEditing(inDocument);
            }

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
                pdmClient.UndoManager.AddAction(new SetFieldAction<IDocument>(editedDocument, inDocument, delegate (IDocument val) { editedDocument = val; }));
            editedDocument = inDocument;

            inDocument.NotifyEditingStarted(inPreviousDocument);

            if (DocumentEditingStarted != null)
                DocumentEditingStarted(null, new DocumentEventArgs(editedDocument));
        }

        /// <summary>
        /// Does nothing when no document is edited. It raises DocumentEditingEnding, then refuses
        /// to switch to a different non-null document while an editing context document is set.
        /// </summary>
        public static void EndDocumentEditing(IDocument inNextDocument)
        {
            if (editedDocument == null)
                return;

            if (DocumentEditingEnding != null)
                DocumentEditingEnding(null, new DocumentEventArgs(editedDocument));

            if (editingContextDocument != null && editingContextDocument != inNextDocument && inNextDocument != null)
                throw new Exception($"Edited document cannot be changed while there is an editing context document. Current: {editingContextDocument.Name} Next: {inNextDocument?.Name.ToString() ?? "null"}");

            // NotifyEditingEnded is called only if the PDM client still considers the edited
            // document alive; the field is cleared either way.
            if (PdmClientStore.CurrentPdmClient.IsDocumentAlive(editedDocument))
                editedDocument.NotifyEditingEnded(inNextDocument);

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
                pdmClient.UndoManager.AddAction(new SetFieldAction<IDocument>(editedDocument, null, delegate (IDocument val) { editedDocument = val; }));
            editedDocument = null;
        }

        /// <summary>
        /// Switches on the undo manager of every stored document that has one and is inactive,
        /// unless new undo managers are currently held deactivated.
        /// </summary>
        internal static void ActivateDocumentUndoManagers()
        {
            if (DocumentBase.NewUndoManagerDeactivatorCount != 0)
                return;

            foreach (IDocument document in storeDocuments.Values)
                if (document != null)
                {
                    UndoManager undoManager = document.UndoManager;
                    if (undoManager != null && !undoManager.IsActive)
                        undoManager.IsActive = true;
                }
        }

        public static void CheckIntegrity()
        {
        }
    }
}
