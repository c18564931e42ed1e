/*
 * Stores, for each document, its old and new target PDM document ids and a list of flags for the
 * redirections needed. These are kept in four parallel lists that stay in step by index.
 * AddRedirections appends one entry to every list, and GetRedirections reads them back at the same
 * index. The three inner lists are stored as passed, with no check of their lengths.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm
{
  // RedirectionSummary est un résumé des documents et des redirections à changer.
  // Dans cette classe, on ne fait que stocker les documents et les IDs.
  public sealed class RedirectionSummary
  {
    /// <summary>
    /// All four lists always have the same length, because they are only appended to together.
    /// </summary>
    private DocumentList documentsToModify;
    private List<StringList>  oldTargetPdmDocumentIds;
    private List<StringList>  newTargetPdmDocumentIds;
    private List<BoolList>    neededRedirections;

    public RedirectionSummary()
    {
      this.documentsToModify      = new DocumentList();
      this.oldTargetPdmDocumentIds  = new List<StringList>();
      this.newTargetPdmDocumentIds  = new List<StringList>();
      this.neededRedirections     = new List<BoolList>();
    }

    /// <summary>
    /// Because the lists are parallel, the document count is also the count of every other list.
    /// </summary>
    public Int32 Count
    {
      get
      {
        return this.documentsToModify.Count;
      }
    }

    public void AddRedirections( IDocument inDocumentToModify, StringList inOldTargetPdmDocumentIds, StringList inNewTargetPdmDocumentIds, BoolList inNeededRedirections )
    {
      this.documentsToModify.Add( inDocumentToModify );
      this.oldTargetPdmDocumentIds.Add( inOldTargetPdmDocumentIds );
      this.newTargetPdmDocumentIds.Add( inNewTargetPdmDocumentIds );
      this.neededRedirections.Add( inNeededRedirections );
    }

    /// <summary>
    /// Valid indexes run from 0 to Count - 1; all four out values come from the same entry.
    /// </summary>
    public void GetRedirections( Int32 inIx, out IDocument outDocumentToModify, out StringList outOldTargetPdmDocumentIds, out StringList outNewTargetPdmDocumentIds, out BoolList outNeededRedirections )
    {
      outDocumentToModify = this.documentsToModify[ inIx ];
      outOldTargetPdmDocumentIds = this.oldTargetPdmDocumentIds[ inIx ];
      outNewTargetPdmDocumentIds = this.newTargetPdmDocumentIds[ inIx ];
      outNeededRedirections = this.neededRedirections[ inIx ];
    }
  }
}
