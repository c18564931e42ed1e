/*
 * One announcement read from XML, with its id, access level and version conditions kept as raw
 * strings, plus its country entries and its texts by language.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZalsaNia.Deployment.Update
{
	public class Notification
	{
		[XmlAttribute("id")]
		public String Id { get; set; }
		[XmlAttribute("accesslevel")]
		public String AccessLevel { get; set; }
		[XmlAttribute("version")]
		public String Version { get; set; }
		[XmlAttribute("versionequal")]
		public String VersionEqual { get; set; }
		[XmlAttribute("versionbefore")]
		public String VersionBefore { get; set; }
		[XmlArray("countrysdisplay")]
		[XmlArrayItem("countrydisplay")]
		public List<CountryDisplay> CountrysDisplay { get; set; }
		/// <summary>
		/// The XML element name is spelled "langages", and the serializer matches it exactly, so
		/// the source XML must use that spelling for this list to load.
		/// </summary>
		[XmlArray("langages")]
		[XmlArrayItem("language")]
		public List<Language> Languages { get; set; }
	}
}
