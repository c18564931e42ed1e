using ZalsaNia.Kernel.SX.Resources;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX
{
	///	<summary>
	///	Provides methods that access to the resources of the application framework.
	///	</summary>
	public static class Resources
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

		#region Nested types

		///	<summary>
		///	The resources of the command menu items (names of the menu entries).
		///	</summary>
		public static class CommandMenuResources
		{
			private static readonly ResourceManager manager = new ResourceManager(typeof(CommandMenuResources));

			///	<summary>
			///	Returns the resource manager.
			///	</summary>
			public static ResourceManager Manager
			{
				get { return manager; }
			}
		}

		#endregion Nested types

		#region Properties

		///	<summary>
		///	Returns the resource manager.
		///	</summary>
		public static ResourceManager Manager
		{
			get { return manager; }
		}

		#endregion Properties

		#region Methods

		///	<summary>
		///	The watermark of the search boxes.
		///	</summary>
		public static string GetSearch()
		{
			return Manager.GetString("Search");
		}

		#endregion Methods
	}
}
