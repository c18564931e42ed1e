using System;
using System.IO;
using System.Reflection;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// State of the running application as the user interface sees it.
	/// </summary>
	public static class Application
	{
		private static int paintingLockCount;
		private static bool isLocalizationRerouted;

		/// <summary>
		/// Raised when the application's message loop is idle (see <see cref="Session.Initialize"/>).
		/// </summary>
		public static event EventHandler Idle;

		internal static void OnIdle(object inSender, EventArgs inArgs)
		{
			Idle?.Invoke(inSender, inArgs);
		}

		/// <summary>
		/// Name of the application, the title of its message boxes; null until the application sets it.
		/// </summary>
		public static string Name { get; set; }

		public static string CompanyName { get; set; }

		/// <summary>
		/// Path of the program that plugged its user interface in.
		/// </summary>
		internal static string ExecutablePath { get; set; }

		/// <summary>
		/// Name of the chosen theme.
		/// </summary>
		public static string CurrentTheme { get; set; }

		/// <summary>
		/// False when the process runs without anyone at the screen (a service). Mono tells no process interactive: there,
		/// an X display stands for the screen.
		/// </summary>
		public static bool AllowsUserInterface => System.Environment.UserInteractive || !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("DISPLAY"));

		public static bool IsStarted { get; set; }

		/// <summary>
		/// Message boxes with an OK button alone are not shown.
		/// </summary>
		public static bool IsSilent { get; set; }

		/// <summary>
		/// No message box is shown: each gets its affirmative answer.
		/// </summary>
		public static bool IsAdvancedSilent { get; set; }

		public static bool IsInTestMode { get; set; }

		public static bool IsInObsoleteMode { get; set; }

		public static bool IsCompilingDll { get; set; }

		public static bool IsDesignApplication { get; set; }

		public static bool IsViewerApplication { get; set; }

		public static bool OldSkinMode { get; set; }

		public static bool IsMouseWheelInterceptedByGraphics { get; set; }

		public static bool IsShowingMessageBox { get; set; }

		/// <summary>
		/// True between <see cref="LockPainting"/> and the matching <see cref="UnlockPainting"/>.
		/// </summary>
		public static bool IsPaintingLocked => paintingLockCount > 0;

		/// <summary>
		/// True while a message box is up or painting is locked: the messages are then left alone.
		/// </summary>
		public static bool AreMessagesLocked => IsShowingMessageBox || IsPaintingLocked;

		/// <summary>
		/// Locks painting; the calls nest.
		/// </summary>
		public static void LockPainting()
		{
			paintingLockCount++;
		}

		public static void UnlockPainting()
		{
			if (paintingLockCount > 0)
			{
				paintingLockCount--;
			}
		}

		/// <summary>
		/// Makes a satellite resource assembly that is not found in the culture folders of the
		/// application be searched in the culture folders next to the assembly it localizes, so
		/// that assemblies loaded from other folders find their translations.
		/// </summary>
		public static void RerouteLocalizationFoldersSearch()
		{
			if (isLocalizationRerouted)
			{
				return;
			}
			isLocalizationRerouted = true;
			AppDomain.CurrentDomain.AssemblyResolve += (inSender, inArgs) =>
			{
				AssemblyName lName = new AssemblyName(inArgs.Name);
				if (!lName.Name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase) || lName.CultureInfo == null || inArgs.RequestingAssembly == null || string.IsNullOrEmpty(inArgs.RequestingAssembly.Location))
				{
					return null;
				}
				string lPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(inArgs.RequestingAssembly.Location), lName.CultureInfo.Name, lName.Name + ".dll");
				return File.Exists(lPath) ? Assembly.LoadFrom(lPath) : null;
			};
		}
	}
}
