/*
 * Serializes a list of views and rebuilds it from a stream. Write emits the view count, a table of
 * Int64 offsets for every view after the first, then each view, preceded by a graphic flag in
 * newer file versions. Read and ReadGraphicViews walk the same layout, seeking through the offset
 * table when the version has one, and pick a read constructor for each view. Views read with the
 * fallback View constructor are then folded away: GetMatchingNeighbors finds views sharing one of
 * their borders, and MergeViews stretches those over the removed view's area before dropping it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Views;
using System.Linq;

namespace ZalsaNia.Kernel.WX.Views
{
	public sealed class ViewList : ListWithEvents<View>
	{
		public ViewList
			(
			)
		{
		}

		/// <summary>
		/// Reads count views and picks a constructor for each one by peeking its format Guid. When
		/// inGuid and inReadConstructor are both given, a view whose Guid differs from inGuid is
		/// read with the fallback constructor and later merged into its neighbors.
		/// </summary>
		internal void Read
			(
			IReader inReader,
			Guid inGuid,
			ConstructorInfo inReadConstructor,
			IDocument inDocument
			)
		{
			int count = inReader.ReadInt32();
			if (count < 0)
				throw new FormatException("Invalid view count.");
			// Offsets are stored relative to the start of the offset table. The first view follows
			// the table directly. With count 3, two Int64 values (16 bytes) are read, and view 1
			// starts at originPosition + offsets[0].
			long originPosition = inReader.Position;
			var offsets = new System.Collections.Generic.List<long>(Count);
			System.Collections.Generic.List<View> viewsToRemove = new System.Collections.Generic.List<View>();
			if (!inReader.FileVersion.IsBefore(7, 1, 46))
				for (int i = 1; i < count; i++)
					offsets.Add(inReader.ReadInt64());
			var formatGuid = new Guid();
			for (int i = 0; i < count; ++i)
			{
				if (!inReader.FileVersion.IsBefore(7, 1, 46) && i > 0)
					inReader.Position = originPosition + offsets[i - 1];
				View view = null;

				bool isGraphicView;
				// The flag is present only in versions that are at least 7.14.283 and whose build
				// is at least 7.15.22, as Write produces it. It must be consumed so the stream
				// sits at the object's start.
				if (inReader.FileVersion.IsBefore(7, 14, 283) || inReader.FileVersion.IsBuildBefore(7, 15, 22))
				{
					isGraphicView = true;
				}
				else
				{
					isGraphicView = inReader.ReadBoolean();
				}
				if (inGuid != Guid.Empty && inReadConstructor != null)
				{
					//hack a new readconstructor that can read both old and new versions of files
					long origin = inReader.Position;
					// Peeks the Guid and rewinds, so ReadNew still sees the complete object.
					SX.Guid.Read(inReader, ref formatGuid);
					inReader.Position = origin; // go back to beginning of object for ReadNew method below
					if (formatGuid != inGuid) // old version of file
					{
						// Fallback non-public View constructor taking (IReader, object), used for
						// views in an older format.
						ConstructorInfo readConstructor = typeof(View).GetConstructor
							(
								BindingFlags.Instance | BindingFlags.NonPublic,
								null,
								new Type[] { typeof(IReader), typeof(object) },
								null
							);
						view = (View)Persistence.ReadNew(inReader, inDocument, readConstructor);
						viewsToRemove.Add(view);
					}
					else
					{
						view = (View)Persistence.ReadNew(inReader, inDocument, inReadConstructor);
					}
				}
				else
				{
					if (inReadConstructor != null)
						view = (View)Persistence.ReadNew(inReader, inDocument, inReadConstructor);
					else view = (View)Persistence.ReadNew(inReader, inDocument);
				}
				Add(view);
			}
			// Runs only when a Guid and constructor were supplied, because only then can
			// viewsToRemove be non-empty.
			if (inGuid != Guid.Empty && inReadConstructor != null)
			{
				System.Collections.Generic.List<View> viewsToMerge = new System.Collections.Generic.List<View>();
				for (int i = 0; i < viewsToRemove.Count && Count > 1; i++)
				{
					View v = viewsToRemove[i];
					// The first border, in enum order, that has matching neighbors decides the
					// merge. The break then moves on to the next queued view.
					foreach (View.ViewBorder border in Enum.GetValues(typeof(View.ViewBorder)))
					{
						if (GetMatchingNeighbors(v, border, typeof(View), viewsToMerge))
						{
							MergeViews(viewsToMerge, v);
							i--; // hack so it doesn't skip over next view
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same layout as Read, but the choice of constructor comes from the graphic flag. For
		/// files too old to carry the flag, the peeked format Guid is looked up in
		/// nonGraphicViewGuids instead. Non-graphic views use the fallback constructor and are then
		/// merged away.
		/// </summary>
		internal void ReadGraphicViews
			(
			IReader inReader,
			ConstructorInfo inReadConstructor,
			IDocument inDocument
			)
		{
			int count = inReader.ReadInt32();
			if (count < 0)
				throw new FormatException("Invalid view count.");
			long originPosition = inReader.Position;
			var offsets = new System.Collections.Generic.List<long>(Count);
			System.Collections.Generic.List<View> nonGraphicViews = new System.Collections.Generic.List<View>();
			System.Collections.Generic.List<View> viewsToMerge = new System.Collections.Generic.List<View>();
			ConstructorInfo readConstructor = typeof(View).GetConstructor
				(
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[] { typeof(IReader), typeof(object) },
					null
				);
			if (!inReader.FileVersion.IsBefore(7, 1, 46))
				for (int i = 1; i < count; i++)
					offsets.Add(inReader.ReadInt64());
			var formatGuid = new Guid();
			for (int i = 0; i < count; ++i)
			{
				if (!inReader.FileVersion.IsBefore(7, 1, 46) && i > 0)
					inReader.Position = originPosition + offsets[i - 1];
				View view = null;

				bool isGraphicView;
				if (inReader.FileVersion.IsBefore(7, 14, 283) || inReader.FileVersion.IsBuildBefore(7, 15, 22))
				{
					long origin = inReader.Position;
					SX.Guid.Read(inReader, ref formatGuid);
					inReader.Position = origin; // go back to beginning of object for ReadNew method below
					// Any Guid outside the fixed set is treated as a graphic view.
					isGraphicView = !nonGraphicViewGuids.Contains(formatGuid);
				}
				else
				{
					isGraphicView = inReader.ReadBoolean();
				}

				if (isGraphicView)
				{
					view = (View)Persistence.ReadNew(inReader, inDocument, inReadConstructor);
				}
				else
				{
					view = (View)Persistence.ReadNew(inReader, inDocument, readConstructor);
					nonGraphicViews.Add(view);
				}
				Add(view);
			}
			// The Count > 1 condition stops the merging once a single view remains, so the last
			// view is never removed.
			for (int i = 0; i < nonGraphicViews.Count && Count > 1; i++)
			{
				View v = nonGraphicViews[i];
				foreach (View.ViewBorder border in Enum.GetValues(typeof(View.ViewBorder)))
				{
					if (GetMatchingNeighbors(v, border, typeof(View), viewsToMerge))
					{
						MergeViews(viewsToMerge, v);
						i--; // hack so it doesn't skip over next view
						break;
					}
				}
			}
		}

		/// <summary>
		/// Collects views of inNeighborType or a subclass whose opposite edge lies on inView's
		/// chosen border and whose span along that border fits within inView's span. For example,
		/// if inView spans left 0.2 to right 0.6 with top 0.5, a neighbor spanning left 0.2 to
		/// right 0.4 with bottom 0.5 matches Top. Returns whether any view matched.
		/// </summary>
		internal bool GetMatchingNeighbors
			(
			View inView,
			View.ViewBorder inBorder,
			Type inNeighborType,
			IList<View> outNeighborViews
			)
		{
			// Clears the list first, so callers can reuse one list across calls.
			outNeighborViews.Clear();
			foreach (View neighborView in this)
			{
				if (inView == neighborView)
					continue;
				// ignore neighbors of incompatible view types
				if (neighborView.GetType() != inNeighborType)
				{
					if (!neighborView.GetType().IsSubclassOf(inNeighborType))
					{
						continue;
					}
				}

				switch (inBorder)
				{
					case View.ViewBorder.Top:
					case View.ViewBorder.Bottom:
						{
							// Equality on extents is exact, so edges must match value for value.
							if (neighborView.LeftRelativeExtent < inView.LeftRelativeExtent ||
								neighborView.RightRelativeExtent > inView.RightRelativeExtent)
								continue;
							if (inBorder == View.ViewBorder.Top &&
								neighborView.BottomRelativeExtent != inView.TopRelativeExtent)
								continue;
							if (inBorder == View.ViewBorder.Bottom &&
								neighborView.TopRelativeExtent != inView.BottomRelativeExtent)
								continue;
							outNeighborViews.Add(neighborView);
							continue;
						}
					case View.ViewBorder.Left:
					case View.ViewBorder.Right:
						{
							if (neighborView.TopRelativeExtent < inView.TopRelativeExtent ||
								neighborView.BottomRelativeExtent > inView.BottomRelativeExtent)
								continue;
							if (inBorder == View.ViewBorder.Left &&
								neighborView.RightRelativeExtent != inView.LeftRelativeExtent)
								continue;
							if (inBorder == View.ViewBorder.Right &&
								neighborView.LeftRelativeExtent != inView.RightRelativeExtent)
								continue;
							outNeighborViews.Add(neighborView);
							continue;
						}
				}
			}
			return outNeighborViews.Count > 0;
		}

		/// <summary>
		/// Stretches neighboring views over inViewToRemove's area and then removes it. An empty
		/// inViewsToKeep raises ArgumentNullException, and a view missing from the list raises
		/// Exception.
		/// </summary>
		internal void MergeViews
			(
			IList<View> inViewsToKeep,
			View inViewToRemove
			)
		{
			if (inViewsToKeep.Count == 0)
				throw new ArgumentNullException("No view to keep.");
			if (!Contains(inViewToRemove))
				throw new Exception("View to remove doesn't exist in ViewList.");
			// Each flag allows at most one stretch along its axis. verticalMergeFlag covers kept
			// views beside the removed one (sharing a left or right edge), and horizontalMergeFlag
			// covers kept views above or below it.
			bool verticalMergeFlag = false;
			bool horizontalMergeFlag = false;
			foreach (View viewToKeep in inViewsToKeep)
			{
				if (!Contains(viewToKeep))
					throw new Exception("View to keep doesn't exist in ViewList.");
				// A kept view is stretched only if it matches the removed view's full span on the
				// shared edge. For example, if the removed view spans 0.0 to 0.5 and the kept view
				// starts at left 0.5 with the same top and bottom, the kept view's left becomes
				// 0.0. Views that match only part of the edge keep their extents.
				if (!verticalMergeFlag && viewToKeep.LeftRelativeExtent == inViewToRemove.RightRelativeExtent &&
					viewToKeep.TopRelativeExtent == inViewToRemove.TopRelativeExtent &&
					viewToKeep.BottomRelativeExtent == inViewToRemove.BottomRelativeExtent)
				{
					viewToKeep.SetRelativeExtent(
						inViewToRemove.LeftRelativeExtent,
						viewToKeep.RightRelativeExtent,
						viewToKeep.TopRelativeExtent,
						viewToKeep.BottomRelativeExtent);
					verticalMergeFlag = true;
				}
				else if (!verticalMergeFlag && viewToKeep.RightRelativeExtent == inViewToRemove.LeftRelativeExtent &&
						 viewToKeep.TopRelativeExtent == inViewToRemove.TopRelativeExtent &&
						 viewToKeep.BottomRelativeExtent == inViewToRemove.BottomRelativeExtent)
				{
					viewToKeep.SetRelativeExtent(
						viewToKeep.LeftRelativeExtent,
						inViewToRemove.RightRelativeExtent,
						viewToKeep.TopRelativeExtent,
						viewToKeep.BottomRelativeExtent);
					verticalMergeFlag = true;
				}
				else if (!horizontalMergeFlag && viewToKeep.TopRelativeExtent == inViewToRemove.BottomRelativeExtent &&
						 viewToKeep.LeftRelativeExtent == inViewToRemove.LeftRelativeExtent &&
						 viewToKeep.RightRelativeExtent == inViewToRemove.RightRelativeExtent)
				{
					viewToKeep.SetRelativeExtent(
						viewToKeep.LeftRelativeExtent,
						viewToKeep.RightRelativeExtent,
						inViewToRemove.TopRelativeExtent,
						viewToKeep.BottomRelativeExtent);
					horizontalMergeFlag = true;
				}
				else if (!horizontalMergeFlag && viewToKeep.BottomRelativeExtent == inViewToRemove.TopRelativeExtent &&
						 viewToKeep.LeftRelativeExtent == inViewToRemove.LeftRelativeExtent &&
						 viewToKeep.RightRelativeExtent == inViewToRemove.RightRelativeExtent)
				{
					viewToKeep.SetRelativeExtent(
						viewToKeep.LeftRelativeExtent,
						viewToKeep.RightRelativeExtent,
						viewToKeep.TopRelativeExtent,
						inViewToRemove.BottomRelativeExtent);
					horizontalMergeFlag = true;
				}
			}
			// Removal happens only after the extents are adjusted, because the adjustments read
			// inViewToRemove's extents.
			Remove(inViewToRemove);
		}

		/// <summary>
		/// Format Guids that mark a view as non-graphic when reading files that carry no graphic
		/// flag. The set includes View's own type Guid.
		/// </summary>
		private static readonly ICollection<Guid> nonGraphicViewGuids =
			new Guid[] {
				typeof(View).GUID,
				new Guid("645DE5FC-EDC0-400A-8EF8-333AE52F709C"), // GraphicView, 7.0.118
				new Guid("DF4110F6-0A28-4D81-B417-7B54A43C745E") // GraphicView, 7.9.333
			};

		/// <summary>
		/// Writes the count, reserves Count - 1 zeroed Int64 slots, and writes each view while
		/// recording its position relative to the slot table. It then seeks back to fill the slots
		/// and restores the end position so later writes append. An empty list writes only the
		/// count.
		/// </summary>
		public override void Write
			(
			IWriter inWriter
			)
		{
			inWriter.Write(Count);
			long originPosition = inWriter.Position;
			for (int i = 1; i < Count; i++)
				inWriter.Write(0L);

			var offsets = new System.Collections.Generic.List<long>(Count);
			for (int i = 0; i < Count; ++i)
			{
				if (i > 0)
					offsets.Add(inWriter.Position - originPosition);
				View element = this[i];
				// Emits the graphic flag under the same version conditions the readers use to
				// expect it. A null element is written as false.
				if (!inWriter.FileVersion.IsBefore(7, 14, 283))
				{
					if (!inWriter.FileVersion.IsBuildBefore(7, 15, 22))
					{
						inWriter.Write(element != null && element.IsGraphicView);
					}
				}
				WriteObject(element, inWriter);
			}
			long backup = inWriter.Position;
			inWriter.Position = originPosition;
			foreach (long offset in offsets)
				inWriter.Write(offset);
			inWriter.Position = backup;
		}

	}
}
