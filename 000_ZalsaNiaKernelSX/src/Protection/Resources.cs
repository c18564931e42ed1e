using ZalsaNia.Kernel.SX.Resources;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The strings of the protection (Resources.resx beside this file).
	/// </summary>
	public static class Resources
	{
		#region Fields

		private static readonly ResourceManager manager = new ResourceManager(typeof(Resources));

		#endregion

		#region Properties

		public static ResourceManager Manager => manager;

		#endregion

		#region Methods

		/// <summary>
		/// "EVALUATION VERSION", with the days left.
		/// </summary>
		public static string GetEvaluationMessage()
		{
			return string.Format(GetString("EVALUATION VERSION - {0} days left."), DateManager.EvaluationDaysLeft);
		}

		public static string GetContactResellerMessage()
		{
			return GetString("Please contact your reseller to renew your license.");
		}

		/// <summary>
		/// The string of inKey, or inKey itself when it has none.
		/// </summary>
		internal static string GetString(string inKey)
		{
			return manager.GetString(inKey);
		}

		#endregion
	}
}
