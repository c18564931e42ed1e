/*
 * Keeps minor revision ids paired with display names. Add asks the current PDM client for each
 * revision's Name property, falls back to the name of a document found by the id string, and
 * finally to the id string itself. Each pair is then put in place through InsertSorted.
 * Enumerating the list yields only the ids, in stored order, and drops the names.
 */
using System;
using System.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Annotations;
using ZalsaNia.Kernel.SX.IO;
using static ZalsaNia.Kernel.SX.String;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Because of the constructor's fallback, a pair's name is never null.
  /// </summary>
  public class MinorRevisionIdNamePair : IComparable<MinorRevisionIdNamePair>
  {
    private MinorRevisionId minorRevisionId;
    private string name;

    public MinorRevisionIdNamePair( MinorRevisionId inMinorRevisionId, string inName )
    {
      this.minorRevisionId = inMinorRevisionId;

      // If inName is unknown, we provisionally use inMinorRevisionId.GetIdentifyingString() for this.
      if ( inName != null )
      {
        this.name = inName;
      }
      else
      {
        this.name = inMinorRevisionId.GetIdentifyingString();
      }
    }

    public MinorRevisionId MinorRevisionId  { get { return this.minorRevisionId; } }

    public string Name  { get { return this.name; } }

    /// <summary>
    /// Names are compared first with LogicalComparer, and ties are broken by the revision id.
    /// Example: two pairs both named "A" are ordered by their MinorRevisionId.CompareTo.
    /// </summary>
    public int CompareTo( MinorRevisionIdNamePair other )
    {
      int lCompare = LogicalComparer.Compare( this.name, other.name );
      if ( lCompare != 0 )
      {
        return lCompare;
      }
      return this.minorRevisionId.CompareTo( other.minorRevisionId );
    }
  }

  public sealed class MinorRevisionIdNamePairList : System.Collections.Generic.IEnumerable<MinorRevisionId>
  {
    private List<MinorRevisionIdNamePair> pairs;

    public MinorRevisionIdNamePairList()
    {
      this.pairs = new List<MinorRevisionIdNamePair>();
    }

    public int Count  { get { return this.pairs.Count; } }

    public MinorRevisionIdNamePair this[ int inIx ]  { get { return this.pairs[ inIx ]; } }

    // L'ajout prend en compte le (*Name*) de chaque document passé en entrée.
    public void Add( MinorRevisionIdList inMinorRevisionIds )
    {
      IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;

      // We need to update the pair.Name, unless they all are the MinorRevisionId.GetIdentifyingString() string.
      IPdmPropertyDefinition lPDF_NameDef = lPdmClient.FindPropertyDefinition( UniversalPropertyDefinitions.Name.Id );
      // Without a Name property definition the method returns before adding anything, so the given
      // ids are dropped rather than added under fallback names.
      if ( lPDF_NameDef == null )
      {
        return;
      }

      PdmPropertyDefinitionList lPDC_PropertyDefinitions = new PdmPropertyDefinitionList( 1 );
      lPDC_PropertyDefinitions.Add( lPDF_NameDef );
      // Only one definition is requested, so in each result Values[0] is the name. The results are
      // read by the same index as inMinorRevisionIds and must hold at least that many entries.
      List<IData> lDAT_Values = lPdmClient.GetMinorRevisionsProperties( inMinorRevisionIds, lPDC_PropertyDefinitions );

      // If we're not connected, we can't get the values of those properties.
      if ( lDAT_Values == null )
      {
        // In this case too, none of the given ids are added.
        return;
      }

      for ( int lIx = 0; lIx < inMinorRevisionIds.Count; ++lIx )
      {
        MinorRevisionId lMRI_Current = inMinorRevisionIds[ lIx ];
        string lName = null;

        IData lDAT_Current = lDAT_Values[ lIx ];
        // Missing or empty data leaves lName null, so the pair takes the id's identifying string
        // as its name.
        if ( lDAT_Current != null && lDAT_Current.Values.Count >= 1 )
        {
          LocalizableTextProperty lPRT_Name = lDAT_Current.Values[0] as LocalizableTextProperty;

          if ( lPRT_Name != null )
          {
            lName = lPRT_Name.ToString();
          }
          else
          {
            // Comme le nom n'est pas défini, on retourne le nom du document obtenu par SearchDocument.
            IDocument lDOC_Current = DocumentStore.SearchDocument( lMRI_Current.GetIdentifyingString() );
            // When no document is found, lName stays null and the identifying string is used
            // again.
            if ( lDOC_Current != null )
            {
              lName = lDOC_Current.LocalizedName;
            }
          }
        }

        MinorRevisionIdNamePair lMirip = new MinorRevisionIdNamePair( lMRI_Current, lName );
        // Nothing prevents adding the same id twice. Inserted pairs can shift the positions that
        // the indexer and IndexOf report.
        this.pairs.InsertSorted( lMirip );
      }
    }

    public void RemoveAt( int inIx )
    {
      this.pairs.RemoveAt( inIx );
    }

    /// <summary>
    /// A linear scan with Equals. It returns the first match, or -1 when the id is absent.
    /// </summary>
    public int IndexOf( MinorRevisionId inMinorRevisionId )
    {
      for ( int lIx = 0; lIx < this.Count; ++lIx )
      {
        if ( this[ lIx ].MinorRevisionId.Equals( inMinorRevisionId ) )
        {
          return lIx;
        }
      }
      return -1;
    }

    public void Clear()
    {
      this.pairs.Clear();
    }

    /// <summary>
    /// Both enumerators yield the ids only, in the order the pairs are stored.
    /// </summary>
    System.Collections.Generic.IEnumerator<MinorRevisionId> System.Collections.Generic.IEnumerable<MinorRevisionId>.GetEnumerator()
    {
      foreach ( MinorRevisionIdNamePair lMirip in this.pairs )
      {
        yield return lMirip.MinorRevisionId;
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      foreach ( MinorRevisionIdNamePair lMirip in this.pairs )
      {
        yield return lMirip.MinorRevisionId;
      }
    }
  }
}
