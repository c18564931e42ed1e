using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	Functions for starting and stopping a session.
	///	</summary>
	internal static class Session
	{
		#region Methods

		///	<summary>
		///	Starts the statistics.
		///	</summary>
		public static void Start()
		{
			StatisticsManager.Start();
		}

		///	<summary>
		///	Ends the statistics.
		///	</summary>
		public static void End()
		{
			StatisticsManager.End();
		}

		#endregion Methods
	}
}
