using System;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Provides helpers on quantities.
	/// </summary>
	public static class Tools
	{
		/// <summary>
		/// Gets a remaining time in its two largest units, as "2 h 05 min" or "40 s".
		/// </summary>
		/// <param name="inTimeSpan"> remaining time</param>
		/// <returns>remaining time string</returns>
		public static string GetRemainingTimeString(TimeSpan inTimeSpan)
		{
			if (inTimeSpan.TotalHours >= 1)
			{
				return string.Format("{0} {1} {2:00} {3}", (int)inTimeSpan.TotalHours, TimeUnits.Hour.Symbol, inTimeSpan.Minutes, TimeUnits.Minute.Symbol);
			}
			if (inTimeSpan.TotalMinutes >= 1)
			{
				return string.Format("{0} {1} {2:00} {3}", inTimeSpan.Minutes, TimeUnits.Minute.Symbol, inTimeSpan.Seconds, TimeUnits.Second.Symbol);
			}
			return string.Format("{0} {1}", inTimeSpan.Seconds, TimeUnits.Second.Symbol);
		}
	}//Tools
}//ZalsaNia.Kernel.TX.Units
