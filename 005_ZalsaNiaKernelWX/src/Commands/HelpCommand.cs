using System;
using System.Threading;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Opens the help page of a command, dialog or control, found by its help key among the installed documentation,
	/// else the main help of the application.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public sealed class HelpCommand : MenuCommand
	{
		#region Fields

		private readonly string keyForHelp;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// The command as the menus make it: the main help of the application.
		/// </summary>
		public HelpCommand()
		{
			InvokingMode = CommandInvokingMode.Stackable;
		}

		/// <param name="inKeyForHelp">The help key of the page to open.</param>
		public HelpCommand(string inKeyForHelp) : this()
		{
			keyForHelp = inKeyForHelp;
		}

		/// <param name="inType">The type whose full name is the help key.</param>
		public HelpCommand(Type inType) : this(inType.FullName)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets where the help is read; local by default for the Japanese user interface, online else.
		/// </summary>
		public static HelpLocationType HelpLocation
		{
			get { return (HelpLocationType)Config.GetIntValue(typeof(HelpCommand), "HelpLocation", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? 0 : 1); }
			set { Config.SetIntValue(typeof(HelpCommand), "HelpLocation", (int)value); }
		}

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}

		protected internal override bool SupportsAnalysisOnlyMode
		{
			get { return true; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Gets the page of the help holding the topic of inKeyForHelp.
		/// </summary>
		public static string GetTopic(string inKeyForHelp)
		{
			return inKeyForHelp + ".htm";
		}

		/// <summary>
		/// Gets the path of the installed help page of inType, or null.
		/// </summary>
		public static string GetLocalizedHelpPath(Type inType)
		{
			return GetLocalizedHelpPath(inType.FullName);
		}

		/// <summary>
		/// Gets the path of the installed help page of inKeyForHelp, in the Help folder of the documentation, or null.
		/// </summary>
		public static string GetLocalizedHelpPath(string inKeyForHelp)
		{
			if (string.IsNullOrEmpty(inKeyForHelp))
				return null;

			return SX.IO.Path.GetLocalizedDocumentationPath(System.IO.Path.Combine("Help", GetTopic(inKeyForHelp)));
		}

		protected override void Invoke()
		{
			string lPath = GetLocalizedHelpPath(keyForHelp);

			if (lPath == null && !string.IsNullOrEmpty(Application.MainDocumentationPrefix))
				lPath = SX.IO.Path.GetLocalizedDocumentationPath(Application.MainDocumentationPrefix + ".chm");

			if (lPath == null)
			{
				Reporting.ReportInformation(Resources.Manager.GetString("This documentation is not available."));
				return;
			}

			SX.Diagnostics.Process.StartWithShellExecute(lPath);
		}

		#endregion Methods
	}
}
