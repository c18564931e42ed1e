/*
 * Identifies one sub-instance of a virtual instance that branches from a family minor revision, as
 * the triple of family revision, instance id and sub-instance index. The base MinorRevisionId is
 * built from empty values, so the inherited object and revision accessors throw, and identity
 * rests only on the three own fields. GetIdentifyingString and ParseIdentifyingString convert to
 * and from a prefixed, separator-delimited text form. Equality, hashing and ordering all use the
 * same three fields.
 */
using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Represents the Revision Identifier of a part that branches in a family tree
  /// </summary>
  /// <disclaimer><para>
  /// This class  does not contain all the information necessary to point unambigously to an object
  /// in the database.
  /// Full information should contain a  "source" data base name (eg ZalsaNia 6.1,) and a "checkin DateTime"
  /// </para></disclaimer>
  /// 
  /// <remarks>
  /// The instance identifier contained in this class is meaningful only for the current revision
  /// Therefore, 2 different successive revisions might have the same instanceId...
  /// But should not occur between the Empty and the current *non-*empty revisions
  /// </remarks>
  [Serializable]
  public sealed class PrivateVirtualInstanceRevisionId : MinorRevisionId
  {
    /// <summary>
    /// IsEmpty compares against this instance with ==, so any id whose family revision equals
    /// MinorRevisionId.Empty and whose instance id and sub-index are both 0 also counts as empty.
    /// </summary>
    public static readonly PrivateVirtualInstanceRevisionId Empty = new PrivateVirtualInstanceRevisionId(MinorRevisionId.Empty, 0, 0);

    /// <summary>
    /// Ends every field of the identifying string, the last one included. The parser finds each
    /// field by searching for this separator, so the trailing one is what lets it find the
    /// sub-index.
    /// </summary>
    private const string MainSeparator = " &@& ";

    private MinorRevisionId familyMinorRevisionId;
    public MinorRevisionId FamilyMinorRevisionId => familyMinorRevisionId;

    private int instanceId;
    public int InstanceId => instanceId;

    private int subInstanceIndex;
    public int SubInstanceIndex => subInstanceIndex;

    /// <summary>
    /// Reports whether this revision corresponds to the NULL object in the system (Revision point to Object "0"
    /// </summary>
    public override bool IsEmpty => (this == PrivateVirtualInstanceRevisionId.Empty);

    /// <summary>
    /// This getter and the three after it always throw, so code that holds this type as a
    /// MinorRevisionId must not read them.
    /// </summary>
    public override PdmObjectId ObjectId
    {
      get { throw new Exception("Not relevant to this class."); }
    }

    public override MajorRevisionId MajorRevisionId
    {
      get { throw new Exception("Not relevant to this class."); }
    }

    public override short MajorRevisionIndex
    {
      get { throw new Exception("Not relevant to this class."); }
    }

    public override short MinorRevisionIndex
    {
      get { throw new Exception("Not relevant to this class."); }
    }

    /// <summary>
    /// The base gets empty values, and the real identity lives only in the three fields set here.
    /// </summary>
    internal PrivateVirtualInstanceRevisionId(MinorRevisionId inFamilyMinorRevisionId, int inInstanceId, int inSubInstanceIndex)
      : base(MinorRevisionId.Empty, PdmObjectId.Empty)
    {
      this.familyMinorRevisionId = inFamilyMinorRevisionId;
      this.instanceId = inInstanceId;
      this.subInstanceIndex = inSubInstanceIndex;
    }

    internal PrivateVirtualInstanceRevisionId(SX.IO.IReader inReader)
      : base(MinorRevisionId.Empty, PdmObjectId.Empty)
    {
      throw new Exception("PdmVirtualInstanceRevisionId(IReader inReader) should never be called.");
    }

    public static bool IsPrivateVirtualInstance(string inDocumentId)
    {
      if (inDocumentId == null) return false;
      return inDocumentId.StartsWith("PrivateVirtualInstance:");
    }

    /// <summary>
    /// Writes the prefix, then the family identifying string, instance id and sub-index, each
    /// followed by the separator. For example, family string F, instance 7 and sub-index 2 give
    /// "PrivateVirtualInstance:F &amp;@&amp; 7 &amp;@&amp; 2 &amp;@&amp; ".
    /// </summary>
    public override string GetIdentifyingString()
    {
      string ret = "PrivateVirtualInstance:";
      ret += this.familyMinorRevisionId.GetIdentifyingString();
      ret += MainSeparator;
      ret += this.instanceId.ToString();
      ret += MainSeparator;
      ret += this.subInstanceIndex.ToString();
      ret += MainSeparator;
      return ret;
    }

    /// <summary>
    /// Uses the same layout as GetIdentifyingString but stops after the instance id, with no
    /// trailing separator. With family F and instance 7 it yields "PrivateVirtualInstance:F
    /// &amp;@&amp; 7", which is how the identifying string of each of its sub-instances begins.
    /// </summary>
    public string GetDocumentIdInstancePrefix()
    {
      string ret = "PrivateVirtualInstance:";
      ret += this.familyMinorRevisionId.GetIdentifyingString();
      ret += MainSeparator;
      ret += this.instanceId.ToString();
      return ret;
    }

    /// <summary>
    /// Null or unprefixed input returns Empty. Otherwise it reads three separator-terminated fields
    /// in order, parsing the first as a MinorRevisionId and the other two as integers, so a
    /// malformed number makes int.Parse throw.
    /// </summary>
    public static PrivateVirtualInstanceRevisionId ParseIdentifyingString(string inIdentifyingString)
    {
      string ss = inIdentifyingString;
      if (ss == null) return PrivateVirtualInstanceRevisionId.Empty;
      if (!ss.StartsWith("PrivateVirtualInstance:")) return PrivateVirtualInstanceRevisionId.Empty;

      int startIndex = "PrivateVirtualInstance:".Length;
      string cuttedString = GetNextString(ss, MainSeparator, ref startIndex);
      MinorRevisionId minorRevisionId = MinorRevisionId.ParseIdentifyingString(cuttedString);

      cuttedString = GetNextString(ss, MainSeparator, ref startIndex);
      int instanceId = int.Parse(cuttedString);

      cuttedString = GetNextString(ss, MainSeparator, ref startIndex);
      int subInstanceIndex = int.Parse(cuttedString);

      PrivateVirtualInstanceRevisionId revisionId = new PrivateVirtualInstanceRevisionId(minorRevisionId, instanceId, subInstanceIndex);

      return revisionId;
    }

    /// <summary>
    /// Returns the text from ioStartIx up to the next separator and moves ioStartIx just past that
    /// separator. On "X &amp;@&amp; 7 &amp;@&amp; " starting at 0 it returns "X" and leaves
    /// ioStartIx at 6. If no separator follows, IndexOf gives -1 and Substring throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static string GetNextString(string inString, string inSeparator, ref int ioStartIx)
    {
      int index = inString.IndexOf(inSeparator, ioStartIx);
      string ret = inString.Substring(ioStartIx, index - ioStartIx);
      ioStartIx = index + inSeparator.Length;
      return ret;
    }

    /// <summary>
    /// The casts to object compare references, so the null checks do not call back into this
    /// operator. Two nulls are equal and one null is not; otherwise all three fields must match.
    /// </summary>
    public static bool operator ==(PrivateVirtualInstanceRevisionId inRevisionId1, PrivateVirtualInstanceRevisionId inRevisionId2)
    {
      if ((object)inRevisionId1 == null) 
      {
        if ((object)inRevisionId2 == null) 
          return true; 
        else 
          return false; 
      }
      else if ((object)inRevisionId2 == null) 
      {
        return false; 
      }
      return inRevisionId1.FamilyMinorRevisionId == inRevisionId2.FamilyMinorRevisionId
          && inRevisionId1.InstanceId == inRevisionId2.InstanceId
          && inRevisionId1.SubInstanceIndex == inRevisionId2.SubInstanceIndex;
    }

    public static bool operator !=(PrivateVirtualInstanceRevisionId inRevisionId1, PrivateVirtualInstanceRevisionId inRevisionId2)
    {
      if ((object)inRevisionId1 == null) 
      { 
        if ((object)inRevisionId2 == null) 
          return false; 
        else 
          return true; 
      }
      else if ((object)inRevisionId2 == null) 
      {
        return true;  
      }
      return inRevisionId1.FamilyMinorRevisionId != inRevisionId2.FamilyMinorRevisionId
          || inRevisionId1.InstanceId != inRevisionId2.InstanceId
          || inRevisionId1.SubInstanceIndex != inRevisionId2.SubInstanceIndex;
    }

    public override string ToString()
    {
      return this.familyMinorRevisionId.ToString() + "," + this.instanceId.ToString() + "_" + this.subInstanceIndex.ToString();
    }

    /// <summary>
    /// Delegates to ==, so value equality applies, and an argument of any other type gives false.
    /// </summary>
    public override bool Equals(object o)
    {
      return (o is PrivateVirtualInstanceRevisionId && this == (PrivateVirtualInstanceRevisionId)o);
    }

    public override int GetHashCode()
    {
      return this.FamilyMinorRevisionId.GetHashCode()
            ^ this.instanceId.GetHashCode()
            ^ this.subInstanceIndex.GetHashCode();
    }

    /// <summary>
    /// Orders by family revision first, then by instance id, then by sub-index.
    /// </summary>
    public int CompareTo(PrivateVirtualInstanceRevisionId inRevisionId)
    {
      int result = this.familyMinorRevisionId.CompareTo(inRevisionId.familyMinorRevisionId);
      if (result != 0) return result;
      result = this.instanceId.CompareTo(inRevisionId.instanceId);
      if (result != 0) return result;
      return this.subInstanceIndex.CompareTo(inRevisionId.subInstanceIndex);
    }
  }
}
