using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Tree;

namespace ZalsaNia.Kernel.WX.Printing
{
  // Arbre du Pdm dédié à l'impression.
  [ToolboxItem( false )]
  [ToolboxBitmap( typeof( System.Windows.Forms.TreeView ) )]
  public sealed class PrintDocumentTreeView : Controls.TreeView
  {
    public PrintDocumentTreeView()
    {
    }

    // Initialise l'arbre.
    public void FillNodes( IList<IDocumentItem> inDocuments, SX.Collections.Generic.Set<IPdmAbstractObject> inRoots )
    {
      // Labels are fixed: the tree only chooses what to print, and renaming a node would change
      // the text that drives the sort order.
      LabelEdit = false;
      ImageList = new ImageList();
      TreeViewImageList.InitializeWithDefaultIcons( ImageList );

      // Clearing first means a repeat call rebuilds the tree rather than appending to it;
      // nodesByObject is also rebuilt, so no node from an earlier fill is reused.
      Nodes.Clear();
      Dictionary<IPdmAbstractObject, PrintDocumentTreeNode> nodesByObject = new Dictionary<IPdmAbstractObject, PrintDocumentTreeNode>();
      bool showRootLines = false;
      SX.Collections.Generic.List<PrintDocumentTreeNode> sortingBuffer = new SX.Collections.Generic.List<PrintDocumentTreeNode>();
      // Node creation runs inside an optional undo sequence, which is terminated only after the
      // tree is fully built and expanded.
      using( TX.Undo.UndoOptionalSequence undoSequence = new TX.Undo.UndoOptionalSequence( "Node creation.", true ) )
      {
        SX.Collections.Generic.List<IPdmAbstractObject> spinalCord = new SX.Collections.Generic.List<IPdmAbstractObject>();
        foreach( IDocumentItem document in inDocuments )
        {
          spinalCord.Clear();

          // On cherche à construire l'arborescence spinalCord qui partira du document et remontera jusqu'à la racine.
          // La première fois qu'un objet est ajouté à l'arbre, on l'ajoute au dictionnaire.
          // Si l'ajout se fait à un autre endroit, on récupère cet objet dans le dictionnaire.
          PrintDocumentTreeNode contextNode = null;

          // A document that is itself a root gets no ancestor chain, and its node becomes a
          // top-level node through the roots loop below.
          if( !inRoots.Contains( document ) )
          {
            showRootLines = true;
            // The chain climbs from the document's parent and stops at the first root, so the
            // chain's last entry is a root; if no root is met, it runs up to the topmost parent.
            for( INodeObject spinal = document.ParentNode; spinal != null; spinal = spinal.ParentNode )
            {
              spinalCord.Add( spinal );
              if( inRoots.Contains( spinal ) )
                break;
            }

            // Walking the chain from the top down makes each parent node exist before its child is
            // inserted under it.
            foreach( INodeObject spinal in spinalCord.ReversedItems )
            {
              // Documents that share an ancestor reuse that ancestor's node, so each folder
              // appears only once.
              if( !nodesByObject.TryGetValue( spinal, out PrintDocumentTreeNode nodePackage ) )
              {
                nodePackage = new PrintDocumentTreeNode( spinal, false );

                int iconIndex = TreeViewImageList.GetIconIndex( spinal, ImageList );
                nodePackage.SetAllImageIndex( iconIndex );

                nodesByObject[ spinal ] = nodePackage;

                // The topmost chain node has no context yet, so it is not inserted here; it
                // reaches the visible tree only if it is one of inRoots.
                if( contextNode != null )
                  InsertSortedNode( nodePackage, contextNode.Nodes, sortingBuffer );
              }

              contextNode = nodePackage;
            }
          }

          PrintDocumentTreeNode nodeDocument = new PrintDocumentTreeNode( document, true );

          int iconIndexDocument = TreeViewImageList.GetIconIndex( document, ImageList );
          nodeDocument.SetAllImageIndex( iconIndexDocument );

          if( contextNode != null )
            InsertSortedNode( nodeDocument, contextNode.Nodes, sortingBuffer );

          // The document is recorded after its node is created, so a document that is also a root
          // can be found by the roots loop.
          nodesByObject[ document ] = nodeDocument;
        }

        // Only roots that received a node are added; an object that is in inRoots but never met
        // while filling is skipped.
        foreach( IPdmAbstractObject root in inRoots )
        {
          if( nodesByObject.TryGetValue( root, out PrintDocumentTreeNode node ) )
            InsertSortedNode( node, Nodes, sortingBuffer );
        }
        ShowRootLines = showRootLines;

        // check "by default"
        if( Nodes != null )
        {
          foreach( PrintDocumentTreeNode treeNode in Nodes )
          {
            // Only the top-level nodes are set to checked; it is assumed that the three-state node
            // carries that state down to its children.
            treeNode.CheckState = System.Windows.Forms.CheckState.Checked;
          }
        }

        ExpandAll();

        undoSequence.Terminate( true );
      }
    }

