using System.Xml.Serialization;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
	/// <summary>
	/// XML serializer of the menus, which the menu code expects pre-generated; a plain <see cref="XmlSerializer"/> of the type does its work.
	/// </summary>
	public sealed class MenuSerializer : XmlSerializer
	{
		public MenuSerializer() : base(typeof(ZalsaNia.Kernel.WX.Menus.Menu))
		{
		}
	}
}
