using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Represents a reference from a <see cref="DocumentBase"/> to another document, known by its
	/// PDM identifier and file; the target is found again in the document store when first asked for.
	/// </summary>
	public sealed class DocumentBaseReference : IDocumentReference
	{
		/// <summary>
		/// Creates a reference to a target.
		/// </summary>
		/// <param name="inOwner"> referencing document</param>
		/// <param name="inTarget"> referenced document</param>
		/// <param name="inId"> identifier of the reference in its owner</param>
		public DocumentBaseReference(DocumentBase inOwner, IDocument inTarget, int inId)
		{
			owner = inOwner;
			id = inId;
			Target = inTarget;
		}
		/// <summary>
		/// Creates a copy for another owner.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		/// <param name="inOwner"> referencing document</param>
		public DocumentBaseReference(DocumentBaseReference inOriginal, DocumentBase inOwner)
		{
			owner = inOwner;
			id = inOriginal.id;
			target = inOriginal.target;
			targetPdmDocumentId = inOriginal.targetPdmDocumentId;
			targetFileFullName = inOriginal.targetFileFullName;
			isDependence = inOriginal.isDependence;
			isSynchronization = inOriginal.isSynchronization;
			targetModificationId = inOriginal.targetModificationId;
			hasTargetBeenReplaced = inOriginal.hasTargetBeenReplaced;
		}
		/// <summary>
		/// Reads a reference.
		/// </summary>
		/// <param name="inReader"> reader</param>
		/// <param name="inParent"> referencing document, or null</param>
		public DocumentBaseReference(IReader inReader, object inParent)
		{
			owner = inParent as DocumentBase;
			id = inReader.ReadInt32();
			Persistence.ReadStringNull(inReader, ref targetPdmDocumentId);
			Persistence.ReadStringNull(inReader, ref targetFileFullName);
			isDependence = inReader.ReadBoolean();
			isSynchronization = inReader.ReadBoolean();
			targetModificationId = inReader.ReadInt32();
		}

		/// <summary>
		/// Gets the referencing document.
		/// </summary>
		public DocumentBase Owner => owner;
		/// <summary>
		/// Gets the identifier of the reference in its owner.
		/// </summary>
		public int Id => id;
		/// <summary>
		/// Indicates whether the target is known.
		/// </summary>
		public bool IsResolved => target != null;
		/// <summary>
		/// Indicates whether the target was looked for in vain.
		/// </summary>
		public bool FailsResolving => failsResolving;

		/// <summary>
		/// Gets or sets the target; it is looked for in the document store by its PDM identifier
		/// when first asked for, null when not found.
		/// </summary>
		public IDocument Target
		{
			get
			{
				if (target == null && !failsResolving && targetPdmDocumentId != null)
				{
					target = DocumentStore.SearchDocument(targetPdmDocumentId);
					failsResolving = target == null;
				}
				return target;
			}
			set
			{
				target = value;
				failsResolving = false;
				if (value != null)
				{
					targetPdmDocumentId = value.PdmDocumentId;
					targetFileFullName = value.FileFullName;
					targetModificationId = value.ModificationId;
				}
			}
		}
		public string TargetFileFullName
		{
			get { return targetFileFullName; }
			set { targetFileFullName = value; }
		}
		/// <summary>
		/// Gets or sets the PDM identifier of the target; setting it forgets the target found.
		/// </summary>
		public string TargetPdmDocumentId
		{
			get { return targetPdmDocumentId; }
			set
			{
				Unresolve();
				targetPdmDocumentId = value;
			}
		}
		public bool IsDependence
		{
			get { return isDependence; }
			set { isDependence = value; }
		}
		public bool IsSynchronization
		{
			get { return isSynchronization; }
			set { isSynchronization = value; }
		}
		public bool HasTargetBeenReplaced
		{
			get { return hasTargetBeenReplaced; }
			set { hasTargetBeenReplaced = value; }
		}
		/// <summary>
		/// Gets the modification identifier the target had when last seen.
		/// </summary>
		public int TargetModificationId => targetModificationId;
		public bool IsTargetModificationDetectable => IsResolved;
		/// <summary>
		/// Indicates whether the target was modified since last seen.
		/// </summary>
		public bool IsTargetModificationDetected => IsResolved && target.ModificationId != targetModificationId;

		/// <summary>
		/// Records the modification identifier the target has now.
		/// </summary>
		public void UpdateTargetModificationDetection()
		{
			if (IsResolved)
			{
				targetModificationId = target.ModificationId;
			}
		}
		/// <summary>
		/// Forgets the target found, to look for it again.
		/// </summary>
		public void Unresolve()
		{
			target = null;
			failsResolving = false;
		}
		/// <summary>
		/// Sets the PDM identifier of the target, keeping the target found.
		/// </summary>
		public void SetTargetPdmDocumentIdRaw(string inTargetPdmDocumentId)
		{
			targetPdmDocumentId = inTargetPdmDocumentId;
		}
		/// <inheritdoc />
		public IDocumentReference Clone(IDocument inDocument)
		{
			return new DocumentBaseReference(this, (DocumentBase)inDocument);
		}
		/// <inheritdoc />
		public void Write(IWriter inWriter)
		{
			inWriter.Write(id);
			Persistence.WriteStringNull(targetPdmDocumentId, inWriter);
			Persistence.WriteStringNull(targetFileFullName, inWriter);
			inWriter.Write(isDependence);
			inWriter.Write(isSynchronization);
			inWriter.Write(targetModificationId);
		}

		#region Private

		private DocumentBase owner;
		private int id;
		private IDocument target;
		private bool failsResolving;
		private string targetPdmDocumentId;
		private string targetFileFullName;
		private bool isDependence;
		private bool isSynchronization;
		private int targetModificationId;
		private bool hasTargetBeenReplaced;

		#endregion
	}
}
