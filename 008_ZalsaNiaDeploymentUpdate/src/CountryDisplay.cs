/*
 * XML-bound country entry of an announcement; its date attributes stay strings and are parsed
 * later, when notices are filtered.
 */
using System;
using System.Xml.Serialization;

namespace ZalsaNia.Deployment.Update
{
	public class CountryDisplay
	{
		[XmlAttribute("name")]
		public String Name { get; set; }
		[XmlAttribute("startdate")]
		public String StartDate { get; set; }
		[XmlAttribute("enddate")]
		public String EndDate { get; set; }
	}
}
