using System.Reflection;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;

namespace ZalsaNia.Kernel.WX.Commands
{
  /// <summary>
  /// Command that displays what's new with current ZalsaNia release.
  /// </summary>
  [Obfuscation( Exclude = true )]
  internal sealed class WhatsNewCommand : MenuCommand
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public WhatsNewCommand()
    {
      // Stackable, so the notes can be opened while another command is running.
      InvokingMode = CommandInvokingMode.Stackable;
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
    protected override void Invoke()
    {
      // Get documentation localized path.
      string pdfPath = Path.GetLocalizedDocumentationPath( "ZalsaNia What's New.pdf" );

      // If the document is not available, then error.
      if ( pdfPath == null )
      {
        // A missing localized PDF is reported as information, not as an error, and nothing is
        // opened.
        Reporting.ReportInformation( Resources.Manager.GetString( "This documentation is not available." ) );
        return;
      }

      // Open documentation.
      Application.OpenPdfFile( pdfPath );
    }
  }
}
