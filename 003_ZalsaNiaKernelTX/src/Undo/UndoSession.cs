/*
 * Disposable scopes that control undo recording, meant to wrap a block of changes.
 * DocumentUndoManagerDeactivation switches one document's undo manager off and restores its
 * earlier state on Dispose. NewUndoManagerDeactivation only raises a shared counter in
 * DocumentBase. Both decrement that counter on Dispose and then call
 * DocumentStore.ActivateDocumentUndoManagers. DocumentUndoOptionalSequence opens a ghost sequence
 * only if the manager is closed, and on Dispose accepts, ends or undoes it depending on Terminate.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Undo
{
    /// <summary>
    /// Deactivation of document undo manager : does not record the following modifications in the undo sequences of document.
    /// </summary>
    public class DocumentUndoManagerDeactivation : IDisposable
    {
        private IDocument document;
        /// <summary>
        /// Saved only when both the document and its manager exist; Dispose checks the same
        /// condition before restoring it.
        /// </summary>
        private bool wasUndoManagerActive;

        public DocumentUndoManagerDeactivation(IDocument ioDocument)
        {
            document = ioDocument;

            if (document != null && document.UndoManager != null)
            {
                wasUndoManagerActive = ioDocument.UndoManager.IsActive;
                // While IsActive is false, UndoManager.AddAction returns at once, so no action is
                // recorded.
                ioDocument.UndoManager.IsActive = false;
            }

            // Incremented even when there is no document or manager, so it stays paired with the
            // unconditional decrement in Dispose.
            DocumentBase.IncrementNewUndoManagerDeactivatorCount();
        }

        public void Dispose()
        {
            if (document != null && document.UndoManager != null)
                document.UndoManager.IsActive = wasUndoManagerActive;

            DocumentBase.DecrementNewUndoManagerDeactivatorCount();
            // Runs after the restore and the decrement, so it sees the lowered count.
            DocumentStore.ActivateDocumentUndoManagers();
        }
    }

    /// <summary>
    /// Deactivation of any undo manager (document undo manager or pdm undo manager for instance) : does not record the following modifications in any undo sequence.
    /// </summary>
    public class NewUndoManagerDeactivation : IDisposable
    {
        public NewUndoManagerDeactivation()
        {
            // Touches no specific manager; only the shared counter changes.
            DocumentBase.IncrementNewUndoManagerDeactivatorCount();
        }

        public void Dispose()
        {
            DocumentBase.DecrementNewUndoManagerDeactivatorCount();
            DocumentStore.ActivateDocumentUndoManagers();
        }
    }

    /// <summary>
    /// Optional start of an undo sequence for the document and its undo manager.
    /// </summary>
    public class DocumentUndoOptionalSequence : IDisposable
    {
        private IDocument document;
        /// <summary>
        /// True only when this scope opened the manager itself. When an outer caller already had it
        /// open, Dispose leaves the sequence alone.
        /// </summary>
        private bool isNewSequenceStarted;
        private bool isTerminated;
        private bool acceptsUndoSequence;

        public DocumentUndoOptionalSequence(IDocument inDocument, string inSequenceName)
        {
            if (inDocument == null)
                throw new Exception("Document must not be null (" + inSequenceName + ").");
            if (inDocument.UndoManager == null)
                throw new Exception("Document undoManager must not be null (" + inSequenceName + ", DocId : " + inDocument.PdmDocumentId + ").");

            document = inDocument;

            if (document.UndoManager.IsOpen == false)
            {
                // Opens a ghost sequence (second argument true). UndoManager.Open first discards
                // any redo groups after the current one, then adds a new current group.
                document.UndoManager.Open(inSequenceName, true);
                isNewSequenceStarted = true;
            }
            else
            {
                isNewSequenceStarted = false;
            }
        }

        /// <summary>
        /// Must be called before Dispose to keep the changes. True accepts the sequence; false just
        /// ends it.
        /// </summary>
        public void Terminate(bool inAcceptsUndoSequence)
        {
            acceptsUndoSequence = inAcceptsUndoSequence;
            isTerminated = true;
        }

        public void Dispose()
        {
            if (isNewSequenceStarted)
            {
                if (isTerminated)
                {
                    if (acceptsUndoSequence)
                    {
                        // Reads CurrentGroup at dispose time, so the group opened here must still
                        // be current.
                        UndoSequence.Accept(document.UndoManager.CurrentGroup.Sequence);
                    }
                    else
                    {
                        UndoSequence.End(document.UndoManager.CurrentGroup.Sequence);
                    }
                }
                else
                {
                    // Reached when Terminate was never called, for example when an exception
                    // leaves the block. The whole sequence is undone, rolling back the recorded
                    // changes.
                    UndoSequence.Undo(document.UndoManager.CurrentGroup.Sequence);
                }
            }
        }
    }
}
