/*
 * Records, for each generic document id, the id of its instance document and that instance's major
 * and minor revision texts, without holding any documents. Entries are added once and looked up by
 * generic document or by its id. Lookups report a missing entry with null or false.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Families
{
    public sealed class InstanceIdsDictionary
    {
        /// <summary>
        /// Value stored per generic document: the instance's document id and its two revision
        /// texts, kept exactly as passed to Add.
        /// </summary>
        private class InstanceHandle
        {
            public string PdmDocumentId;
            public string MajorRevisionText;
            public string MinorRevisionText;

            public InstanceHandle(string inPdmDocumentId, string inMajorRevisionText, string inMinorRevisionText)
            {
                this.PdmDocumentId = inPdmDocumentId;
                this.MajorRevisionText = inMajorRevisionText;
                this.MinorRevisionText = inMinorRevisionText;
            }
        }

        private Dictionary<string, InstanceHandle> dictionary; // maps PdmDocumentId of the generic document to PdmDocumentId of a instance and to its revision

        public InstanceIdsDictionary()
        {
            this.dictionary = new Dictionary<string, InstanceHandle>();
        }

        /// <summary>
        /// Dictionary.Add throws when the generic document id is already present, so each generic
        /// document can be recorded only once.
        /// </summary>
        public void Add(string inGenericDocumentId, string inInstanceDocumentId, string inMajorRevisionText, string inMinorRevisionText)
        {
            InstanceHandle newHandle = new InstanceHandle(inInstanceDocumentId, inMajorRevisionText, inMinorRevisionText);
            this.dictionary.Add(inGenericDocumentId, newHandle);
        }

        /// <summary>
        /// A null document returns null without a lookup; otherwise the search goes by the
        /// document's PdmDocumentId.
        /// </summary>
        public string SearchInstanceDocumentId(IDocument inGenericDocument)
        {
            if (inGenericDocument == null) return null;
            return SearchInstanceDocumentId(inGenericDocument.PdmDocumentId);
        }

        public string SearchInstanceDocumentId(string inGenericDocumentId)
        {
            InstanceHandle handle;
            if(!this.dictionary.TryGetValue(inGenericDocumentId, out handle))
            {
                return null;
            }
            return handle.PdmDocumentId;
        }

        /// <summary>
        /// Both out values are set to null before any check, so callers see null texts whenever the
        /// method returns false, including for a null document.
        /// </summary>
        public bool SearchInstanceRevisionTexts(IDocument inGenericDocument, out string outMajorRevisionText, out string outMinorRevisionText)
        {
            outMajorRevisionText = null;
            outMinorRevisionText = null;
            if (inGenericDocument == null) return false;
            return SearchInstanceRevisionTexts(inGenericDocument.PdmDocumentId, out outMajorRevisionText, out outMinorRevisionText);
        }

        /// <summary>
        /// Both texts are copied out of the stored handle only when the id is found; otherwise they
        /// stay null and the result is false.
        /// </summary>
        public bool SearchInstanceRevisionTexts(string inGenericDocumentId, out string outMajorRevisionText, out string outMinorRevisionText)
        {
            outMajorRevisionText = null;
            outMinorRevisionText = null;
            InstanceHandle handle;
            if(!this.dictionary.TryGetValue(inGenericDocumentId, out handle))
            {
                return false;
            }
            outMajorRevisionText = handle.MajorRevisionText;
            outMinorRevisionText = handle.MinorRevisionText;
            return true;
        }
    }
}
