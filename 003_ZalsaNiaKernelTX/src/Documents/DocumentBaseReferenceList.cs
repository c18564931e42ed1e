using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Documents
{
	public sealed class DocumentBaseReferenceList : List<DocumentBaseReference>
	{
		/// <summary>
		/// Creates an empty list.
		/// </summary>
		public DocumentBaseReferenceList()
		{
		}

		/// <summary>
		/// Creates an empty list with the specified capacity.
		/// </summary>
		public DocumentBaseReferenceList(int inCapacity) :
			base(inCapacity)
		{
		}

		/// <summary>
		/// Creates the list from an input stream.
		/// </summary>
		public DocumentBaseReferenceList(IReader inReader, IDocument inDocument) :
			base(inReader, inDocument)
		{
		}

		/// <summary>
		/// Creates a list linked to the specified document by looking up its content in the specified original list.
		/// </summary>
		public DocumentBaseReferenceList(DocumentBaseReferenceList inOriginal, IDocument inDocument) :
			base(inOriginal.Count)
		{
			foreach (DocumentBaseReference lOriginal in inOriginal)
			{
				// The cast throws if inDocument is not a DocumentBase; a null inDocument passes
				// through the cast unchanged.
				Add(new DocumentBaseReference(lOriginal, (DocumentBase)inDocument));
			}
		}

		/// <summary>
		/// Creates a list of DocumentBaseReference from an original list of DocumentReference containing only DocumentBaseReference objects, otherwise an exception is thrown.
		/// </summary>
		public DocumentBaseReferenceList(DocumentReferenceList inOriginal) :
			base(inOriginal.Count)
		{
			foreach (IDocumentReference lOriginal in inOriginal)
			{
				DocumentBaseReference lBaseReference = lOriginal as DocumentBaseReference;
				// Any element of another reference type aborts the whole conversion, leaving this
				// list partly filled.
				if (lBaseReference == null)
					throw new Exception("Invalid list of document references.");

				// Adds the same instance, not a copy, so both lists share their elements.
				Add(lBaseReference);
			}
		}

		/// <summary>
		/// Makes a copy of this list containing document references instead of document base references.
		/// </summary>
		public DocumentReferenceList MakeDocumentReferenceList()
		{
			DocumentReferenceList lList = new DocumentReferenceList(Count);
			foreach (IDocumentReference lItem in this)
			{
				// Shares the element instances with this list; only the list itself is new.
				lList.Add(lItem);
			}
			return lList;
		}

		/// <summary>
		/// Returns the index of the last document reference in this list that has the same target as inDocument.
		/// Or -1 if no such reference is found.
		/// </summary>
		public int IndexOf(IDocument inDocument)
		{
			// Searches from the end so the last match wins when a document appears more than once.
			for (int i = Count - 1; i >= 0; --i)
			{
				// Compares by reference identity, so a distinct object equal by value is not
				// matched; the casts to object bypass any == overload on the types.
				if ((object)this[i].Target == (object)inDocument)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Called while reading, once for each stored element, with the parent passed to the
		/// reading constructor.
		/// </summary>
		protected override DocumentBaseReference ReadNewObject(IReader inReader, object inParent)
		{
			return new DocumentBaseReference(inReader, inParent);
		}

		protected override void WriteObject(DocumentBaseReference inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}
	}
}
