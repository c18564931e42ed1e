using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.TX.Units
{
	///	<summary>
	///	Provides the resources of the units namespace.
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
