/*
 * XML-bound text of an announcement in one language: the message lines, the link it opens and an
 * optional image address.
 */
using System;
using System.Xml.Serialization;

namespace ZalsaNia.Deployment.Update
{
	public class Language
	{
		[XmlAttribute("name")]
		public String Name { get; set; }
		[XmlAttribute("message")]
		public String Message { get; set; }
		[XmlAttribute("link")]
		public String Link { get; set; }
		[XmlAttribute("image")]
		public String Image { get; set; }

	}
}
