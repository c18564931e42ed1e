using ZalsaNia.Kernel.SX.Resources;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.WX.Controls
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

		public static System.Drawing.Icon GetUpArrowIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "UpArrow.ico", inSize);
		}

		public static System.Drawing.Icon GetDownArrowIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "DownArrow.ico", inSize);
		}

		public static System.Drawing.Icon GetLeftArrowIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "LeftArrow.ico", inSize);
		}

		public static System.Drawing.Icon GetRightArrowIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "RightArrow.ico", inSize);
		}

		///	<summary>
		///	The icon of the tree view of a <see cref="HierarchicalControl"/>.
		///	</summary>
		public static System.Drawing.Icon GetHierarchicalViewIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "HierarchicalView.ico", inSize);
		}

		///	<summary>
		///	The icon of the flat view of a <see cref="HierarchicalControl"/>.
		///	</summary>
		public static System.Drawing.Icon GetFlatViewIcon(System.Drawing.Size inSize)
		{
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetIconWithExtension(typeof(Resources), "FlatView.ico", inSize);
		}

		#endregion Methods
	}
}
