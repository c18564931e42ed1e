/*
 * Opens the localized tutorial help file in its own process, then tiles the screen: the
 * application window takes the left two thirds of the primary working area and the help window the
 * right third. If the file is missing, the user gets an information message and nothing is
 * launched. Any failed step in the window placement (no application window, viewer not idle in
 * time, no main window handle) simply stops the tiling and leaves the viewer open.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Win32;

using ZalsaNia.Kernel.SX.UI;

namespace ZalsaNia.Kernel.WX.Commands
{
  /// <summary>
  /// Command that displays the online tutorial.
  /// </summary>
  [Obfuscation( Exclude = true )]
  internal sealed class OnlineTutorialCommand : MenuCommand
  {
    /// <summary>
    /// Window positioning flag that shows the window.
    /// </summary>
    private const uint SWP_SHOWWINDOW = 0x0040;

    /// <summary>
    /// Constructor.
    /// </summary>
    public OnlineTutorialCommand()
    {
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
    protected override void Invoke()
    {
      // Get documentation localized path.
      string chmPath = DocumentationChoiceDialog.GetDocumentationPath( this, " Tutorial.chm" );

      // If the document is not available, then error.
      if ( chmPath == null )
      {
        Reporting.ReportInformation( Resources.Manager.GetString( "This documentation is not available." ) );
        return;
      }

      Process process = new Process();
      process.StartInfo = new ProcessStartInfo( chmPath );
      process.Start();

      Rectangle rect = Screen.PrimaryScreen.WorkingArea;
      ApplicationWindow mdiParent = Application.Window;

      if ( mdiParent == null )
        return;

      // A maximized window ignores desktop bounds, so it is first brought to the normal state;
      // otherwise it is cycled through maximized to end up normal before resizing.
      if ( mdiParent.WindowState == FormWindowState.Maximized )
        mdiParent.WindowState = FormWindowState.Normal;
      else
      {
        mdiParent.WindowState = FormWindowState.Maximized;
        mdiParent.WindowState = FormWindowState.Normal;
      }

      // Integer split of the working area, e.g. width 1920 gives the application 0..1280 and the
      // viewer 640 pixels at x 1280.
      mdiParent.SetDesktopBounds( 0, 0, rect.Width * 2 / 3, rect.Height );
      System.Windows.Forms.Application.DoEvents();

      // Waits up to 10 seconds for the viewer to accept input so its main window handle exists; on
      // timeout the viewer keeps its own placement.
      if ( !process.WaitForInputIdle( 10000 ) )
        return;

      IntPtr windowHandle = process.MainWindowHandle;

      if ( windowHandle == IntPtr.Zero )
        return;

      // Passing the application handle as insert-after places the viewer just behind it in z-order
      // while moving it to the right third.
      User32.SetWindowPos( windowHandle, mdiParent.Handle, rect.Width * 2 / 3, 0, rect.Width / 3, rect.Height, SWP_SHOWWINDOW );
    }
  }
}
