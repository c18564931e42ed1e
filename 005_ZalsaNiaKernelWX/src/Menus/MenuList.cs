/*
 * List of menus with lookups by menu id; each lookup scans from the start and stops at the first
 * menu whose Id matches.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	internal sealed class MenuList : List<Menu>
	{
		public MenuList()
			: base()
		{
		}
		
		public bool Contains(int inMenuId)
		{
			foreach (Menu menu in this)
			{
				if (menu.Id == inMenuId)
				{
					return true;					
				}
			}
			return false;
		}

		public Menu SearchById(int inMenuId)
		{
			foreach (Menu menu in this)
			{
				if (menu.Id == inMenuId)
				{
					return menu;					
				}
			}
			return null;
		}

		/// <summary>
		/// Returns -1 when no menu has the id.
		/// </summary>
		public int IndexOf(int inMenuId)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Id == inMenuId)
				{
					return i;					
				}
			}
			return -1;
		}
	}
}
