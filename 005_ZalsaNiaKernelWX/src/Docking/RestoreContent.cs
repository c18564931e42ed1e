using System;
using System.Reflection;
using System.Xml;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Where a hidden, floated or auto-hidden content goes back to. A restore is a chain: each link
	/// finds or makes its level (the zone of a side, then the window of the zone...) and hands the
	/// next level to its <see cref="Child"/>. Links are written to XML with their type name and made
	/// again from it, so derived types keep a public parameterless constructor and their names.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal abstract class RestoreContent
	{
		private RestoreContent child;
		private DockedContent content;

		protected RestoreContent()
		{
		}

		protected RestoreContent(RestoreContent inChild, DockedContent inContent)
		{
			child = inChild;
			content = inContent;
		}

		/// <summary>The next, finer level of the restore; null at the end of the chain.</summary>
		internal RestoreContent Child
		{
			get { return child; }
		}

		/// <summary>The content put back, set again on every link when read from XML.</summary>
		internal DockedContent Content
		{
			get { return content; }
			set
			{
				content = value;
				if (child != null)
					child.Content = value;
			}
		}

		/// <summary>Puts the content back, starting from the docking manager.</summary>
		internal virtual void PerformRestore(DockingManager inDockingManager)
		{
			if (child != null)
				child.PerformRestore(inDockingManager);
		}

		/// <summary>Puts the content back into the zone a parent link chose.</summary>
		internal virtual void PerformRestore(WindowZone inZone)
		{
			if (child != null)
				child.PerformRestore(inZone);
		}

		/// <summary>Puts the content back into the window a parent link chose.</summary>
		internal virtual void PerformRestore(ContentWindow inContentWindow)
		{
			if (child != null)
				child.PerformRestore(inContentWindow);
			else
				inContentWindow.Contents.Add(content);
		}

		/// <summary>
		/// Writes this link and its children as one "Restore" element naming the type of each link.
		/// </summary>
		internal void SaveToXml(XmlTextWriter inWriter)
		{
			inWriter.WriteStartElement("Restore");
			inWriter.WriteAttributeString("Type", GetType().FullName);
			inWriter.WriteAttributeString("HasChild", (child != null).ToString());
			SaveInternalToXml(inWriter);
			if (child != null)
				child.SaveToXml(inWriter);
			inWriter.WriteEndElement();
		}

		/// <summary>
		/// Reads the chain <see cref="SaveToXml"/> wrote; the next node must be its "Restore" element,
		/// and the reader is left on the end of it.
		/// </summary>
		internal static RestoreContent LoadFromXml(XmlTextReader inReader, int inFormatVersion, DockedContent inContent)
		{
			if (!inReader.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (inReader.Name != "Restore")
				throw new ArgumentException("Node 'Restore' expected but not found");

			Type type = typeof(RestoreContent).Assembly.GetType(inReader.GetAttribute("Type"), true);
			if (!typeof(RestoreContent).IsAssignableFrom(type))
				throw new ArgumentException("Type '" + type.FullName + "' is not a restore");
			bool hasChild = bool.Parse(inReader.GetAttribute("HasChild"));
			RestoreContent restore = (RestoreContent)Activator.CreateInstance(type, true);
			if (inReader.IsEmptyElement)
			{
				restore.Content = inContent;
				return restore;
			}

			restore.LoadInternalFromXml(inReader, inFormatVersion);
			if (hasChild)
			{
				restore.child = LoadFromXml(inReader, inFormatVersion, inContent);
			}
			restore.Content = inContent;

			// Moves on to the end of this element.
			if (!inReader.Read() || inReader.NodeType != XmlNodeType.EndElement)
				throw new ArgumentException("End of node 'Restore' expected but not found");
			return restore;
		}

		/// <summary>Writes the data of this link; derived links call the base first.</summary>
		protected virtual void SaveInternalToXml(XmlTextWriter inWriter)
		{
		}

		/// <summary>Reads what <see cref="SaveInternalToXml"/> wrote, in the same order.</summary>
		protected virtual void LoadInternalFromXml(XmlTextReader inReader, int inFormatVersion)
		{
		}
	}
}
