/*
 * Holds a target document together with the kind of link to it as an immutable value, and gives a
 * serializable list type to collect such links. The struct defines no equality or ordering of its
 * own.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm
{
  [Serializable]
  public sealed class DocumentLinkList : List<DocumentLink>
  {
    public DocumentLinkList()
    {
    }

    public DocumentLinkList( Int32 inCapacity )
    : base( inCapacity )
    {
    }

    public DocumentLinkList( DocumentLinkList inOriginal )
    : base( inOriginal, false )
    {
    }
  }

  [Serializable]
  public struct DocumentLink
  {
    private IDocument targetDocument;
    private DocumentLinkType linkType;

    public DocumentLink( IDocument inTargetDocument, DocumentLinkType inLinkType )
    {
      this.targetDocument = inTargetDocument;
      this.linkType = inLinkType;
    }

    /// <summary>
    /// Copies both fields, so the copy refers to the same target document object; the document
    /// itself is not duplicated.
    /// </summary>
    public DocumentLink( DocumentLink inOriginal )
    {
      this.targetDocument = inOriginal.targetDocument;
      this.linkType = inOriginal.linkType;
    }

    public IDocument TargetDocument  { get { return this.targetDocument; } }

    public DocumentLinkType LinkType  { get { return this.linkType; } }
  }
}
