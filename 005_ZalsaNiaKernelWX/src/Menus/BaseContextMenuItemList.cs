/*
 * Holds the context menu items of a menu and serializes them as XML: a DefaultContext attribute
 * followed by one element per item. DisplayedContextMenuItems flattens the list for display. A
 * ContextGroupsMenuItem is replaced by the shown children of its child whose group is active, and
 * a ContextMenuItem whose IsShown is false is skipped. ActiveContextIndex is a position in that
 * flattened sequence. On first read it picks the item whose key matches DefaultContextMenuItemKey,
 * and both that pick and later changes run the chosen item's command.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using Microsoft.Xml.Serialization;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.GraphicLinks;
using ZalsaNia.Kernel.SX.Serialization;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>A list of <see cref="BaseContextMenuItem" />.</summary>
	public sealed class BaseContextMenuItemList : ListWithEvents<BaseContextMenuItem>, IXmlSerializable, IOwnerProvider, ICloneable
	{
		#region Methods

		/// <summary>
		/// The base hook runs first, then the item's Owner is pointed at this list, so every
		/// inserted item knows which list contains it.
		/// </summary>
		protected override void OnInserting(int inIx, BaseContextMenuItem inObject)
		{
			base.OnInserting(inIx, inObject);

			inObject.Owner = this;
		}

		/// <summary>
		/// The only caller is the Owner setter, and it calls this only when the owner actually
		/// changes.
		/// </summary>
		private void OnOwnerChanged(EventArgs e)
		{
			if (OwnerChanged != null)
			{
				OwnerChanged(this, e);
			}
		}
		#endregion

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// DefaultContext is read only when the element has exactly one attribute. With no
			// attributes, or with more than one, DefaultContextMenuItemKey keeps its previous
			// value.
			if (reader.AttributeCount == 1)
			{
				DefaultContextMenuItemKey = reader.GetAttribute("DefaultContext");
			}

			// An empty list is written as an empty element (<ContextMenuItems DefaultContext="" />): it has no end element.
			bool lIsEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (lIsEmpty)
				return;
			// The loop consumes children until the list's end tag. Comments are skipped, and every
			// other node is given to the generated serializer, which reads one item element.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType == XmlNodeType.Comment)
				{
					reader.Skip();
					continue;
				}

				BaseContextMenuItem contextMenuItem = baseContextMenuItemSerializer.Deserialize(reader) as BaseContextMenuItem;
				Add(contextMenuItem);
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			// The attribute is written before any child element, because XmlWriter accepts
			// attributes only while the start tag is open.
			writer.WriteAttributeString("DefaultContext", DefaultContextMenuItemKey);
			foreach (BaseContextMenuItem contextMenuItem in this)
			{
				baseContextMenuItemSerializer.Serialize(writer, contextMenuItem);
			}
		}

		/// <summary>
		/// Each item is cloned, so the copy is deep. ActiveContextIndex and Owner are not copied,
		/// so the clone starts at -1 and recomputes its index from the default key on first read.
		/// </summary>
		public override object Clone()
		{
			BaseContextMenuItemList clone = new BaseContextMenuItemList();
			clone.DefaultContextMenuItemKey = DefaultContextMenuItemKey;
			foreach (BaseContextMenuItem contextMenuItem in this)
			{
				clone.Add((BaseContextMenuItem)contextMenuItem.Clone());
			}
			return clone;
		}

		#region Properties

		public string DefaultContextMenuItemKey
		{
			get
			{
				return defaultContextMenuItemKey;
			}
			set
			{
				defaultContextMenuItemKey = value;
			}
		}

		internal int ActiveContextIndex
		{
			get
			{
				// -1 means not yet computed, and an empty list keeps returning -1. For example,
				// with displayed keys "R.$A" and "R.$B" and DefaultContext "R.$B", the index
				// becomes 1 and that item's command runs. With no match, the index stays 0 and no
				// command runs.
				if (activeContextIndex == -1 && Count != 0)
				{
					activeContextIndex = 0;
					int i = -1;
					foreach (BaseContextMenuItem contextMenuItem in DisplayedContextMenuItems)
					{
						string contextKey = contextMenuItem.ResourceFullName + "." + contextMenuItem.TextKey;
						++i;
						if (contextKey == DefaultContextMenuItemKey)
						{
							activeContextIndex = i;
							ContextMenuItem cmi = contextMenuItem as ContextMenuItem;
							if (cmi != null) cmi.InvokeCommand(); // Ensure command use, even tho there is nothing to show!
							break;
						}
					}
				}
				return activeContextIndex;
			}
			set
			{
				// Assigning the current index does nothing. While MenuCustomizer.IsActive, the new
				// index is stored but no command runs.
				if (activeContextIndex != value)
				{
					activeContextIndex = value;

					if (MenuCustomizer.IsActive) return;

					// The loop walks the displayed items to the new position; an index past the
					// end runs no command.
					int i = 0;
					foreach (BaseContextMenuItem contextMenuItem in DisplayedContextMenuItems)
					{
						if (i == activeContextIndex)
						{
							ContextMenuItem cmi = contextMenuItem as ContextMenuItem;
							if (cmi != null) cmi.InvokeCommand();
							break;
						}
						++i;
					}
				}
			}
		}

		/// <summary>
		/// This is a lazy iterator, so IsShown and the active group are evaluated anew on each
		/// enumeration, not when the property is read.
		/// </summary>
		internal IEnumerable<BaseContextMenuItem> DisplayedContextMenuItems
		{
			get
			{
				foreach (BaseContextMenuItem baseContextMenuItem in this)
				{
					ContextGroupsMenuItem contextGroupsMenuItem = baseContextMenuItem as ContextGroupsMenuItem;
					if (contextGroupsMenuItem != null)
					{
						ContextGroupMenuItem contextGroupMenuItem = null;
						// Children are cast to ContextGroupMenuItem, so any other child type
						// throws. Two children matching the active group also throw.
						foreach (ContextGroupMenuItem item in contextGroupsMenuItem.ContextMenuItems)
						{
							if (item.ContextGroup == contextGroupsMenuItem.ActiveContextGroup)
							{
								if (contextGroupMenuItem != null)
								{
									throw new Exception("A menu can contain only one ContextGroupsMenuItem.");
								}
								else
								{
									contextGroupMenuItem = item;
								}
							}
						}
						// When no child matches the active group, the ContextGroupsMenuItem
						// contributes nothing to the displayed sequence.
						if (contextGroupMenuItem != null)
						{
							foreach (BaseContextMenuItem item in contextGroupMenuItem.ContextMenuItems)
							{
								{
									ContextMenuItem cmi = item as ContextMenuItem;
									// Inside a group, only hidden ContextMenuItems are dropped;
									// items of any other type are yielded as they are.
									if (cmi != null && !cmi.IsShown) continue;
								}
								yield return item;
							}
						}
					}
					else
					{
						{
							ContextMenuItem cmi = baseContextMenuItem as ContextMenuItem;
							if (cmi != null && !cmi.IsShown) continue;
						}
						yield return baseContextMenuItem;
					}
				}
			}
		}

		internal int DisplayedContextMenuItemCount
		{
			get
			{
				int i = 0;

				// The count comes from a full enumeration, so each call re-evaluates IsShown on
				// every item.
				foreach (object obj in DisplayedContextMenuItems)
				{
					++i;
				}

				return i;
			}
		}

		internal ContextGroupsMenuItem ContextGroupsMenuItem
		{
			get
			{
				// Returns the first ContextGroupsMenuItem in list order, or null when there is
				// none.
				foreach (BaseContextMenuItem baseContextMenuItem in this)
				{
					ContextGroupsMenuItem contextGroupsMenuItem = baseContextMenuItem as ContextGroupsMenuItem;
					if (contextGroupsMenuItem != null)
					{
						return (ContextGroupsMenuItem)contextGroupsMenuItem;
					}
				}
				return null;
			}
		}

		[XmlIgnore]
		public object Owner
		{
			get
			{
				return owner;
			}
			internal set
			{
				if (owner != value)
				{
					owner = value;

					OnOwnerChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Data

		public event EventHandler OwnerChanged;

		/// <summary>
		/// A single generated serializer instance is shared by all lists, for both reading and
		/// writing.
		/// </summary>
		private static Microsoft.Xml.Serialization.GeneratedAssembly.BaseContextMenuItemSerializer baseContextMenuItemSerializer = new Microsoft.Xml.Serialization.GeneratedAssembly.BaseContextMenuItemSerializer();

		private string defaultContextMenuItemKey;
		private int activeContextIndex = -1;
		private object owner;
		#endregion
	}
}
