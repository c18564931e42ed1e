using System;
using System.Collections.Generic;
using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.DragDrop;
using ZalsaNia.Kernel.WX.Views;

namespace ZalsaNia.Kernel.WX.Commands
{
  /// <summary>
  /// A command that manages dropping documents.
  /// </summary>
  [Obfuscation( Exclude = true )]
  public abstract class DocumentDropCommand : Command
  {
    /// <summary>
    /// Set only while Drop runs and cleared in the finally block, so TargetDocument is meaningful
    /// only during Drop.
    /// </summary>
    private System.Windows.Forms.Control targetControl;

    /// <summary>
    /// The document that is the target of a document dropping. Returns null if the target control is not in a document window.
    /// </summary>
    /// <remarks>For instance, if a document should be dropped in a assembly tree,
    /// the target control is the assembly tree view and not the whole window.
    /// Use this property to get the document that contains the tree.</remarks>
    public ZalsaNia.Kernel.TX.Documents.IDocument TargetDocument
    {
      get
      {
        // Get the target view.
        View targetView = targetControl as View;

        // If the targetis not a View, then the control does not belong to a document.
        if ( targetView == null )
          return null;

        // Return the target document.
        return targetView.DocumentWindow.Document;
      }
    }

    /// <summary>
    /// Whether this command can manage dropping a document in a given control.
    /// </summary>
    /// <param name="e">Document drag and drop arguments.</param>
    /// <returns>True if this command can manage dropping a document in a given control, false otherwise.</returns>
    protected internal abstract bool CanDrop( DocumentDragDropArgs e );

    /// <summary>
    /// Drop a document in a control.
    /// </summary>
    /// <param name="e">Document drag and drop arguments.</param>
    /// <param name="inSourceMinorRevision">Dropped document minor revision.</param>
    /// <param name="inTargetDocument">Document in which the other document should be dropped.</param>
    protected abstract void Drop( DocumentDragDropArgs e, IDocumentMinorRevision inSourceMinorRevision, IDocument inTargetDocument );

    /// <summary>
    /// When a minor revision is dragged to leave a target.
    /// </summary>
    /// <param name="inControl">Dragged (left) control.</param>
    public virtual void DragLeave( System.Windows.Forms.Control inControl ) {}

    /// <summary>
    /// Drop a document in a control.
    /// </summary>
    /// <param name="e">Document drag and drop arguments.</param>
    /// <param name="inSourceMinorRevision">Dropped document minor revision.</param>
    /// <param name="inTargetDocument">Document in which the other document should be dropped.</param>
    public void DropRaw( DocumentDragDropArgs e, IDocumentMinorRevision inSourceMinorRevision, IDocument inTargetDocument )
    {
      // A drop onto a hidden document is ignored, before any invocation state or the current
      // document is touched.
      if ( !inTargetDocument.IsVisible )
        return;

      // The target becomes the current document before the invocation starts, so the command acts
      // on it.
      Application.CurrentDocument = inTargetDocument;

      ZalsaNia.Kernel.TX.Documents.IDocument sourceDocument
        = null;

      try
      {
        // Initialize invokation scope.
        string text;
        // If the invocation cannot start, nothing is done, and TerminateInvokation is never
        // reached.
        if ( !this.InitializeInvokation( null, out text ) )
          return;

        // Must be set before Drop is called, because TargetDocument reads it.
        this.targetControl = e.Target;

        // The purge count is raised only for an attached document, and the finally block lowers it
        // under the same null check, so the two calls always pair.
        sourceDocument = inSourceMinorRevision.AttachedDocument;

        // Prevent the source document being purged during drop.
        if ( sourceDocument != null )
          sourceDocument.IncrementPurgeForbiddingCount();

        // Do the drop.
        this.Drop( e, inSourceMinorRevision, inTargetDocument );
      }
      catch ( Exception inException )
      {
        // Process exception.
        if ( !this.ProcessInvokeException( inException ) )
          throw;

        // After a handled exception the method returns here, so TerminateInvokation runs only
        // after a successful drop.
        return;
      }
      finally
      {
        // Runs on success, failure and early return alike, so no control reference outlives the
        // drop.
        this.targetControl = null;

        // Allow the source document being purged.
        if ( sourceDocument != null )
          sourceDocument.DecrementPurgeForbiddingCount();
      }

      // Terminate invokation.
      try
      {
        // Termination has its own exception handling, apart from the drop's, so a failure here is
        // processed the same way.
        this.TerminateInvokation();
      }
      catch ( Exception inException )
      {
        // Process exception.
        if ( !this.ProcessInvokeException( inException ) )
          throw;
      }
    }
  }

  /// <summary>
  /// Document drop command store.
  /// </summary>
  public static class DocumentDropCommandStore
  {
    /// <summary>
    /// Add a command to the list of commands.
    /// </summary>
    /// <param name="inCommand">Command to add.</param>
    internal static void AddCommand( object inCommand )
    {
      commandStore.Add( (DocumentDropCommand) inCommand );
    }

    /// <summary>
    /// Create a command that manages dropping a document in a given control.
    /// </summary>
    /// <param name="e">Document drag and drop arguments.</param>
    /// <returns>Command instance or null.</returns>
    public static DocumentDropCommand CreateCommand(DocumentDragDropArgs e)
    {
      // Search for a command candidate.
      DocumentDropCommand candidate = null;
      // Every registered command is asked, so a drop must match exactly one of them. Two matches
      // throw instead of one being picked by order.
      foreach ( DocumentDropCommand item in commandStore )
      {
        if ( item.CanDrop( e ) )
        { 
          // Two commands are not allowed to be candidates.
          if ( candidate != null )
          {
            string text = "Two commands are candidate for dropping a document:\n";
            text += "- " + candidate.GetType().FullName + "\n";
            text += "- " + item.GetType().FullName + "\n";
            // Names both command types, so the overlapping CanDrop checks can be found.
            throw new Exception( text );
          }

          candidate = item;
        }
      }

      // If no candidate has been found, then no command.
      if ( candidate == null )
        return null;

      // Clone the command and return the result.
      return candidate.Clone() as DocumentDropCommand;
    }

    private static List<DocumentDropCommand> commandStore
      = new List<DocumentDropCommand>();
  }
}
