/*
 * Keeps section makers in order of Priority and then Text, with at most one maker for each pair of
 * name and extension text. FindOrCreateSectionMaker returns an existing match. Otherwise it makes
 * a new instance of the type registered in ContextMenuSectionMakerStore under that name, gives it
 * the extension text, and inserts it at its sorted position.
 */
using System;
using System.Xml.Serialization;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>A list of <see cref="ContextMenuSectionMaker" />.</summary>
	internal sealed class ContextMenuSectionMakerList : List<ContextMenuSectionMaker>
	{
		#region Methods

		internal ContextMenuSectionMaker FindOrCreateSectionMaker(string inSectionName, string inSectionExtensionText)
		{
			ContextMenuSectionMaker sectionMaker = SearchSection(inSectionName, inSectionExtensionText);

			if (sectionMaker == null)
			{
				sectionMaker = (ContextMenuSectionMaker)ContextMenuSectionMakerStore.SearchContextMenuSectionMaker(inSectionName);
				if (sectionMaker != null)
				{
					// The store entry acts as a template: a new instance of its runtime type is
					// built through its public parameterless constructor, so each extension text
					// gets its own maker.
					sectionMaker = (ContextMenuSectionMaker)sectionMaker.GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
					sectionMaker.ExtensionText = inSectionExtensionText;
					AddSection(sectionMaker);
				}
				else
				{
					// An unknown section name throws instead of returning null, so callers always
					// get a maker back.
					throw new Exception("No such section maker available in store: " + inSectionName);
				}
			}

			return sectionMaker;
		}

		private ContextMenuSectionMaker SearchSection(string inSectionMakerName, string inSectionExtensionText)
		{
			foreach (ContextMenuSectionMaker contextMenuSectionMaker in this)
			{
				if (contextMenuSectionMaker.Name == inSectionMakerName)
				{
					// Null and "" count as the same extension text, so a search with "" finds a
					// maker stored with null, and the reverse.
					if (contextMenuSectionMaker.ExtensionText == inSectionExtensionText ||
						contextMenuSectionMaker.ExtensionText == null && inSectionExtensionText == "" ||
						contextMenuSectionMaker.ExtensionText == "" && inSectionExtensionText == null)
					{
						return contextMenuSectionMaker;
					}
				}
			}
			return null;
		}

		private void AddSection(ContextMenuSectionMaker inSectionMaker)
		{
			// A second maker with the same name and equivalent extension text is refused.
			if (SearchSection(inSectionMaker.Name, inSectionMaker.ExtensionText) != null)
			{
				throw new Exception("A section with the same name already exists.");
			}
			else
			{
				int i;
				for (i = 0; i < Count; i++)
				{
					ContextMenuSectionMaker actualContextMenuSectionMaker = this[i];
					// The new maker goes before the first maker with a higher priority, or with an
					// equal priority and a Text that sorts after it. For example, with priorities
					// 1 and 3, a new maker with priority 2 lands between them, and an exact tie
					// goes after the existing maker.
					if ((inSectionMaker.Priority < actualContextMenuSectionMaker.Priority) ||
						(inSectionMaker.Priority == actualContextMenuSectionMaker.Priority &&
						inSectionMaker.Text.CompareTo(actualContextMenuSectionMaker.Text) < 0))
					{
						InsertBefore(actualContextMenuSectionMaker, inSectionMaker);
						break;
					}
				}

				// The loop reaching the end means nothing ranked after the new maker, including
				// when the list is empty, so it is appended.
				if (i == Count)
				{
					Add(inSectionMaker);
				}
			}
		}
		#endregion
	}
}
