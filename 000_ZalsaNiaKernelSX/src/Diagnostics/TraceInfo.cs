/*
 * Builds one-line texts about the current process for the log and error reports: a header with
 * version, date, system and command line, then memory use, user interface object counts and
 * processor counts. The "WithDelta" methods store their readings in static fields and report the
 * change since their own previous call. Because those fields start at zero, a first call reports
 * the whole value as the change. User interface counts come from GetGuiResources on Windows and
 * from the handle count elsewhere.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// Texts on the process for the log and the error reports: memory, user interface resources, processor.
	/// The "WithDelta" forms add the change since their previous call.
	/// </summary>
	public static class TraceInfo
	{
		/// <summary>
		/// Flag values that GetGuiResources takes to choose between counting GDI objects (0) and
		/// USER objects (1).
		/// </summary>
		private const int GdiObjects = 0;
		private const int UserObjects = 1;

		[DllImport("user32.dll")]
		private static extern int GetGuiResources(IntPtr inProcess, int inFlags);

		/// <summary>
		/// Readings from the previous "WithDelta" call; only those methods update them.
		/// </summary>
		private static long lastWorkingSet;
		private static long lastManagedMemory;
		private static int lastGdiObjectCount;
		private static int lastUserObjectCount;

		/// <summary>
		/// Product version, date, system, process and command line.
		/// </summary>
		public static string GetHeader()
		{
			StringBuilder lText = new StringBuilder();
			lText.AppendLine("Version: " + Version.Current + " (" + Version.CurrentIterationName + ")");
			lText.AppendLine("Date: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			lText.AppendLine("System: " + Environment.OSVersion.GetReadableName(true) + (System.Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit"));
			lText.AppendLine("Process: " + System.Diagnostics.Process.GetCurrentProcess().ProcessName + (System.Environment.Is64BitProcess ? " 64-bit" : " 32-bit") + ", CLR " + System.Environment.Version);
			lText.Append("Command line: " + System.Environment.CommandLine);
			return lText.ToString();
		}

		public static string GetProcessMemoryInfo()
		{
			using (System.Diagnostics.Process lProcess = System.Diagnostics.Process.GetCurrentProcess())
				return "Working set: " + ToMegaBytes(lProcess.WorkingSet64) + ", private: " + ToMegaBytes(lProcess.PrivateMemorySize64) + ", managed: " + ToMegaBytes(System.GC.GetTotalMemory(false));
		}

		public static string GetProcessMemoryInfoWithDelta()
		{
			using (System.Diagnostics.Process lProcess = System.Diagnostics.Process.GetCurrentProcess())
			{
				long lWorkingSet = lProcess.WorkingSet64;
				long lManagedMemory = System.GC.GetTotalMemory(false);
				// Each delta is the current reading minus the stored one. For example, a working
				// set of 52428800 bytes after a stored 41943040 gives "50.0 MB (+10.0 MB)".
				string lText = "Working set: " + ToMegaBytes(lWorkingSet) + " (" + ToSignedMegaBytes(lWorkingSet - lastWorkingSet) + "), managed: "
					+ ToMegaBytes(lManagedMemory) + " (" + ToSignedMegaBytes(lManagedMemory - lastManagedMemory) + ")";
				lastWorkingSet = lWorkingSet;
				lastManagedMemory = lManagedMemory;
				return lText;
			}
		}

		/// <summary>
		/// Counts of GDI and USER objects of the process (Windows); the handle count elsewhere.
		/// </summary>
		public static string GetGuiResourceInfo()
		{
			using (System.Diagnostics.Process lProcess = System.Diagnostics.Process.GetCurrentProcess())
			{
				if (!Environment.OSVersion.IsWindows)
					return "Handles: " + lProcess.HandleCount;
				return "GDI objects: " + GetGuiResources(lProcess.Handle, GdiObjects) + ", USER objects: " + GetGuiResources(lProcess.Handle, UserObjects);
			}
		}

		public static string GetGuiResourceInfoWithDelta()
		{
			using (System.Diagnostics.Process lProcess = System.Diagnostics.Process.GetCurrentProcess())
			{
				bool lIsWindows = Environment.OSVersion.IsWindows;
				// Off Windows, the handle count takes the GDI slot and the USER count stays 0, so
				// its delta is always 0 and is not printed.
				int lGdiObjectCount = lIsWindows ? GetGuiResources(lProcess.Handle, GdiObjects) : lProcess.HandleCount;
				int lUserObjectCount = lIsWindows ? GetGuiResources(lProcess.Handle, UserObjects) : 0;
				// The format "+0;-0;0" signs both directions and leaves zero bare: 5 gives "+5",
				// -3 gives "-3", 0 gives "0".
				string lText = (lIsWindows ? "GDI objects: " : "Handles: ") + lGdiObjectCount + " (" + (lGdiObjectCount - lastGdiObjectCount).ToString("+0;-0;0") + ")";
				if (lIsWindows)
					lText += ", USER objects: " + lUserObjectCount + " (" + (lUserObjectCount - lastUserObjectCount).ToString("+0;-0;0") + ")";
				lastGdiObjectCount = lGdiObjectCount;
				lastUserObjectCount = lUserObjectCount;
				return lText;
			}
		}

		public static string GetProcessorInfo()
		{
			return "Processors: " + System.Environment.ProcessorCount + ", unused by computations: " + Threading.Session.UnusedProcessorCount;
		}

		private static string ToMegaBytes(long inBytes)
		{
			// Converts bytes to binary megabytes with one decimal: 1572864 bytes gives "1.5 MB".
			return (inBytes / (1024.0 * 1024.0)).ToString("F1") + " MB";
		}

		private static string ToSignedMegaBytes(long inBytes)
		{
			// Same conversion, but positive values get a "+" and zero shows as "0.0".
			return (inBytes / (1024.0 * 1024.0)).ToString("+0.0;-0.0;0.0") + " MB";
		}
	}
}
