using System.IO;
using System.Xml.Serialization;

namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// XML serialization helpers.
	/// </summary>
	public static class XmlHelper
	{
		/// <summary>
		/// The object the XML text serializes.
		/// </summary>
		public static T XmlStringToObject<T>(string inXml)
		{
			using (StringReader lReader = new StringReader(inXml))
				return (T)new XmlSerializer(typeof(T)).Deserialize(lReader);
		}
	}
}
