/*
 * Pairs generic documents with their instance documents. One pair may be marked as the main
 * instance and is held apart from the others, which are keyed by the generic document's
 * PdmDocumentId. Counting, lookup and every enumeration include the main pair, and enumerations
 * yield it first.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Families
{
    /// <summary>
    /// A generic document and its instance document, both set once in the constructor and only
    /// readable afterwards.
    /// </summary>
    public sealed class GenericInstancePair
    {
        private IDocument genericDocument;
        private IDocument instanceDocument;

        public GenericInstancePair(IDocument inGenericDocument, IDocument inInstanceDocument)
        {
            this.genericDocument = inGenericDocument;
            this.instanceDocument = inInstanceDocument;
        }

        public IDocument GenericDocument { get { return this.genericDocument; } }

        public IDocument InstanceDocument { get { return this.instanceDocument; } }
    }

    public sealed class InstanceDocumentsDictionary : IEnumerable<GenericInstancePair>
    {
        private Dictionary<string, GenericInstancePair> dictionary; // maps PdmDocumentId of the generic document to GenericInstancePair
        /// <summary>
        /// Kept outside the dictionary, so it needs no key and at most one can exist; it is null
        /// until a main instance is added.
        /// </summary>
        private GenericInstancePair mainInstance;

        public InstanceDocumentsDictionary()
        {
            this.dictionary = new Dictionary<string, GenericInstancePair>();
            this.mainInstance = null;
        }

        /// <summary>
        /// Counts the keyed pairs, plus one when a main instance is set.
        /// </summary>
        public int InstanceCount
        {
            get
            {
                int count = this.dictionary.Count;
                if (this.mainInstance != null) count++;
                return count;
            }
        }

        public IDocument MainInstanceGenericDocument
        {
            get
            {
                if (this.mainInstance == null) return null;
                return this.mainInstance.GenericDocument;
            }
        }

        public IDocument MainInstanceDocument
        {
            get
            {
                if (this.mainInstance == null) return null;
                return this.mainInstance.InstanceDocument;
            }
        }

        /// <summary>
        /// Yields the main instance's document first, then the others in the dictionary's
        /// enumeration order, which Dictionary does not define.
        /// </summary>
        public IEnumerable<IDocument> InstanceDocuments
        {
            get
            {
                if (this.mainInstance != null) yield return this.mainInstance.InstanceDocument;
                foreach (GenericInstancePair pair in this.dictionary.Values)
                {
                    yield return pair.InstanceDocument;
                }
            }
        }

        public IEnumerable<IDocument> GenericDocuments
        {
            get
            {
                if (this.mainInstance != null) yield return this.mainInstance.GenericDocument;
                foreach (GenericInstancePair pair in this.dictionary.Values)
                {
                    yield return pair.GenericDocument;
                }
            }
        }

        public void Clear()
        {
            this.mainInstance = null;
            this.dictionary.Clear();
        }

        /// <summary>
        /// A second main instance throws. For a non-main pair, Dictionary.Add throws when the
        /// generic document's id is already a key, so each generic document can be added only once
        /// outside the main slot.
        /// </summary>
        public void Add(IDocument inGenericDocument, IDocument inInstanceDocument, bool inIsMainInstance)
        {
            GenericInstancePair pair = new GenericInstancePair(inGenericDocument, inInstanceDocument);
            if (inIsMainInstance)
            {
                if (this.mainInstance != null) throw new Exception("Invalid instance dictionary: can't contain more than one main instance.");
                this.mainInstance = pair;
            }
            else
            {
                this.dictionary.Add(inGenericDocument.PdmDocumentId, pair);
            }
        }

        public IDocument SearchInstanceDocument(IDocument inGenericDocument)
        {
            if (inGenericDocument == null) return null;
            return SearchInstanceDocument(inGenericDocument.PdmDocumentId);
        }

        /// <summary>
        /// The main instance is checked first by comparing ids, then the keyed pairs; null is
        /// returned when neither matches.
        /// </summary>
        public IDocument SearchInstanceDocument(string inGenericDocumentId)
        {
            if (this.mainInstance != null && this.mainInstance.GenericDocument.PdmDocumentId == inGenericDocumentId) return this.mainInstance.InstanceDocument;
            GenericInstancePair pair;
            if (!this.dictionary.TryGetValue(inGenericDocumentId, out pair))
            {
                return null;
            }
            return pair.InstanceDocument;
        }

        /// <summary>
        /// Uses the same order as InstanceDocuments and GenericDocuments: the main pair first, then
        /// the keyed pairs.
        /// </summary>
        public IEnumerator<GenericInstancePair> GetEnumerator()
        {
            if (this.mainInstance != null) yield return this.mainInstance;
            foreach (GenericInstancePair pair in this.dictionary.Values)
            {
                yield return pair;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
