using ZalsaNia.Kernel.SX.Resources;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX.Pdm.Search.Definition
{
	///	<summary>
	///	Provides methods that access to the resources associated to the namespace.
	///	</summary>
	internal static class Resources
	{
		#region Fields

		private static ResourceManager manager;

		#endregion Fields

		#region Constructors

		static Resources()
		{
			manager = new ResourceManager(typeof(Resources));
		}
		#endregion Constructors

		#region Properties

		///	<summary>
		///	Returns the resource manager.
		///	</summary>
		public static ResourceManager Manager
		{
			get { return manager; }
		}

		#endregion Properties
	}
}
