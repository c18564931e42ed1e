/*
 * Menu item, stored as XML attributes, that runs an ExecuteSearchCommand. Before the command
 * builds a menu-strip or tool-strip item, the item copies its name and minor revision id onto the
 * command and sets the command's icon. The icon comes from the named command resource when an icon
 * type is set, otherwise from the stored image bytes, otherwise it is null. Both build methods
 * write to the same Command instance, so the last item built decides its settings.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Commands;
using CommandMenuResources = ZalsaNia.Kernel.WX.Resources.CommandMenuResources;
using Bitmap = System.Drawing.Bitmap;

namespace ZalsaNia.Kernel.WX.Menus
{
	public sealed class SearchCommandMenuItem : CommandMenuItem
	{
		string name;
		string minorRevisionId;
		string iconType;
		byte[] iconFromFile;

		public SearchCommandMenuItem() : base(typeof(ExecuteSearchCommand))
		{
		}
		[System.Xml.Serialization.XmlAttribute("Name")]
		public string Name {get{return name;}set{name = value;}}
		[System.Xml.Serialization.XmlAttribute("MinorRevisionId")]
		public string MinorRevisionId {get{return minorRevisionId;}set{minorRevisionId = value;}}
		[System.Xml.Serialization.XmlAttribute("IconType")]
		public string IconType {get{return iconType;}set{iconType = value;}}
		/// <summary>
		/// XmlSerializer stores a byte array attribute as base64 text.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("IconFromFile")]
		public byte[] IconFromFile {get{return iconFromFile;}set{iconFromFile = value;}}

		protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			// Any command other than an ExecuteSearchCommand is rejected, since its search
			// settings are set below.
			if (Command == null)
				throw new Exception("No command for menu item");
			ExecuteSearchCommand command = Command as ExecuteSearchCommand;
			if (command == null)
				throw new Exception("Command must be a ExecuteSearchCommand.");

			command.MinorRevisionIdString = this.MinorRevisionId;
			command.Name = this.Name;
 
			Bitmap icon = null;
			// An icon type takes priority: stored image bytes are used only when the icon type is
			// null or empty.
			if (!string.IsNullOrEmpty(this.iconType))
			{
				icon = MenuCommandStore.GetCommandResourceBitmap(this.iconType, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
			}
			else if (this.iconFromFile != null)
			{
				using (MemoryStream memoryStream = new MemoryStream(this.iconFromFile))
				{
					icon = new Bitmap(memoryStream);
				}
			}
			
			// Set even when null, so an icon left on the command by an earlier build is cleared.
			command.Icon = icon;

			return Command.CreateItemForMenuStrip(inDesiredSize) as IToolStripItem;
		}
		/// <summary>
		/// Works the same as the menu-strip version but builds a tool-strip item.
		/// </summary>
		protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			if (Command == null)
				throw new Exception("No command for menu item");
			ExecuteSearchCommand command = Command as ExecuteSearchCommand;
			if (command == null)
				throw new Exception("Command must be a ExecuteSearchCommand.");
			command.MinorRevisionIdString = this.MinorRevisionId;
			command.Name = this.Name;
 
			Bitmap icon = null;
			if (!string.IsNullOrEmpty(this.iconType))
			{
				icon = MenuCommandStore.GetCommandResourceBitmap(this.iconType, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
			}
			else if (this.iconFromFile != null)
			{
				using (MemoryStream memoryStream = new MemoryStream(this.iconFromFile))
				{
					icon = new Bitmap(memoryStream);
				}
			}

			command.Icon = icon;
			return Command.CreateItemForToolStrip(inDesiredSize) as IToolStripItem;
		}

		/// <summary>
		/// MinorRevisionId is set on the copy here; Name, IconType and IconFromFile are not set by
		/// this method.
		/// </summary>
		public override object Clone()
		{
			SearchCommandMenuItem item = base.Clone() as SearchCommandMenuItem;
			if (item == null)
				throw new Exception("Invalid clone type.");
			item.MinorRevisionId = this.MinorRevisionId;
			return item;
		}
	}
}
