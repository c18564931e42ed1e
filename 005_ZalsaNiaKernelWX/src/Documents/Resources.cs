using ZalsaNia.Kernel.SX.Resources;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX.Documents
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

		#region Methods

		///	<summary>
		///	The text of a choice of every document type.
		///	</summary>
		public static string GetAllTypesString()
		{
			return Manager.GetString("All types");
		}

		///	<summary>
		///	The text of the choice of no document.
		///	</summary>
		public static string GetUnspecifiedString()
		{
			return Manager.GetString("Unspecified");
		}

		#endregion Methods
	}
}
