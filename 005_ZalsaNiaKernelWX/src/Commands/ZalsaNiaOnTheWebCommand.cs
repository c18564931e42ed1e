/*
 * Opens the vendor web site, choosing the address from the two-letter ISO code of the current UI
 * culture: French and Japanese have their own address and every other language uses the default.
 * Any exception while launching is traced with the time and shown to the user as an error instead
 * of propagating.
 */
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;
using Process = System.Diagnostics.Process;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command to go to ZalsaNia web site.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class ZalsaNiaOnTheWebCommand : MenuCommand
	{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ZalsaNiaOnTheWebCommand()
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
			try
			{
				// Default address kept for any language other than "fr" or "ja", e.g. "de".
				string tsUrl = "http://www.cad-vendor.example";

				if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr")
					tsUrl = "http://www.cad-vendor-fr.example";
				else if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja")
					tsUrl = "http://www.cad-distributor-jp.example";

				Process.Start(tsUrl);
			}
			catch (System.Exception e)
			{
				// The trace keeps the full exception text with its stack, while the user sees only
				// the message.
				ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine("ZalsaNiaOnTheWebCommand.Invoke: " + e.ToString());
				Reporting.ReportError(e.Message);
			}
		}
	}
}
