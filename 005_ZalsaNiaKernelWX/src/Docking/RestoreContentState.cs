using System;
using System.Reflection;
using System.Xml;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// First link of a restore: the side (or floating) the content was on, and the contents of the
	/// zones that were outside its zone. It picks the zone of that side holding a friend of the
	/// content, else the first zone of that side, else makes a zone inside those outer zones, and
	/// hands it on to the next link.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal class RestoreContentState : RestoreContent
	{
		private DockingState state;
		private StringList outerKeys;

		public RestoreContentState()
		{
			outerKeys = new StringList();
		}

		public RestoreContentState(RestoreContent inChild, DockingState inState, DockedContent inContent)
			: this(inChild, inState, inContent, new StringList())
		{
		}

		public RestoreContentState(RestoreContent inChild, DockingState inState, DockedContent inContent, StringList inOuterKeys)
			: base(inChild, inContent)
		{
			state = inState;
			outerKeys = inOuterKeys;
		}

		/// <summary>The side the content goes back to.</summary>
		public DockingState State
		{
			get { return state; }
		}

		internal override void PerformRestore(DockingManager inDockingManager)
		{
			RestoreContentWindow restoreWindow = Child as RestoreContentWindow;
			StringList friendKeys = restoreWindow != null ? restoreWindow.BestFriendKeys : new StringList();
			WindowZone zone = inDockingManager.GetZoneForRestore(state, friendKeys, outerKeys, Content);
			PerformRestore(zone);
		}

		internal override void PerformRestore(WindowZone inZone)
		{
			if (Child != null)
				Child.PerformRestore(inZone);
			else
				inZone.ContentWindows.Add(inZone.DockingManager.CreateWindowForContent(Content));
		}

		protected override void SaveInternalToXml(XmlTextWriter inWriter)
		{
			base.SaveInternalToXml(inWriter);
			inWriter.WriteStartElement("State");
			inWriter.WriteAttributeString("Value", state.ToString());
			inWriter.WriteEndElement();
			outerKeys.SaveToXml("OuterKeys", inWriter);
		}

		protected override void LoadInternalFromXml(XmlTextReader inReader, int inFormatVersion)
		{
			base.LoadInternalFromXml(inReader, inFormatVersion);
			if (!inReader.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (inReader.Name != "State")
				throw new ArgumentException("Node 'State' expected but not found");
			state = (DockingState)Enum.Parse(typeof(DockingState), inReader.GetAttribute(0));
			outerKeys.LoadFromXml("OuterKeys", inReader);
		}
	}
}
