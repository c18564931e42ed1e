/*
 * Keeps context menu changes by command type name and reads or writes them through
 * IXmlSerializable as a flat list of Command elements inside the dictionary's own element. ReadXml
 * sets each entry by key, so when a Type appears twice the later element wins. A missing attribute
 * reads as null, and WriteXml leaves out null values, so they stay null after a write and a read.
 * Clone puts the same value objects into a new dictionary; those objects only expose getters.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The changes of the context menu a customized menu keeps, by full type name of command. In the menu XML each one
	/// is a Command element: &lt;Command Type="..." IsInContextMenuStock="true" ContextMenuLevel="Others" /&gt;.
	/// </summary>
	public sealed class CustomContextMenuDictionary : Dictionary<string, CustomCommandData>, IXmlSerializable, ICloneable
	{
		private const string CommandElement = "Command";
		private const string TypeAttribute = "Type";
		private const string StockAttribute = "IsInContextMenuStock";
		private const string LevelAttribute = "ContextMenuLevel";

		public object Clone()
		{
			CustomContextMenuDictionary lClone = new CustomContextMenuDictionary();
			foreach (KeyValuePair<string, CustomCommandData> lPair in this)
				lClone.Add(lPair.Key, lPair.Value);
			return lClone;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// An empty element such as <Custom/> has no end tag, so it is consumed here on its
			// own; the ReadEndElement call below would fail on it.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				return;
			}

			reader.ReadStartElement();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				// Text, comments and elements with any other name are passed over, so only Command
				// elements become entries.
				if (reader.NodeType != XmlNodeType.Element || reader.Name != CommandElement)
				{
					reader.Skip();
					continue;
				}

				string lStock = reader.GetAttribute(StockAttribute);
				string lLevel = reader.GetAttribute(LevelAttribute);
				this[reader.GetAttribute(TypeAttribute)] = new CustomContextMenuValue(
					lStock == null ? (bool?)null : XmlConvert.ToBoolean(lStock),
					lLevel == null ? (ContextMenuLevel?)null : (ContextMenuLevel)Enum.Parse(typeof(ContextMenuLevel), lLevel));
				// Skip moves past the whole Command element, including any content, to its next
				// sibling.
				reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (KeyValuePair<string, CustomCommandData> lPair in this)
			{
				writer.WriteStartElement(CommandElement);
				writer.WriteAttributeString(TypeAttribute, lPair.Key);
				if (lPair.Value.IsInContextMenuStock != null)
					writer.WriteAttributeString(StockAttribute, XmlConvert.ToString(lPair.Value.IsInContextMenuStock.Value));
				if (lPair.Value.ContextMenuLevel != null)
					writer.WriteAttributeString(LevelAttribute, lPair.Value.ContextMenuLevel.Value.ToString());
				writer.WriteEndElement();
			}
		}
	}
}
