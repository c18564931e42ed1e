using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Printer settings of the application: the printer chosen by the user, and the settings of each printer as the
	/// page setup and printer dialogs leave them during the session.
	/// </summary>
	public static class Settings
	{
		#region Nested Types

		/// <summary>
		/// Session of the printer settings.
		/// </summary>
		internal static class Session
		{
			public static void Start()
			{
			}

			/// <summary>
			/// Forgets the settings kept for the session.
			/// </summary>
			public static void End()
			{
				printerSettings.Clear();
			}
		}

		#endregion Nested Types

		#region Fields

		private static readonly Dictionary<string, PrinterSettings> printerSettings = new Dictionary<string, PrinterSettings>();

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the printer chosen by the user, kept in the configuration; the default printer until one is chosen.
		/// </summary>
		public static string CurrentPrinterName
		{
			get { return Config.GetStringValue(typeof(Settings), "CurrentPrinterName", new PrinterSettings().PrinterName); }
			set { Config.SetStringValue(typeof(Settings), "CurrentPrinterName", value); }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Gets the settings of the printer inPrinterName, the same object for the whole session; null without a name.
		/// </summary>
		public static PrinterSettings GetPrinterSettings(string inPrinterName)
		{
			if (string.IsNullOrEmpty(inPrinterName))
				return null;

			if (!printerSettings.TryGetValue(inPrinterName, out PrinterSettings lSettings))
			{
				lSettings = new PrinterSettings();
				lSettings.PrinterName = inPrinterName;
				printerSettings.Add(inPrinterName, lSettings);
			}

			return lSettings;
		}

		/// <summary>
		/// Gets the paper sizes the printer offers.
		/// </summary>
		public static IEnumerable<PaperSize> GetPaperSizes(PrinterSettings inSettings)
		{
			foreach (PaperSize lPaperSize in inSettings.PaperSizes)
				yield return lPaperSize;
		}

		/// <summary>
		/// Shows the page setup of the printer inPrinterName; the printer chosen there becomes the current one.
		/// </summary>
		public static void Configure(string inPrinterName)
		{
			PrinterSettings lSettings = GetPrinterSettings(inPrinterName) ?? new PrinterSettings();

			using (PageSetupDialog lDialog = new PageSetupDialog())
			{
				lDialog.PrinterSettings = lSettings;
				lDialog.PageSettings = lSettings.DefaultPageSettings;
				lDialog.AllowPrinter = true;

				if (lDialog.ShowDialog(Application.Window) == DialogResult.OK)
					Keep(lDialog.PrinterSettings);
			}
		}

		/// <summary>
		/// Shows the printer dialog of the printer inPrinterName, over inOwner.
		/// </summary>
		public static void ConfigurePrinter(IWin32Window inOwner, string inPrinterName)
		{
			PrinterSettings lSettings = GetPrinterSettings(inPrinterName) ?? new PrinterSettings();

			using (PrintDialog lDialog = new PrintDialog())
			{
				lDialog.PrinterSettings = lSettings;
				lDialog.UseEXDialog = true;

				if (lDialog.ShowDialog(inOwner) == DialogResult.OK)
					Keep(lDialog.PrinterSettings);
			}
		}

		private static void Keep(PrinterSettings inSettings)
		{
			printerSettings[inSettings.PrinterName] = inSettings;
			CurrentPrinterName = inSettings.PrinterName;
		}

		#endregion Methods
	}
}
