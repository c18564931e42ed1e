using System.Xml.Serialization;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
	/// <summary>
	/// XML serializer of the context menu items, which the menu code expects pre-generated; a plain <see cref="XmlSerializer"/> of the type does its work.
	/// </summary>
	public sealed class BaseContextMenuItemSerializer : XmlSerializer
	{
		public BaseContextMenuItemSerializer() : base(typeof(ZalsaNia.Kernel.WX.Menus.BaseContextMenuItem))
		{
		}
	}
}
