using System;
using System.Collections.Generic;
using System.Xml;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Collections
{
	/// <summary>
	/// List of strings.
	/// </summary>
	[Serializable]
	public class StringList : Generic.List<string>
	{
		#region Constructors

		public StringList()
		{
		}

		public StringList(int inCapacity) : base(inCapacity)
		{
		}

		public StringList(IEnumerable<string> inItems) : base(inItems)
		{
		}

		public StringList(IReader inReader) : base(inReader, null)
		{
		}

		#endregion

		#region Xml

		/// <summary>
		/// Writes the element inName holding one "Item" element per string.
		/// </summary>
		public void SaveToXml(string inName, XmlTextWriter inWriter)
		{
			inWriter.WriteStartElement(inName);
			foreach (string lItem in this)
			{
				inWriter.WriteStartElement("Item");
				inWriter.WriteValue(lItem);
				inWriter.WriteEndElement();
			}
			inWriter.WriteEndElement();
		}

		/// <summary>
		/// Replaces the content by what <see cref="SaveToXml"/> wrote; the next node must be the element inName.
		/// </summary>
		public void LoadFromXml(string inName, XmlTextReader inReader)
		{
			Clear();
			if (!inReader.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (inReader.Name != inName)
				throw new ArgumentException("Node '" + inName + "' expected but not found");
			if (inReader.IsEmptyElement)
				return;
			while (inReader.Read() && inReader.NodeType != XmlNodeType.EndElement)
				Add(inReader.ReadString());
		}

		#endregion
	}
}
