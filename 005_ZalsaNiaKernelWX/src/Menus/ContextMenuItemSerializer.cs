using System.Xml.Serialization;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
	/// <summary>
	/// XML serializer of the context menus read alone, which the menu code expects pre-generated; a plain <see cref="XmlSerializer"/> of the type does its work.
	/// </summary>
	public sealed class ContextMenuItemSerializer : XmlSerializer
	{
		public ContextMenuItemSerializer() : base(typeof(ZalsaNia.Kernel.WX.Menus.ContextMenuItem))
		{
		}
	}
}
