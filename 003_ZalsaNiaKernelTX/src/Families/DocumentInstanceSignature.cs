/*
 * Holds the signature that identifies one instance of a document: a code string plus an optional
 * list of instance substitutions. The signature can be read from an IReader and written to an
 * IWriter, and the reading constructor also accepts the older code encoding used in files before
 * version 7.12.80. It can also be split into parallel driver-name and driver-value lists and
 * rebuilt from them. GetDecomposition produces that flat form and MakeSignatureFromDecomposition
 * rebuilds a signature from it. Equals and GetHashCode both work through the same decomposition,
 * so equal signatures hash alike, and CompactDecomposition packs a decomposition into fewer,
 * length-bounded entries.
 */
using System;
using System.Linq;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Families
{
    [Serializable]
    public sealed class DocumentInstanceSignature : IEquatable<DocumentInstanceSignature>, IWritable, IComparable<DocumentInstanceSignature>
    {
        #region Constructors

        /// <summary>
        /// A null code is stored as an empty string, so the code is not null after this
        /// constructor. The substitution list is kept as given, including null, which the other
        /// members treat as having no substitutions.
        /// </summary>
        public DocumentInstanceSignature(String inCode, InstanceSubstitutionList inSubstitutions)
        {
            if (inCode != null) this.code = inCode;
            else this.code = String.Empty;
            this.substitutions = inSubstitutions;
        }

        public DocumentInstanceSignature(IReader inReader)
        {
            this.code = String.Empty;
            // Files written before version 7.12.80 stored the code as a nullable string, so a
            // stored null is turned back into an empty string. Newer files hold a plain string.
            if (inReader.FileVersion.IsBefore(7, 12, 80))
            {
                Persistence.ReadStringNull(inReader, ref this.code);
                if (this.code == null) this.code = String.Empty;
            }
            else
            {
                this.code = inReader.ReadString();
            }
            // A boolean written by Write tells whether a substitution list follows; when it is
            // false the list stays null.
            if (inReader.ReadBoolean())
            {
                this.substitutions = new InstanceSubstitutionList(inReader, null);
            }
        }

        /// <summary>
        /// When the original's code is null, the code keeps its field default of empty. A new list
        /// object is built from the original's substitutions, so the copy does not hold the same
        /// list instance.
        /// </summary>
        public DocumentInstanceSignature(DocumentInstanceSignature inOriginal)
        {
            if (inOriginal.code != null) this.code = inOriginal.code;
            if (inOriginal.substitutions != null) this.substitutions = new InstanceSubstitutionList(inOriginal.substitutions);
        }
        #endregion

        #region Public methods
        public String Code
        {
            get { return this.code; }
            set
            {
                // Rejecting null keeps the rule that the constructors set up, that the code is
                // never null; assign an empty string to clear it.
                if (value == null) throw new System.ArgumentNullException();
                this.code = value;
            }
        }

        public InstanceSubstitutionList Substitutions
        {
            get { return this.substitutions; }
            set { this.substitutions = value; }
        }

        /// <summary>
        /// Returns true as soon as any substitution reports IsGeometric; a null list gives false.
        /// </summary>
        public bool ContainsGeometricDriver
        {
            get
            {
                if (this.substitutions == null) return false;
                foreach (InstanceSubstitution sub in this.substitutions)
                {
                    if (sub.IsGeometric) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A signature counts as empty only when its code is empty and its substitution list is
        /// null or has no items.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (!String.IsNullOrEmpty(this.code)) return false;
                if (this.substitutions != null && this.substitutions.Count > 0) return false;
                return true;
            }
        }

        /// <summary>
        /// Both output lists are cleared first and then filled in step. A non-empty code adds an
        /// entry named "$Code", then each substitution appends its own pairs in list order. An
        /// empty code leaves no "$Code" entry, and an empty signature gives two empty lists.
        /// </summary>
        public void GetDecomposition(StringList outDriverNames, StringList outDriverValues)
        {
            outDriverNames.Clear();
            outDriverValues.Clear();
            if (this.code != String.Empty)
            {
                outDriverNames.Add("$Code");
                outDriverValues.Add(this.code);
            }
            if (this.substitutions != null)
            {
                foreach (InstanceSubstitution sub in this.substitutions)
                {
                    sub.GetDecomposition(outDriverNames, outDriverValues);
                }
            }
        }

        /// <summary>
        /// Rebuilds a signature from parallel name and value lists, which must have matching
        /// counts. A "$Code" entry sets the code, and a later one replaces an earlier one. Any
        /// other pair is tried first as a local substitution (prefix "LSO_"), then as a global one
        /// (prefix "GSO_"), and otherwise parsed as a basic substitution. The list is created only
        /// when a substitution is about to be added, so input holding only "$Code" gives a null
        /// list.
        /// </summary>
        public static DocumentInstanceSignature MakeSignatureFromDecomposition(StringList inDriverNames, StringList inDriverValues)
        {
            String code = String.Empty;
            InstanceSubstitutionList substitutions = null;
            // Ids of substitutions already built. One substitution can span several name/value
            // pairs, and this list makes sure it is built once, at its first pair, while its later
            // pairs are passed over.
            IntList substitutionIds = new IntList();
            for (int ix = 0; ix < inDriverNames.Count; ix++)
            {
                String driverName = inDriverNames[ix];
                String driverValue = inDriverValues[ix];
                if (driverName == "$Code")
                {
                    code = driverValue;
                }
                else
                {
                    SubstitutableOperationInstanceSubstitution newLocalSubstitution;
                    SubstitutableOperationInstanceSubstitution newGlobalSubstitution;
                    if (MakeSubstitutableOperationSubstitutionFromDecomposition(true, ix, inDriverNames, inDriverValues, substitutionIds, out newLocalSubstitution))
                    {
                        // A true result with a null substitution means the pair belongs to a
                        // substitution that was already built, so nothing is added.
                        if (newLocalSubstitution != null)
                        {
                            if (substitutions == null) substitutions = new InstanceSubstitutionList(inDriverNames.Count);
                            substitutions.Add(newLocalSubstitution);
                        }
                    }
                    else if (MakeSubstitutableOperationSubstitutionFromDecomposition(false, ix, inDriverNames, inDriverValues, substitutionIds, out newGlobalSubstitution))
                    {
                        if (newGlobalSubstitution != null)
                        {
                            if (substitutions == null) substitutions = new InstanceSubstitutionList(inDriverNames.Count);
                            substitutions.Add(newGlobalSubstitution);
                        }
                    }
                    else
                    {
                        if (substitutions == null) substitutions = new InstanceSubstitutionList(inDriverNames.Count);
                        InstanceSubstitution base1 = BasicInstanceSubstitution.ParseDriverValue(driverName, driverValue);
                        substitutions.Add(base1);
                    }
                }
            }
            DocumentInstanceSignature signature = new DocumentInstanceSignature(code, substitutions);
            return signature;
        }

        /// <summary>
        /// Recognises names made of the prefix, a numeric id, an underscore and the rest. For
        /// example, "LSO_12_Depth" with a local search has a prefix of length 4, finds the next '_'
        /// at index 6 and takes the id "12" from Substring(4, 2). It returns true when the pair is
        /// handled, either by building the substitution for a new id or by finding that id already
        /// recorded, in which case the out value is null. It returns false when the prefix or the
        /// separator is missing.
        /// </summary>
        public static bool MakeSubstitutableOperationSubstitutionFromDecomposition(bool inSearchesLocal, int inIx, StringList inDriverNames, StringList inDriverValues, IntList ioSubstitutionIds, out SubstitutableOperationInstanceSubstitution outNewSubstitution)
        {
            outNewSubstitution = null;
            int subId;
            String preTag = inSearchesLocal ? "LSO_" : "GSO_";
            String driverName = inDriverNames[inIx];
            String driverValue = inDriverValues[inIx];
            if (driverName.StartsWith(preTag))
            {
                int idIx = preTag.Length;
                int sepIx = driverName.IndexOf('_', idIx);
                if (sepIx != -1)
                {
                    String idString = driverName.Substring(idIx, sepIx - idIx);

                    // Any exception from parsing the id or from building the substitution is
                    // swallowed and the method returns false, so the caller moves on to the next
                    // kind of substitution.
                    try
                    {
                        subId = Int32.Parse(idString);
                        if (ioSubstitutionIds.Contains(subId)) return true; // already done
                        ioSubstitutionIds.Add(subId);
                        if (inSearchesLocal)
                            outNewSubstitution = LocalSubstitutableOperationInstanceSubstitution.MakeSubstitutionFromDecomposition(subId, inDriverNames, inDriverValues);
                        else
                            outNewSubstitution = GlobalSubstitutableOperationInstanceSubstitution.MakeSubstitutionFromDecomposition(subId, inDriverNames, inDriverValues);
                        return true; // handled
                    }
                    catch { }
                }
            }
            return false;   // not handled
        }

        /// <summary>
        /// The code comes first, even when it is empty, followed by one display string per
        /// substitution.
        /// </summary>
        public StringList GetDisplayStrings()
        {
            StringList displayStrings = new StringList();
            if (this.code != null) displayStrings.Add(this.code);
            if (this.substitutions != null)
            {
                foreach (InstanceSubstitution sub in this.substitutions)
                {
                    displayStrings.Add(sub.GetDisplayString());
                }
            }
            return displayStrings;
        }

        /// <summary>
        /// Hashing the same decomposition that Equals compares keeps equal signatures at equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            StringList names = new StringList();
            StringList values = new StringList();
            this.GetDecomposition(names, values);
            return DocumentInstanceSignatureHashCodeBuilder.GetHashCodeFromDecomposition(names, values);
        }

        /// <summary>
        /// Joins consecutive pairs into chunks, adding a '/' after each name and each value. A new
        /// chunk starts once adding a pair would bring either the joined names or the joined values
        /// to 98 characters or more, and each chunk value gets a "T:" prefix. For example, names
        /// "A","B" with values "1","2" fit in one chunk, giving the name "A/B/" and the value
        /// "T:1/2/". Empty input gives empty outputs.
        /// </summary>
        public static void CompactDecomposition(StringList inDriverNames, StringList inDriverValues, StringList outDriverNames, StringList outDriverValues)
        {
            outDriverNames.Clear();
            outDriverValues.Clear();
            String newDriverName = String.Empty;
            String newDriverValue = String.Empty;
            for (int ix = 0; ix < inDriverNames.Count; ix++)
            {
                String driverName = inDriverNames[ix];
                String driverValue = inDriverValues[ix];
                if (newDriverName.Length + driverName.Length + 1 < 98 && newDriverValue.Length + driverValue.Length + 1 < 98)
                {
                    newDriverName += driverName + '/';
                    newDriverValue += driverValue + '/';
                }
                else
                {
                    outDriverNames.Add(newDriverName);
                    outDriverValues.Add("T:" + newDriverValue); // Always add the type explicitly for Tools because they are anyway
                    newDriverName = driverName + '/';           // not compatible because of value altering
                    newDriverValue = driverValue + '/';
                }
            }
            // Flushes the last chunk, which the loop always leaves pending.
            if (newDriverName.Length > 0 || newDriverValue.Length > 0)
            {
                outDriverNames.Add(newDriverName);
                outDriverValues.Add("T:" + newDriverValue); // Always add the type explicitly for Tools because they are anyway
            }
        }

        /// <summary>
        /// Produces "Code=" followed by the code, then each substitution's display string after a
        /// comma.
        /// </summary>
        public override String ToString()
        {
            String returnValue;
            if (this.code != null) returnValue = "Code=" + this.code;
            else returnValue = "Code=null";
            if (this.substitutions != null)
            {
                foreach (InstanceSubstitution sub in this.substitutions)
                {
                    returnValue += "," + sub.GetDisplayString();
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Tells whether this signature and another signature are equivalent
        /// </summary>
        public bool Equals(DocumentInstanceSignature inOther)
        {
            if (inOther == null) return false;
            // String == compares values, so these three checks together require equal codes, with
            // null matching only null.
            if (this.code == null && inOther.code != null) return false;
            if (this.code != null && inOther.code == null) return false;
            if (this.code != inOther.code) return false;
            // Both lists must be null or both non-null, so a null list and an empty list are not
            // equal even though they decompose alike. After that, the two decompositions are
            // compared names to names and values to values.
            if (this.substitutions == null && inOther.substitutions != null) return false;
            if (this.substitutions != null && inOther.substitutions == null) return false;
            StringList names1 = new StringList();
            StringList values1 = new StringList();
            StringList names2 = new StringList();
            StringList values2 = new StringList();
            this.GetDecomposition(names1, values1);
            inOther.GetDecomposition(names2, values2);
            bool result = names1.HasSameContent(names2) && values1.HasSameContent(values2);
            return result;
        }

        /// <summary>
        /// Writes the current format that the IReader constructor reads: the code, then a flag for
        /// whether a list follows, then the list.
        /// </summary>
        public void Write(IWriter inWriter)
        {
            inWriter.Write(this.code);
            inWriter.Write(this.substitutions != null);
            if (this.substitutions != null) this.substitutions.Write(inWriter);
        }

        /// <summary>
        /// Compares the current instance of DocumentInstanceSignature to another DocumentInstanceSignature and determines whether this instance precedes, follows or occurs in the same position in the sort order as the other DocumentInstanceSignature
        /// </summary>
        public int CompareTo(DocumentInstanceSignature inOther)
        {
            // Orders by code first, with a null code before any other, using string.CompareTo,
            // which is culture-sensitive. Then a null list sorts before a non-null one, a shorter
            // list before a longer one, and lists of equal length are compared item by item.
            if (this.code == null && inOther.Code != null) return -1;
            if (this.code != null && inOther.Code == null) return 1;
            int nComp;
            if (this.code != null)
            {
                nComp = this.code.CompareTo(inOther.code);
                if (nComp != 0) return nComp;
            }
            if (this.substitutions == null && inOther.substitutions == null) return 0;
            if (this.substitutions == null && inOther.substitutions != null) return -1;
            if (this.substitutions != null && inOther.substitutions == null) return 1;
            nComp = this.substitutions.Count.CompareTo(inOther.substitutions.Count);
            if (nComp != 0) return nComp;
            for (int ix = 0; ix < this.substitutions.Count; ix++)
            {
                InstanceSubstitution mySub = this.substitutions[ix];
                InstanceSubstitution otherSub = inOther.substitutions[ix];
                nComp = mySub.CompareTo(otherSub);
                if (nComp != 0) return nComp;
            }
            return 0;
        }
        #endregion

        #region Private
        private InstanceSubstitutionList substitutions;
        /// <summary>
        /// Starts as an empty string, which the copy constructor keeps when the original's code is
        /// null.
        /// </summary>
        private String code = String.Empty;
        #endregion
    }
}
