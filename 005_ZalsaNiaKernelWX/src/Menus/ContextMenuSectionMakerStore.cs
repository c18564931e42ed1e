using System;

using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Provides the store of section makers
	/// </summary>
	public static class ContextMenuSectionMakerStore
	{
		#region Private fields
		/// <summary>
		/// Shared by every caller for the process lifetime and not synchronized, so concurrent
		/// registration can race.
		/// </summary>
		private static List<ContextMenuSectionMaker> sectionMakers = new List<ContextMenuSectionMaker>();
		#endregion

		#region Public methods
		/// <summary>
		/// Adds a section maker to the store
		/// </summary>
		/// <param name="inSectionMaker">Section maker to add</param>
		public static void AddContextMenuSectionMaker(ContextMenuSectionMaker inSectionMaker)
		{
			// Names are compared by the invariant "$Name", so two makers with the same resource
			// name collide even when their localized texts differ.
			if (SearchContextMenuSectionMaker(inSectionMaker.Name) != null)
			{
				// Duplicates throw instead of being ignored; a null maker throws at the Name
				// access above.
				throw new Exception("A section with the same name already exist.");
			}

			sectionMakers.Add(inSectionMaker);
		}

		/// <summary>
		/// Search a section maker in the store
		/// </summary>
		/// <param name="inSectionMakerName">Name of the section to find</param>
		/// <returns>Section found, null if there is no section with this name</returns>
		public static ContextMenuSectionMaker SearchContextMenuSectionMaker(string inSectionMakerName)
		{
			foreach (ContextMenuSectionMaker sectionMaker in sectionMakers)
			{
				// Ordinal, case-sensitive comparison; the first match in insertion order wins.
				if (sectionMaker.Name == inSectionMakerName)
				{
					return sectionMaker;
				}
			}

			return null;
		}
		#endregion
	}
}
