/*
 * Identifies a virtual instance of a family document revision by three parts: the family's minor
 * revision id, an instance signature and a sub-instance index. It poses as a MinorRevisionId whose
 * base parts are left empty. GetIdentifyingString writes a prefix and then fields split by fixed
 * markers, and ParseIdentifyingString cuts that text apart and rebuilds the signature from its
 * type and value lists. Equality and hashing use the family id and the signature reference only.
 * Members for the object id, major revision and revision indexes throw.
 */
using System;

using ZalsaNia.Kernel.TX.Families;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections;


namespace ZalsaNia.Kernel.TX.Pdm
{
  public sealed class VirtualInstanceRevisionId : MinorRevisionId
  {
    /// <summary>
    /// The base receives empty ids, because the identifying data lives in this class's own fields.
    /// </summary>
    internal VirtualInstanceRevisionId( MinorRevisionId inFamilyMinorRevisionId, DocumentInstanceSignature inInstanceSignature, int inSubInstanceIndex )
    : base( MinorRevisionId.Empty, PdmObjectId.Empty )
    {
      this.familyMinorRevisionId = inFamilyMinorRevisionId;
      this.instanceSignature = inInstanceSignature;
      this.subInstanceIndex = inSubInstanceIndex;
    }

    internal VirtualInstanceRevisionId( IReader inReader )
    : base( MinorRevisionId.Empty, PdmObjectId.Empty )
    {
      // Instances are never built from a reader; the text form goes through ParseIdentifyingString
      // instead.
      throw new Exception( "VirtualInstanceRevisionId(IReader inReader) should never be called." );
    }

    /// <summary>
    /// Empty has a null signature and a sub-instance index of -1.
    /// </summary>
    public static readonly VirtualInstanceRevisionId Empty = new VirtualInstanceRevisionId( Pdm.MinorRevisionId.Empty, null, -1 );

    public MinorRevisionId FamilyMinorRevisionId { get { return this.familyMinorRevisionId; } }

    public DocumentInstanceSignature DocumentInstanceSignature   { get { return this.instanceSignature; } }

    public int SubInstanceIndex { get { return this.subInstanceIndex; } }
    
    /// <summary>
    /// Uses ==, so any instance with an empty family id and a null signature counts as empty,
    /// whatever its sub-instance index.
    /// </summary>
    public override bool IsEmpty  { get { return this  ==  VirtualInstanceRevisionId.Empty; } }

    public override PdmObjectId ObjectId  { get { throw new Exception( "Not relevant to this class." ); } }

    public override MajorRevisionId MajorRevisionId  { get { throw new Exception( "Not relevant to this class." ); } }

    public override Int16 MajorRevisionIndex  { get { throw new Exception( "Not relevant to this class." ); } }

    public override Int16 MinorRevisionIndex  { get { throw new Exception( "Not relevant to this class." ); } }

    public static bool IsVirtualInstance( string inDocumentId )
    {
      if ( inDocumentId == null )
      {
        return false;
      }
      // Only the prefix is checked; the rest of the string is not validated.
      return inDocumentId.StartsWith( virtualInstancePrefix );
    }

    /// <summary>
    /// Example: family "F", types [A, B], values [1, 2] and index 0 give "VirtualInstance:F
    /// &amp;@&amp; A |@| B |@|  &amp;@&amp; 1 |@| 2 |@|  &amp;@&amp; 0 &amp;@&amp; ". Every list
    /// item ends with StringSeparator, which GetStringList relies on. The signature must not be
    /// null.
    /// </summary>
    public override string GetIdentifyingString()
    {
      string lResult = virtualInstancePrefix;
      lResult += this.familyMinorRevisionId.GetIdentifyingString();
      lResult += VirtualInstanceRevisionId.MainSeparator;

      // Décomposition de l'instance signature.
      StringList lLST_Types = new StringList();
      StringList lLST_Values = new StringList();
      this.instanceSignature.GetDecomposition( lLST_Types, lLST_Values );

      foreach ( string t in lLST_Types )
      {
        lResult += t;
        lResult += VirtualInstanceRevisionId.StringSeparator;
      }
      lResult += VirtualInstanceRevisionId.MainSeparator;

      foreach ( string v in lLST_Values )
      {
        lResult += v;
        lResult += VirtualInstanceRevisionId.StringSeparator;
      }

      lResult += VirtualInstanceRevisionId.MainSeparator;
      lResult += this.subInstanceIndex.ToString();

      lResult += VirtualInstanceRevisionId.MainSeparator;

      return lResult;
    }

