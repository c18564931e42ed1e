using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.TX.Properties
{
	///	<summary>
	///	Provides the resources of the properties namespace.
	///	</summary>
	internal static class Resources
	{
		private static ResourceManager manager = new ResourceManager(typeof(Resources));

		///	<summary>
		///	Returns the resource manager.
		///	</summary>
		public static ResourceManager Manager
		{
			get { return manager; }
		}
	}
}
