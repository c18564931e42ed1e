/*
 * A context menu item that stands for one ContextGroup and holds the context items shown while
 * that group is active in its parent ContextGroupsMenuItem. Its Text key doubles as the group
 * name: the setter drops the first character and parses the rest as a ContextGroup, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>Menu item deserialized from a Menu.xml file which describes a menu entry of an IContextMenuProvider.</summary>
	public sealed class ContextGroupMenuItem : BaseContextMenuItem
	{
		#region Methods

		public ContextGroupMenuItem()
			: base()
		{ }

		public override object Clone()
		{
			ContextGroupMenuItem clone = base.Clone() as ContextGroupMenuItem;
			if (clone == null)
			{
				throw new Exception("Invalid clone type.");
			}
			// base.Clone already set TextKey through the override, which parsed the group; the
			// child list is then cloned deeply.
			clone.contextGroup = ContextGroup;
			clone.contextMenuItems = (BaseContextMenuItemList)ContextMenuItems.Clone();
			return clone;
		}

		internal override void SealedInternal()
		{
		}
		#endregion

		#region Properties

		[XmlIgnore()]
		public ContextGroup ContextGroup
		{
			get
			{
				return contextGroup;
			}
		}

		[XmlAttribute(AttributeName = "Text")]
		public override string TextKey
		{
			get
			{
				return base.TextKey;
			}
			set
			{
				base.TextKey = value;
				// For example, "$tools" parses to the member named Tools, ignoring case. A name
				// that is not a ContextGroup member makes Enum.Parse throw, and a null value
				// throws before parsing.
				contextGroup = (ContextGroup)Enum.Parse(typeof(ContextGroup), value.Remove(0, 1), true);
			}
		}

		public BaseContextMenuItemList ContextMenuItems
		{
			get
			{
				return contextMenuItems;
			}
			set
			{
				// Assigning a new list makes this item its owner. Assigning null is allowed and
				// leaves no owner to update.
				if (contextMenuItems != value)
				{
					contextMenuItems = value;
					if (contextMenuItems != null)
					{
						contextMenuItems.Owner = this;
					}
				}
			}
		}

		[XmlIgnore()]
		internal int LastActiveContext
		{
			get
			{
				return lastActiveContext;
			}
			set
			{
				lastActiveContext = value;
			}
		}
		#endregion

		#region Data

		// field is not readonly to allow hand construction of ContextGroupsMenuItem object.
		private BaseContextMenuItemList contextMenuItems = new BaseContextMenuItemList();
		private ContextGroup contextGroup;
		private int lastActiveContext;
		#endregion
	}
}