    public static VirtualInstanceRevisionId ParseIdentifyingString( string inIdentifyingString )
    {
      if ( inIdentifyingString == null )
      {
        return VirtualInstanceRevisionId.Empty;
      }
      // A null string, or one without the prefix, yields Empty rather than an error.
      string lString = inIdentifyingString;
      if ( !lString.StartsWith( virtualInstancePrefix ) )
      {
        return VirtualInstanceRevisionId.Empty;
      }
      int lStartIx = virtualInstancePrefix.Length;

      // Extract the first part : the familyMinorRevisionId
      string lNextString = GetNextString( lString, MainSeparator, ref lStartIx );
      // The family id's own text must not contain MainSeparator, or the fields after it are cut at
      // the wrong place.
      MinorRevisionId lFamilyMinorRevisionId = MinorRevisionId.ParseIdentifyingString( lNextString );

      // Extract the second part : the array of types.
      lNextString = GetNextString( lString, VirtualInstanceRevisionId.MainSeparator, ref lStartIx );
      StringList lLST_Types = GetStringList( lNextString );

      // Extract the third part : the array of values.
      lNextString = GetNextString( lString, VirtualInstanceRevisionId.MainSeparator, ref lStartIx );
      StringList lLST_Values = GetStringList( lNextString );

      // Extract the fourth part : the subInstanceIndex.
      lNextString = GetNextString( lString, VirtualInstanceRevisionId.MainSeparator, ref lStartIx );
      // Int32.Parse throws FormatException when this field is not an integer.
      int lSubInstanceIndex = Int32.Parse( lNextString );

      // Make the instance signature.
      DocumentInstanceSignature lDocumentInstanceSignature = DocumentInstanceSignature.MakeSignatureFromDecomposition( lLST_Types, lLST_Values );

      VirtualInstanceRevisionId lResult = new VirtualInstanceRevisionId( lFamilyMinorRevisionId, lDocumentInstanceSignature, lSubInstanceIndex );
      return lResult;
    }

    private static string GetNextString( string inString, string inSeparator, ref int ioStartIx )
    {
      // Returns the text from ioStartIx up to the next separator and moves ioStartIx just past it.
      // Example: in "A |@| B |@| " from 0, it returns "A" and sets ioStartIx to 6. A missing
      // separator makes IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
      int lSeparatorIx = inString.IndexOf( inSeparator, ioStartIx );
      string lResult = inString.Substring( ioStartIx, lSeparatorIx - ioStartIx );
      ioStartIx = lSeparatorIx + inSeparator.Length;
      return lResult;
    }

    private static StringList GetStringList( string inString )
    {
      int lStartIx = 0;
      StringList lLST_Result = new StringList();
      // Every item must end with StringSeparator. An empty string gives an empty list, and "A |@|
      // B |@| " gives [A, B].
      while ( lStartIx < inString.Length )
      {
        string lNextString = GetNextString( inString, StringSeparator, ref lStartIx );
        lLST_Result.Add( lNextString );
      }
      return lLST_Result;
    }

    public static bool operator ==( VirtualInstanceRevisionId inRevisionId1, VirtualInstanceRevisionId inRevisionId2 )
    {
      if ( ( ( object )inRevisionId1 ) == null )
      {
        if ( ( ( object )inRevisionId2 ) == null )
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        if ( ( ( object )inRevisionId2 ) == null )
        {
          return false;
        }
      }
      // The signatures are compared by reference, not by value, and the sub-instance index is
      // ignored.
      return ( inRevisionId1.FamilyMinorRevisionId  ==  inRevisionId2.FamilyMinorRevisionId ) 
          && ( ( object )inRevisionId1.DocumentInstanceSignature == ( object )inRevisionId2.DocumentInstanceSignature );  // ( ( object)x == ( object)null ) in case x overloads operator ==.
    }

    public static bool operator !=( VirtualInstanceRevisionId inRevisionId1, VirtualInstanceRevisionId inRevisionId2 ) 
    {
      if ( ( ( object )inRevisionId1 ) == null )
      {
        if ( ( ( object )inRevisionId2 ) == null ) 
        {
          return false;
        }
        else 
        {
          return true;
        }
      }
      else 
      {
        if ( ( ( object )inRevisionId2 ) == null ) 
        {
          return true;
        }
      }
      // The result is exactly the negation of ==, including the null cases.
      return ( inRevisionId1.FamilyMinorRevisionId  !=  inRevisionId2.FamilyMinorRevisionId ) 
          || ( ( object )inRevisionId1.DocumentInstanceSignature != ( object )inRevisionId2.DocumentInstanceSignature );  // ( ( object )x == ( object )null ) in case x overloads operator ==.
    }

    public override string ToString()
    {
      // This omits the prefix and the sub-instance index, so it differs from the identifying
      // string and cannot be parsed back.
      return this.familyMinorRevisionId.ToString() + "," + this.instanceSignature.ToString();
    }

    public override bool Equals( object o ) 
    {
      return ( ( o is VirtualInstanceRevisionId ) && ( ( VirtualInstanceRevisionId )o == this ) );
    }
    
    /// <summary>
    /// Built from the same two parts that == uses, so instances that are equal share a hash.
    /// </summary>
    public override int GetHashCode() 
    {
      return this.FamilyMinorRevisionId.GetHashCode() ^ this.DocumentInstanceSignature.GetHashCode();
    }

    public int CompareTo( VirtualInstanceRevisionId inRevisionId )
    {
      // Orders by family id and then by the signature's own CompareTo, which, unlike ==, is not a
      // reference test. The sub-instance index is not considered.
      int lCompare = this.familyMinorRevisionId.CompareTo( inRevisionId.familyMinorRevisionId );
      if ( lCompare  !=  0 )
      {
        return lCompare;
      }
      return this.instanceSignature.CompareTo( inRevisionId.instanceSignature );
    }

    /// <summary>
    /// Changing these markers would stop strings written with the old markers from parsing.
    /// </summary>
    private const string virtualInstancePrefix = "VirtualInstance:";
    private const string MainSeparator = " &@& ";
    private const string StringSeparator = " |@| ";
    private MinorRevisionId familyMinorRevisionId;
    private DocumentInstanceSignature instanceSignature;
    private int subInstanceIndex;
  }
}
