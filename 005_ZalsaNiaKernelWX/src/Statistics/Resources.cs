using ZalsaNia.Kernel.SX.Resources;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	Provides methods that access to the nomad resources associated to the current assembly.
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
		///	Gets the translation of a string.
		///	</summary>
		public static string GetTranslation(string inString)
		{
			// Falls back to the key itself when no translation exists.
			string translation = ((System.Resources.ResourceManager)Manager).GetString(inString);
			if (translation != null) return translation;

			return inString;
		}

		#endregion Methods
	}
}
