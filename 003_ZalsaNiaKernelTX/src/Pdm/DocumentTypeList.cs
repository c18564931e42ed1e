/*
 * Gives a named, serializable list of document types, whose empty, capacity and copy constructors
 * pass straight through to the base list.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.TX.Pdm
{
  [Serializable]
  public sealed class DocumentTypeList : List<IDocumentType>
  {
    public DocumentTypeList()
    {
    }

    public DocumentTypeList( Int32 inCapacity )
    : base( inCapacity )
    {
    }

    public DocumentTypeList( DocumentTypeList inOriginal )
    : base( inOriginal, false )
    {
    }
  }
}
