/*
 * Menu command that opens the page settings for the current printer name; it neither needs nor
 * changes a current document, so it runs without an open document.
 */
using System.Reflection;
using ZalsaNia.Kernel.WX.Printing;
using ZalsaNia.Kernel.WX.Views;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command that configures page settings.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class PageSetupCommand : MenuCommand
	{
    /// <summary/>
    protected override bool ModifiesCurrentDocument
    {
      get 
      {
        return false;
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
    protected override void Invoke()
    {
      Settings.Configure( Settings.CurrentPrinterName );
    }
	}
}
