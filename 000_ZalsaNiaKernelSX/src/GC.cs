using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Checks that disposed objects are collected: in checking mode, the objects handed to <see cref="CheckIfObjectIsCollected"/>
	/// are looked at after a full collection, and those still alive are logged as leaks.
	/// </summary>
	public static class GC
	{
		/// <summary>
		/// Delay after which the objects are looked at, in milliseconds.
		/// </summary>
		private const int CheckDelay = 10000;

		private static readonly object syncRoot = new object();

		private static readonly List<(WeakReference Reference, string TypeName)> checkedObjects = new List<(WeakReference, string)>();

		private static System.Threading.Timer timer;

		public static bool IsCheckingOn { get; set; }

		/// <summary>
		/// Setting of the application for its leak messages; this kernel logs the leaks.
		/// </summary>
		public static bool ShowsMemoryLeakMessage { get; set; }

		/// <summary>
		/// Setting of the application for its messages on objects the collector keeps locked.
		/// </summary>
		public static bool ShowsGCLockedMessage { get; set; }

		/// <summary>
		/// Checks, in checking mode, that the disposed object gets collected.
		/// </summary>
		public static void CheckIfObjectIsCollected(object inObject)
		{
			if (!IsCheckingOn)
				return;
			lock (syncRoot)
			{
				checkedObjects.Add((new WeakReference(inObject), inObject.GetType().FullName));
				if (timer == null)
					timer = new System.Threading.Timer(CheckObjects, null, CheckDelay, System.Threading.Timeout.Infinite);
			}
		}

		private static void CheckObjects(object inState)
		{
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			lock (syncRoot)
			{
				foreach ((WeakReference Reference, string TypeName) lObject in checkedObjects)
				{
					if (lObject.Reference.IsAlive)
						Diagnostics.Trace.WriteTimeAndLine("GC: memory leak, disposed object not collected: " + lObject.TypeName);
				}
				checkedObjects.Clear();
				timer.Dispose();
				timer = null;
			}
		}
	}
}
