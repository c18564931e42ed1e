/*
 * Groups several ContextGroupMenuItem children and chooses among them through the active
 * ContextGroup, which the list's DisplayedContextMenuItems uses to decide whose items appear. The
 * ActiveContextGroup attribute is read and written as '$' followed by the enum name. The first
 * group parsed from it that is not None is kept as OriginalActiveContextGroup.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>Menu item deserialized from a Menu.xml file which describes a menu entry of an IContextMenuProvider.</summary>
	public sealed class ContextGroupsMenuItem : BaseContextMenuItem
	{
		#region Methods

		public ContextGroupsMenuItem()
			: base()
		{
		}

		public override object Clone()
		{
			ContextGroupsMenuItem clone = base.Clone() as ContextGroupsMenuItem;
			if (clone == null)
			{
				throw new Exception("Invalid clone type.");
			}
			// The round trip through the key string also fills the clone's
			// OriginalActiveContextGroup, because the clone's original group is still None at that
			// point.
			clone.ActiveContextGroupKey = ActiveContextGroupKey;

			// The new list is assigned through the setter so the clone owns it. Each child is cast
			// to ContextGroupMenuItem, so any other child type throws here.
			clone.ContextMenuItems = new BaseContextMenuItemList();
			foreach (ContextGroupMenuItem contextItemMenuItem in ContextMenuItems)
			{
				clone.ContextMenuItems.Add((ContextGroupMenuItem)contextItemMenuItem.Clone());
			}
			return clone;
		}

		internal override void SealedInternal()
		{
		}
		#endregion

		#region Properties

		[XmlAttribute(AttributeName = "ActiveContextGroup")]
		public string ActiveContextGroupKey
		{
			get
			{
				// For example, an active group of Tools gives "$Tools", the same form the setter
				// accepts.
				return "$" + activeContextGroup.ToString();
			}
			set
			{
				// "tools" without the '$' throws ArgumentException, and null throws at StartsWith.
				// "$tools" parses to Tools, ignoring case.
				if (!value.StartsWith("$")) throw new ArgumentException("ActiveContextGroup must start by a '$' character.");

				activeContextGroup = (ContextGroup)Enum.Parse(typeof(ContextGroup), value.Remove(0, 1), true);
				// The original group is recorded only while it is still None, so later keys do not
				// overwrite it. Setting ActiveContextGroup directly never touches it.
				if (originalActiveContextGroup == ContextGroup.None)
				{
					originalActiveContextGroup = activeContextGroup;
				}
			}
		}

		[XmlIgnore()]
		public ContextGroup ActiveContextGroup
		{
			get
			{
				return activeContextGroup;
			}
			set
			{
				activeContextGroup = value;
			}
		}

		[XmlIgnore()]
		internal ContextGroup OriginalActiveContextGroup
		{
			get
			{
				return originalActiveContextGroup;
			}
		}

		[XmlIgnore()]
		public ContextGroupMenuItem ActiveContextGroupMenuItem
		{
			get
			{
				// Returns the first child whose group equals the active group, or null when none
				// matches.
				foreach (ContextGroupMenuItem contextGroupMenuItem in contextMenuItems)
				{
					if (contextGroupMenuItem.ContextGroup == ActiveContextGroup)
					{
						return contextGroupMenuItem;
					}
				}
				return null;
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
		#endregion

		#region Data

		private ContextGroup activeContextGroup;
		private ContextGroup originalActiveContextGroup;

		// field is not readonly to allow hand construction of ContextGroupsMenuItem object.
		private BaseContextMenuItemList contextMenuItems = new BaseContextMenuItemList();
		#endregion
	}
}
