/*
 * Menu item, stored as XML attributes, that runs a ShellExecuteCommand. Before the command builds
 * a menu-strip or tool-strip item, the item copies its name, file path and automation flag onto
 * the command. A null command or one of another type is rejected with an exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Commands;
using CommandMenuResources = ZalsaNia.Kernel.WX.Resources.CommandMenuResources;

namespace ZalsaNia.Kernel.WX.Menus
{
	public sealed class ShellExecuteCommandMenuItem : CommandMenuItem
	{
		string name;
		string filePath;
		bool automation;

		public ShellExecuteCommandMenuItem() : base(typeof(ShellExecuteCommand))
		{
		}
		[System.Xml.Serialization.XmlAttribute("Name")]
		public string Name {get{return name;}set{name = value;}}
		[System.Xml.Serialization.XmlAttribute("FilePath")]
		public string FilePath {get{return filePath;}set{filePath = value;}}
		[System.Xml.Serialization.XmlAttribute("Automation")]
		public bool Automation {get{return automation;}set{automation = value;}}

		protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			if (Command == null)
				throw new Exception("No command for menu item");
			var command = Command as ShellExecuteCommand;
			if (command == null)
				throw new Exception("Command must be a ShellExecuteCommand.");
			// These values are written to the shared Command each time an item is built, so the
			// command always runs with this menu item's settings.
			command.FilePath = FilePath;
			command.Name = Name;
			command.Automation = Automation;

			return Command.CreateItemForMenuStrip(inDesiredSize) as IToolStripItem;
		}
		/// <summary>
		/// Works the same as the menu-strip version but builds a tool-strip item.
		/// </summary>
		protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			if (Command == null)
				throw new Exception("No command for menu item");
			var command = Command as ShellExecuteCommand;
			if (command == null)
				throw new Exception("Command must be a ShellExecuteCommand.");
			command.FilePath = FilePath;
			command.Name = Name;
			command.Automation = Automation;
			return Command.CreateItemForToolStrip(inDesiredSize) as IToolStripItem;
		}

		/// <summary>
		/// FilePath and Automation are set on the copy here; Name is not set by this method.
		/// </summary>
		public override object Clone()
		{
			var item = base.Clone() as ShellExecuteCommandMenuItem;
			if (item == null)
				throw new Exception("Invalid clone type.");
			item.FilePath = FilePath;
			item.Automation = Automation;
			return item;
		}
	}
}
