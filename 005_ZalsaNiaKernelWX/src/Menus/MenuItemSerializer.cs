using System.Xml.Serialization;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
	/// <summary>
	/// XML serializer of the items of the menu item lists, which the menu code expects pre-generated; a plain <see cref="XmlSerializer"/> of the type does its work.
	/// </summary>
	public sealed class MenuItemSerializer : XmlSerializer
	{
		public MenuItemSerializer() : base(typeof(ZalsaNia.Kernel.WX.Menus.MenuItem))
		{
		}
	}
}
