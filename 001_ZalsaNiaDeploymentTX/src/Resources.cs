using ZalsaNia.Kernel.SX.Resources;

namespace ZalsaNia.Deployment.TX
{
	/// <summary>
	/// Provides the assembly's resources.
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager manager = new ResourceManager(typeof(Resources));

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
