using System.Globalization;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Starts and ends the units.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Gets or sets whether new unit formats take the default imperial unit of their type.
		/// </summary>
		public static bool UsesImperialDefault { get; set; }

		/// <summary>
		/// Starts the session: reads the default system of units, imperial where the region is not metric.
		/// </summary>
		public static void Start()
		{
			UsesImperialDefault = Config.GetBoolValue(typeof(Session), "UsesImperialDefault", !RegionInfo.CurrentRegion.IsMetric);
		}

		/// <summary>
		/// Ends the session.
		/// </summary>
		public static void End()
		{
		}
	}//Session
}//ZalsaNia.Kernel.TX.Units
