/*
 * Pairs a classification document with a class id and a level index as an immutable value, and
 * gives a list type to hold several of them. Ordering compares document PDM ids first and class
 * ids second; the level index plays no part in ordering.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

using ZalsaNia.Kernel.TX.Classifications;

namespace ZalsaNia.Kernel.TX.Pdm
{
  [Serializable]
  public struct DocumentClassifying : IComparable<DocumentClassifying>
  {
    /// <summary>
    /// All three fields are at their defaults, which is exactly what IsEmpty tests, so
    /// default(DocumentClassifying) also counts as empty.
    /// </summary>
    public static readonly DocumentClassifying Empty = new DocumentClassifying( null, 0, 0 );

    private IClassificationDocument classificationDocument;
    private int classId;
    private int levelIx;

    public DocumentClassifying( IClassificationDocument inClassificationDocument, int inClassId, int inLevelIx )
    {
      this.classificationDocument = inClassificationDocument;
      this.classId = inClassId;
      this.levelIx = inLevelIx;
    }

    public DocumentClassifying( DocumentClassifying inOriginal )
    {
      this.classificationDocument = inOriginal.classificationDocument;
      this.classId = inOriginal.classId;
      this.levelIx = inOriginal.levelIx;
    }

    public IClassificationDocument ClassificationDocument  { get { return this.classificationDocument; } }

    public int ClassId  { get { return this.classId; } }

    public int LevelIx  { get { return this.levelIx; } }
    
    public bool IsEmpty { get { return ( this.classificationDocument == null ) && ( this.classId == 0 ) && ( this.levelIx == 0 ); } }

    /// <summary>
    /// Both values must carry a non-null document, because its PdmDocumentId is read directly.
    /// Example: for the same document with class ids 3 and 7, the 3 sorts first; for the same
    /// document and class with levels 0 and 2, the result is 0.
    /// </summary>
    public int CompareTo( DocumentClassifying other )
    {
      IClassificationDocument lOtherClassificationDocument = other.classificationDocument;
      int lCompare = this.classificationDocument.PdmDocumentId.CompareTo( lOtherClassificationDocument.PdmDocumentId );
      if ( lCompare != 0 )
      {
        return lCompare;
      }
      return this.classId.CompareTo( other.classId );
    }
  }

  [Serializable]
  public sealed class DocumentClassifyingList : List<DocumentClassifying>
  {
    public DocumentClassifyingList()
    {
    }

    public DocumentClassifyingList( Int32 inCapacity )
    : base( inCapacity )
    {
    }

    public DocumentClassifyingList( DocumentClassifyingList inOriginal )
    : base( inOriginal, false )
    {
    }
  }
}
