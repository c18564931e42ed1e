/*
 * Collects PDM objects pending deletion in one static list shared by all callers, then deletes
 * them in a single batch through the current PDM client. An add can be registered with an undo
 * manager, so that undoing it removes the object again. DeleteObjects empties the list before
 * calling the client and restores it if deletion fails. CheckNoObjectToDelete lets other code
 * insist that nothing is pending. Each change is traced with a stack trace.
 */
using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX;
using System.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using System.Diagnostics;
using ZalsaNia.Kernel.SX.Annotations;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Undo;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;

namespace ZalsaNia.Kernel.TX.Pdm
{
  public static class PdmObjectsToDelete
  {
    /// <summary>
    /// Undoing an add only removes that object from the pending list.
    /// </summary>
    private class AddObjectAction : UndoAction
    {
      IPdmObject obj;

      public AddObjectAction( IPdmObject inObject )
      {
        this.obj = inObject;
      }

      public override void Undo( object inParent )
      {
        PdmObjectsToDelete.objectsToDelete.Remove( this.obj );
        Trace.WriteTimeAndLine( "PdmObjectsToDelete.AddObjectAction.Undo: " + new StackTrace().ToString() );
      }
    }

    private static List<IPdmObject> objectsToDelete = new List<IPdmObject>();

    // Number of objects in the collection of objects to delete.
    public static Int32 ObjectCount { get { return objectsToDelete.Count; } }

    public static System.Collections.Generic.IEnumerable<IPdmObject> Objects
    {
      get
      {
        foreach ( IPdmObject dao in objectsToDelete )
        {
          yield return dao;
        }
      }
    }

    // Adds an object to the collection of objects to mark for Deletion.
    public static void AddObject( IPdmObject inObject, UndoManager inUndoManager )
    {
      if ( inObject == null )
      {
        throw new ArgumentNullException( "inObject" );
      }

      // Duplicates are ignored, and no undo action is recorded for them.
      if ( objectsToDelete.Contains( inObject ) )
      {
        return;
      }

      // If inUndoManager is not null, an undo action is stored.
      if ( inUndoManager != null )
      {
        // The undo action is recorded before the object is added.
        inUndoManager.AddAction( new AddObjectAction( inObject ) );
      }

      objectsToDelete.Add( inObject );
      Trace.WriteTimeAndLine( "PdmObjectsToDelete.AddObject: " + new StackTrace().ToString() );
    }

    // Adds an object to the collection of objects to mark for Deletion.
    public static void AddDocument( IDocument inDocument, UndoManager inUndoManager )
    {
      IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;

      IDocumentItem lDocumentItem = lPdmClient.SearchDocumentItem( inDocument );
      if ( lDocumentItem == null )
      {
        // Documents that have no document item in the current client are ignored without error.
        return;
      }

      AddObject( lDocumentItem, inUndoManager );
    }
    
    public static bool DeleteObjects( bool inAsksForConfirmation )
    {
      // An empty list returns true without contacting the client.
      if ( objectsToDelete.IsEmpty )
      {
        return true;
      }

      IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;

      // The list is copied and cleared before the client call, so it is empty during deletion. On
      // failure the copy becomes the list again, leaving the same objects pending.
      List<IPdmObject> lLST_Objects = new List<IPdmObject>( objectsToDelete, false );
      objectsToDelete.Clear();
      Trace.WriteTimeAndLine( "PdmObjectsToDelete.DeleteObjects: " + new StackTrace().ToString() );
      bool lResult = lPdmClient.Delete( lLST_Objects, inAsksForConfirmation );
      if ( !lResult )
      {
        objectsToDelete = lLST_Objects;
      }
      return lResult;
    }

    // Throws if there is a pending deletion.
    internal static void CheckNoObjectToDelete()
    {
      if ( objectsToDelete.IsEmpty )
      {
        return;
      }
      // The exception names only the first pending object, even when several are pending.
      IPdmObject lDAO = objectsToDelete[ 0 ];
      throw new Exception( "Not deleted: " + lDAO.GetLocalizedName() );
    }

    public static bool ContainsDocument( IDocument inDocument )
    {
      IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;

      // The document is resolved the same way as in AddDocument, so it matches only when the same
      // document item was added.
      IDocumentItem lDocumentItem = lPdmClient.SearchDocumentItem( inDocument );
      if ( lDocumentItem == null )
      {
        return false;
      }

      return objectsToDelete.Contains( lDocumentItem );
    }
  }
}
