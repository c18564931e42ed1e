/*
 * PDM tree display options as flags: each member after None owns one bit, from 1 up to 8192, so
 * options combine with bitwise OR.
 */
using System;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// What the PDM tree shows, as flags.
	/// </summary>
	[Flags]
	public enum TreeViewShowMode
	{
		/// <summary>
		/// Zero has no bit, so HasFlag(None) is true for every value.
		/// </summary>
		None = 0,
		ShowDeletedObjects = 1 << 0,
		ShowItemRevisions = 1 << 1,
		ShowItemBackups = 1 << 2,
		ShowDocumentStates = 1 << 3,
		ShowFavoritesFolder = 1 << 4,
		ShowOnlyFolders = 1 << 5,
		ShowProjectReferences = 1 << 6,
		ShowRecycleBinFolder = 1 << 7,
		ShowSynchronizations = 1 << 8,
		ShowTemplatesFolder = 1 << 9,
		ShowNeverNeededUpdates = 1 << 10,
		ShowNoneNeededUpdates = 1 << 11,
		ShowOnlyTrueModificationUpdates = 1 << 12,
		ShowAllNeededUpdates = 1 << 13
	}
}
