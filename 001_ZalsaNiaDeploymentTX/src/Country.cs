using System.Globalization;

namespace ZalsaNia.Deployment.TX
{
	/// <summary>
	/// The user's country.
	/// </summary>
	public static class Country
	{
		/// <summary>
		/// Two-letter ISO code of the user's region, for instance "FR".
		/// </summary>
		public static string GetUserCode()
		{
			return RegionInfo.CurrentRegion.TwoLetterISORegionName;
		}
	}
}
