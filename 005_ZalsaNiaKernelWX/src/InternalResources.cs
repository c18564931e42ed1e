using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX
{
	///	<summary>
	///	The resources of the framework's own messages that no namespace owns (invalid configuration, names
	///	already used, theme names...). A missing text gives back its key, the English text.
	///	</summary>
	internal static class InternalResources
	{
		private static readonly ResourceManager manager = new ResourceManager(typeof(InternalResources));

		///	<summary>
		///	Returns the resource manager.
		///	</summary>
		public static ResourceManager Manager
		{
			get { return manager; }
		}
	}
}
