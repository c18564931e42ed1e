/*
 * Represents a menu entry whose items come from a CommandsProvider, built from the type name held
 * in the element's text. For a menu strip it yields one ToolStripMenuItem linked back to this
 * entry. CreateItemsForMenuStrip expands the provider's commands into items that also carry this
 * link. Tool strips are not supported.
 */
using System;
using System.Xml;
using ZalsaNia.Kernel.WX.ToolStrips;
using System.Drawing;
using System.Xml.Serialization;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Reflection;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>A menu items provided by a <see cref="CommandsProvider" />.</summary>
	public sealed class CommandsProviderMenuItem : MenuItem
	{
		#region Methods

		protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			ToolStripMenuItem tsMenuItem = new ToolStripMenuItem();
			tsMenuItem.CommandsProviderMenuItem = this;
			return tsMenuItem;
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			throw new NotSupportedException();
		}

		public List<ToolStripItem> CreateItemsForMenuStrip()
		{
			// This throws when no provider exists, for example when the text was never set or its
			// type name did not yield a CommandsProvider.
			if (commandsProvider == null)
			{
				throw new Exception("No CommandsProvider available.");
			}

			List<ToolStripItem> toolStripItems = new List<ToolStripItem>();
			List<MenuCommand> menuCommands = commandsProvider.Commands;
			if (menuCommands == null) throw new Exception("No commands returned by CommandsProviderMenuItem.");
			// Each command builds its item at MenuStrip.DefaultImageSize. A single item that is
			// not an ICommandsProviderToolStripItem aborts the whole expansion, so no partial list
			// is returned.
			foreach (MenuCommand menuCommand in menuCommands)
			{
				ICommandsProviderToolStripItem tsItem = menuCommand.CreateItemForMenuStrip(MenuStrip.DefaultImageSize) as ICommandsProviderToolStripItem;
				if (tsItem != null)
				{
					tsItem.CommandsProviderMenuItem = this;
					toolStripItems.Add(tsItem as ToolStripItem);
				}
				else
				{
					throw new Exception("ToolStripItem must be a ICommandsProviderToolStripItem.");
				}
			}
			return toolStripItems;
		}

		public override object Clone()
		{
			CommandsProviderMenuItem clone = base.Clone() as CommandsProviderMenuItem;
			if (clone == null)
			{
				throw new Exception("Invalid clone type.");
			}
			// The assignment goes through the setter, so the clone gets its provider from a new
			// CreateInstanceFromName call on the type name instead of sharing this one.
			clone.CommandsProviderFullName = CommandsProviderFullName;
			return clone;
		}
		#endregion

		#region Properties

		[XmlText()]
		public string CommandsProviderFullName
		{
			get
			{
				// The name is read back from the provider's runtime type and is not stored, so it
				// is null whenever creation failed.
				if (commandsProvider == null)
				{
					return null;
				}
				else
				{
					return commandsProvider.GetType().FullName;
				}
			}
			set
			{
				// Every assignment creates a new instance. A name that resolves to something other
				// than a CommandsProvider leaves the provider null through the as-cast.
				commandsProvider = Assembly.CreateInstanceFromName(value) as CommandsProvider;
			}
		}
		#endregion


		#region Data

		private CommandsProvider commandsProvider;
		#endregion
	}
}
