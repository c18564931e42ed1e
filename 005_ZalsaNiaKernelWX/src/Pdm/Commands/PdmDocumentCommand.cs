/*
 * Base for menu commands that act on a Pdm document major revision rather than on the current
 * document. PdmDocumentCommandStore clones a registered command for a revision and sets that
 * revision through the internal setter, and CanInvoke checks it. InitializeInvokation opens the
 * revision's last valid minor revision document and raises its purge-forbidding count. OnClosed
 * lowers that count and asks the Pdm client to update when the active document changed. Compare
 * orders commands for menus.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System;
	using System.Collections.Generic;

	using ZalsaNia.Kernel.TX.Documents;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Menus;
	using ZalsaNia.Kernel.WX.Commands;

	public abstract class PdmDocumentCommand : MenuCommand, IComparer<PdmDocumentCommand>
	{
		/// <summary>
		/// Stays null until set; while null, CanInvoke returns false.
		/// </summary>
		private IDocumentMajorRevision documentMajorRevision = null;
		/// <summary>
		/// Document opened by InitializeInvokation; OnClosed decrements its purge-forbidding count
		/// and resets the field to null, so the decrement runs once per opening.
		/// </summary>
		private IDocument sourceDocument;

		public PdmDocumentCommand()
			: base()
		{
		}

		public IDocumentMajorRevision DocumentMajorRevision
		{
			get { return this.documentMajorRevision; }
			internal set { this.documentMajorRevision = value; }
		}

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		protected override bool NeedsActiveDocumentWindow
		{
			get { return false; }
		}

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected internal override CommandUndoType UndoType
		{
			get { return CommandUndoType.EndUndoSequence; }
		}

		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				if (this.documentMajorRevision == null)
					return false;

				// A revision is refused when its last minor revision is attached to an
				// analysis-only document; a missing minor revision or attachment does not block
				// it.
				IDocumentMinorRevision aDocumentMinorRevision =
					this.documentMajorRevision.GetLastDocumentMinorRevision();
				if (aDocumentMinorRevision != null)
				{
					if (aDocumentMinorRevision.AttachedDocument != null &&
						aDocumentMinorRevision.AttachedDocument.IsAnalyzedOnly)
					{
						return false;
					}
				}

				if (!this.documentMajorRevision.IsValidAndNotObsolete)
					return false;

				return true;
			}
		}

		protected override bool CreatesDocument
		{
			get
			{
				return true;
			}
		}

		protected internal override ContextGroup SupportedContextGroups
		{
			get
			{
				return ContextGroup.Cad | ContextGroup.Cam;
			}
		}

		protected internal override bool SupportsAnalysisOnlyMode
		{
			get
			{
				return true;
			}
		}

		protected override void TerminateInvokation()
		{
			// Ending with no current document when there was a previous one is treated as a
			// cancel, before the base cleanup runs.
			if ((Application.CurrentDocument == null) && (this.PreviousDocument != null))
			{
				this.NotifyCancel();
			}

			base.TerminateInvokation();
		}

		protected override bool InitializeInvokation(String inUndoPrefix, out string outFailureMessage)
		{
			if (!base.InitializeInvokation(inUndoPrefix, out outFailureMessage))
				return false;

			if (this.documentMajorRevision != null)
			{
				// Opening may yield null; then the count is not raised and OnClosed has nothing to
				// release.
				this.sourceDocument = this.documentMajorRevision.OpenLastValidMinorRevisionDocument();

				if (this.sourceDocument != null)
				{
					this.sourceDocument.IncrementPurgeForbiddingCount();
				}
			}

			return true;
		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			if (this.sourceDocument != null)
			{
				this.sourceDocument.DecrementPurgeForbiddingCount();
				this.sourceDocument = null;
			}

			// If the command leaves a different active document than the one before it ran, the
			// Pdm client is told to update its current document.
			if (Application.ActiveDocument != this.PreviousDocument)
			{
				PdmClientStore.CurrentPdmClient.UpdateCurrentDocument();
			}
		}

		public override Object Clone()
		{
			// The clone shares the same revision and source document objects, so it acts on the
			// same revision as the original.
			PdmDocumentCommand aClonedCommand = base.Clone() as PdmDocumentCommand;
			aClonedCommand.documentMajorRevision = this.documentMajorRevision;
			aClonedCommand.sourceDocument = this.sourceDocument;
			return aClonedCommand;
		}

		//this method is introduce for default behavior 
		public virtual Boolean CanInvokeOnMajorRevision(IDocumentMajorRevision inDocumentMajorRevision)
		{
			// The command is hidden for items in a read-only project that forbids modification; a
			// null revision or null item passes.
			if (inDocumentMajorRevision != null && inDocumentMajorRevision.DocumentItem != null)
			{
				if (inDocumentMajorRevision.DocumentItem.IsInReadOnlyProjectAndModificationNotAllowed)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Orders by context menu priority, then menu text, then full type name. For example,
		/// priorities 10 and 20 put the first command ahead; with equal priorities, the texts
		/// decide.
		/// </summary>
		public int Compare(PdmDocumentCommand x, PdmDocumentCommand y)
		{
			if (x == null)
				return -1;
			if (y == null)
				return -1;

			int aComparison = x.ContextMenuPriority.CompareTo(y.ContextMenuPriority);
			if (aComparison != 0)
				return aComparison;

			aComparison = x.MenuText.CompareTo(y.MenuText);
			if (aComparison != 0)
				return aComparison;

			return x.GetType().FullName.CompareTo(y.GetType().FullName);
		}
	}
}
