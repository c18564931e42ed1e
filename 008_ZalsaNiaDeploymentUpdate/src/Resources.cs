using ZalsaNia.Kernel.SX.Resources;

namespace ZalsaNia.Deployment.Update
{
	/// <summary>
	/// Provides all application's resources.
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager manager;

		static Resources()
		{
			// One manager for the whole process, created before the first access to Manager.
			Resources.manager = new ResourceManager(typeof(Resources));
		}

		/// <summary>
		/// Gets the resource's manager.
		/// </summary>
		public static ResourceManager Manager
		{
			get
			{
				return Resources.manager;
			}
		}
	}
}
