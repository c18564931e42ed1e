/*
 * Offers a choice among document revisions that the caller lists as id and name pairs; the fill
 * mode is fixed to Custom, so entries come from AddDocument, AddDocuments or SetDocuments.
 * AddDocument keeps the list ordered by Compare through a binary search, while the MinorRevisionId
 * property and IndexOf translate between ids and list entries. SelectedDocument resolves the
 * selection through the current PDM client and opens its latest minor revision.
 * SelectMemorizedDocument maps a stored config id back onto a listed revision of the same item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
    /// A DocumentEditBase associated to the PDM.
    /// It's able to find a document in the PDM with the memorized DocumentId
    /// and then be able to get it whenever we ask for.
    /// <value>
    /// Displayed text is sorted alphabetically
    /// </value>
	/// </summary>
	[ToolboxItem(true)]
	public class SortedPdmDocumentEdit : DocumentEditBase<MinorRevisionIdNamePair>
	{
		public SortedPdmDocumentEdit()
		{
			// Custom is the only mode the FillMode override accepts; any other value throws
			// NotSupportedException.
			FillMode = DocumentEditFillMode.Custom;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		public override DocumentEditFillMode FillMode
		{
			get { return base.FillMode; }
			set
			{
				if (value != DocumentEditFillMode.Custom)
					throw new NotSupportedException();
				base.FillMode = value;
			}
		}

		public IDocument SelectedDocument
		{
			// Returns null when nothing is selected, the id is empty, or the client gives no
			// latest revision; the document opened is the latest minor revision rather than the
			// stored one, and an UndoableException while opening also yields null.
			get
			{
				//No selected document
				if (Value == null)
					return null;

				IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

				//selectedDocument
				MinorRevisionId documentId = Value.MinorRevisionId;
				if ((documentId == null) || (documentId.IsEmpty))
					return null;

				MinorRevisionId updatedDocumentId = pdmClient.GetLatestMinorRevisionId(documentId);
				if ((updatedDocumentId == null) || (updatedDocumentId.IsEmpty))
					return null;

				try
				{
					return pdmClient.OpenDocument(updatedDocumentId);
				}
				catch (UndoableException)
				{
					return null;
				}
			}
		}

		public MinorRevisionId MinorRevisionId
		{
			get
			{
				MinorRevisionIdNamePair pair = Value;
				if (pair == null)
					return null;
                return pair.MinorRevisionId;
			}
			set
			{
				// Ids not in the list, null included, clear the selection instead of keeping the
				// old one.
				int index = IndexOf(value);
				if (index == -1)
				{
					Value = null;
					return;
				}

				MinorRevisionIdNamePair pair = Documents[index];
				Value = pair;
			}
		}

		public IEnumerable<MinorRevisionId> MinorRevisionIds
		{
			// Evaluated lazily, reading Documents when enumeration starts; null and empty ids are
			// skipped.
			get
			{
				IList<MinorRevisionIdNamePair> documents = Documents;
				if (documents == null)
					yield break;

				foreach (MinorRevisionIdNamePair pair in documents)
				{
                    MinorRevisionId minorRevisionId = pair.MinorRevisionId;
					if ((minorRevisionId == null) || (minorRevisionId.IsEmpty))
						continue;

					yield return minorRevisionId;
				}
			}
		}

		public override void Clear()
		{
			// Clears only the selection; the listed entries stay until SetDocuments replaces them.
			this.Value = null;
		}

		protected override bool IsNullOrEmpty(MinorRevisionIdNamePair inValue)
		{
			return (inValue == null) || (inValue.MinorRevisionId == null) || (inValue.MinorRevisionId.IsEmpty);
		}

		protected override MinorRevisionIdNamePair GetDocumentValue(MinorRevisionId inMinorRevisionId)
		{
			throw new NotImplementedException("Not usefull in DocumentEditFillMode.Custom mode");
		}

		protected override MinorRevisionId GetMinorRevisionId(MinorRevisionIdNamePair inDocumentValue)
		{
			return inDocumentValue.MinorRevisionId;
		}

		public void AddDocument(MinorRevisionId inMinorRevisionId, string inName)
		{
			// If Documents is not a ListWithEvents, the call adds nothing.
			ListWithEvents<MinorRevisionIdNamePair> documents = Documents as ListWithEvents<MinorRevisionIdNamePair>;
			if (documents == null)
				return;

			MinorRevisionIdNamePair newPair = new MinorRevisionIdNamePair(inMinorRevisionId, inName);
			// BinarySearch uses Compare, and a negative result is the complement of the insertion
			// point: a pair sorting between entries 0 and 1 yields -2, and ~(-2) = 1 places it
			// there. A pair equal to an existing one in name and id gives a non-negative index and
			// is not added again.
			int index = documents.BinarySearch(newPair, this);
			if (index < 0)
				documents.Insert(~index, newPair);
		}

		public void SetDocuments(MinorRevisionIdList inMinorRevisionIds)
		{
			// Replaces the whole list; the selected Value itself is not reset here.
			Documents.Clear();
			AddDocuments(inMinorRevisionIds);
		}

		public void AddDocuments(MinorRevisionIdList inMinorRevisionIds)
		{
			if (inMinorRevisionIds == null)
				return;

			MinorRevisionIdNamePairList existingPairs = new MinorRevisionIdNamePairList();
			// Unlike AddDocument, these pairs are appended in the order this list holds them, with
			// no binary search or duplicate check.
			existingPairs.Add(inMinorRevisionIds);
			int pairCount = existingPairs.Count;
			for (int i = 0; i < pairCount; i++)
			{
				MinorRevisionIdNamePair pair = existingPairs[i];
				if (pair == null)
					continue;

				this.Documents.Add(pair);
			}
		}

		protected override string GetDocumentName(MinorRevisionIdNamePair inDocumentValue)
		{
			return inDocumentValue.Name;
		}

		protected override MinorRevisionIdNamePair GetUpdatedDocumentValue(MinorRevisionIdNamePair inDocumentValue)
		{
			return inDocumentValue;
		}

		public virtual int IndexOf(MinorRevisionId inMinorRevisionId)
		{
			IList<MinorRevisionIdNamePair> documents = Documents;
			if (documents == null)
				return -1;

			if (inMinorRevisionId == null)
				return -1;

			// Scanning from the end means that when an id appears more than once, the last
			// matching index is returned.
			for (int i = documents.Count - 1; i >= 0; i--)
			{
				MinorRevisionIdNamePair documentValue = documents[i];
                if (documentValue != null && documentValue.MinorRevisionId.Equals(inMinorRevisionId))
					return i;
			}

			return -1;
		}

		public bool Contains(MinorRevisionId inMinorRevisionId)
		{
			int index = IndexOf(inMinorRevisionId);
            return index != -1;
		}

		/// <summary>
		/// Set memorized document, by using its id, as found in config.
        /// </summary>
		public void SelectMemorizedDocument(string inConfigDocumentId)
		{
			if (string.IsNullOrEmpty(inConfigDocumentId))
				return;

			//selectedDocument
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

			MinorRevisionId memorizedMinorRevisionId = pdmClient.GetMinorRevisionId(inConfigDocumentId);
			if ((memorizedMinorRevisionId == null) || (memorizedMinorRevisionId.IsEmpty))
				return;

			// The first listed revision that the client reports as belonging to the same item
			// becomes the selection; with no match the selection is left unchanged.
			foreach (MinorRevisionId minorRevisionId in MinorRevisionIds)
			{
				if ((minorRevisionId == null) || (minorRevisionId.IsEmpty))
					continue;

				if (pdmClient.AreRevisionsOfSameItem(memorizedMinorRevisionId, minorRevisionId))
				{
					MinorRevisionId = minorRevisionId;
					return;
				}
			}
		}

		#region IComparer<MinorRevisionIdNamePair>

		public override int Compare(MinorRevisionIdNamePair inFirst, MinorRevisionIdNamePair inSecond)
		{
            // Names are compared first; equal names fall back to the id, so distinct revisions
            // with the same name keep a fixed order and AddDocument does not treat them as
            // duplicates.
            int nameComparison = ZalsaNia.Kernel.SX.String.LogicalComparer.Compare(inFirst.Name, inSecond.Name);
            if (nameComparison != 0)
                return nameComparison;
            return inFirst.MinorRevisionId.CompareTo(inSecond.MinorRevisionId);
        }

		#endregion
	}
}