    // Insertion dans l'ordre alphabétique.
    private static void InsertSortedNode( PrintDocumentTreeNode inNode, TreeNodeCollection ioNodes, SX.Collections.Generic.List<PrintDocumentTreeNode> ioBuffer )
    {
      // The buffer is shared across calls and holds a snapshot of the siblings, because the binary
      // search needs an indexable list.
      ioBuffer.Clear();
      ioBuffer.EnsureRoomFor( ioNodes.Count );
      foreach( PrintDocumentTreeNode node in ioNodes )
        ioBuffer.Add( node );

      // The siblings stay sorted by the natural text order of CompareTo. A negative result is the
      // bitwise complement of the insertion point, for example ~3 becomes 3; equal labels keep the
      // position that was found.
      int index = SX.Collections.Generic.BinarySearcher.Search( ioBuffer, inNode );
      if( index < 0 )
        index = ~index;

      ioNodes.Insert( index, inNode );
    }

    // Récupère les documents cochés.
    public void GetCheckedDocuments( IList<IDocumentItem> outDocuments )
    {
      outDocuments.Clear();
      GetCheckedDocumentsRecurs( Nodes, outDocuments );
    }

    // Parcours récursif de l'arbre pour récupérer les documents cochés.
    private void GetCheckedDocumentsRecurs( TreeNodeCollection inRoots, IList<IDocumentItem> outDocuments )
    {
      foreach( PrintDocumentTreeNode treeNode in inRoots )
      {
        // Both Checked and Indeterminate nodes are visited, so a partly checked folder still
        // yields its checked documents.
        if( treeNode.CheckState != System.Windows.Forms.CheckState.Unchecked )
        {
          if( treeNode.PdmObject is IDocumentItem )
          {
            IDocumentItem document = (IDocumentItem)treeNode.PdmObject;
            // A non-printable node keeps its check state but is never added to the output.
            if( treeNode.IsPrintable )
              outDocuments.Add( document );
          }

          // The search goes down into a node only when its object is an INodeObject; an unchecked
          // node prunes its whole subtree.
          if( treeNode.PdmObject is INodeObject )
            GetCheckedDocumentsRecurs( treeNode.Nodes, outDocuments );
        }
      }
    }

    // Node spécifique au Tree d'impression.
    private class PrintDocumentTreeNode : ThreeStateTreeNode, IComparable<PrintDocumentTreeNode>
    {
      public PrintDocumentTreeNode( IPdmAbstractObject inPdmObject, bool inIsPrintable )
      {
        pdmObject = inPdmObject;
        printable = inIsPrintable;
        // The text is read once here and is never refreshed.
        Text = inPdmObject.GetTreeText();
      }

      // Item à du Pdm spécificié par le constructeur.
      public IPdmAbstractObject PdmObject
      {
        get
        {
          return pdmObject;
        }
      }

      // Ecris que l'objet peut ne pas être imprimé mais que cette information
      // n'altère pas l'état de check.
      public bool IsPrintable
      {
        get
        {
          return printable;
        }
      }

      public int CompareTo( PrintDocumentTreeNode inOther )
      {
        // This is the order used by InsertSortedNode.
        return SX.String.LogicalComparer.Compare( Text, inOther.Text );
      }

      // Item du Pdm.
      private IPdmAbstractObject pdmObject;

      // PdmObject peut ne pas être imprimable cette information char
      // mais ne touche pas à l'état de check.
      private bool printable;
    }
  }
}
