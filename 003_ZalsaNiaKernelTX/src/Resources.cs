using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.TX
{
	///	<summary>
	///	Provides the resources of the assembly; a missing text gives its key, the English text.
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
