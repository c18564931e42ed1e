using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX.Protection
{
	///	<summary>
	///	Provides methods that access to the resources associated to the namespace.
	///	</summary>
	internal static class Resources
	{
		private static readonly ResourceManager manager = new ResourceManager(typeof(Resources));

		///	<summary>
		///	Returns the resource manager.
		///	</summary>
		public static ResourceManager Manager
		{
			get { return manager; }
		}
	}
}
