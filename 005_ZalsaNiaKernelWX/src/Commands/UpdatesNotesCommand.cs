using System.Reflection;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;

namespace ZalsaNia.Kernel.WX.Commands
{
  /// <summary>
  /// Command that displays update notes.
  /// </summary>
  [Obfuscation( Exclude = true )]
  internal sealed class UpdatesNotesCommand : MenuCommand
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public UpdatesNotesCommand()
    {
      // Stackable, so the notes can be opened while another command is running.
      InvokingMode = CommandInvokingMode.Stackable;
    }

    /// <summary/>
    protected override bool NeedsCurrentDocument
    {
      get
      {
        return false;
      }
    }

    /// <summary/>
    protected override bool ModifiesCurrentDocument
    {
      get
      {
        return false;
      }
    }

    /// <summary/>
    protected override bool SupportsPdmExplorerMode
    {
      get
      {
        return true;
      }
    }

    /// <summary/>
    protected override void Invoke()
    {
      // Get documentation localized path.
      string pdfPath = DocumentationChoiceDialog.GetDocumentationPath( this, " Updates Notes.pdf" );

      // If the document is not available, then error.
      if ( pdfPath == null )
      {
        // A missing or unchosen document is reported as information, and nothing is opened.
        Reporting.ReportInformation( Resources.Manager.GetString( "This documentation is not available." ) );
        return;
      }

      // Open documentation.
      Application.OpenPdfFile( pdfPath );
    }
  }
}
