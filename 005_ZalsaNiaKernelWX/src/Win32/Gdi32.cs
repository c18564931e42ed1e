using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The gdi32 calls the product makes, done with managed System.Drawing means so that they also run
	/// where there is no gdi32. Device contexts, regions and brushes are handed out as handles of a
	/// table kept here; a bitmap handle (from Bitmap.GetHbitmap) is read through Image.FromHbitmap.
	/// </summary>
	public static class Gdi32
	{
		#region Constants

		private const int RGN_AND = 1;
		private const int RGN_OR = 2;
		private const int RGN_XOR = 3;
		private const int RGN_DIFF = 4;
		private const int NULLREGION = 1;
		private const int SIMPLEREGION = 2;
		private const int COMPLEXREGION = 3;
		private const int BS_PATTERN = 3;
		private const int PATINVERT = 0x005A0049;

		#endregion Constants

		#region Fields

		private static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		private static int lastHandle = 0x8000;

		#endregion Fields

		#region Nested types

		/// <summary>
		/// A device context of the table: the control it draws on (none for the screen or a memory
		/// context), its clip region and its selected object.
		/// </summary>
		private sealed class DeviceContext
		{
			public Control Control;
			public Region Clip;
			public IntPtr SelectedObject;
		}

		#endregion Nested types

		#region Table

		private static IntPtr Add(object inObject)
		{
			lock (objects)
			{
				IntPtr lHandle = new IntPtr(++lastHandle);
				objects.Add(lHandle, inObject);
				return lHandle;
			}
		}

		private static object Find(IntPtr inHandle)
		{
			lock (objects)
			{
				object lObject;
				return objects.TryGetValue(inHandle, out lObject) ? lObject : null;
			}
		}

		internal static IntPtr CreateDC(Control inControl)
		{
			return Add(new DeviceContext { Control = inControl });
		}

		/// <summary>
		/// The image of the bitmap selected in a device context, or null.
		/// </summary>
		internal static Image GetSelectedImage(IntPtr inDC)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null || lDC.SelectedObject == IntPtr.Zero || Find(lDC.SelectedObject) != null)
			{
				return null;
			}
			try
			{
				return Image.FromHbitmap(lDC.SelectedObject);
			}
			catch (Exception)
			{
				return null;
			}
		}

		#endregion Table

		#region Device contexts

		public static IntPtr CreateCompatibleDC(IntPtr inDC)
		{
			return CreateDC(null);
		}

		public static bool DeleteDC(IntPtr inDC)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return false;
			}
			if (lDC.Clip != null)
			{
				lDC.Clip.Dispose();
			}
			lock (objects) objects.Remove(inDC);
			return true;
		}

		/// <summary>
		/// Selects a brush or bitmap into a device context; returns the object selected before.
		/// </summary>
		public static IntPtr SelectObject(IntPtr inDC, IntPtr inObject)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return IntPtr.Zero;
			}
			IntPtr lPrevious = lDC.SelectedObject;
			lDC.SelectedObject = inObject;
			return lPrevious;
		}

		/// <summary>
		/// Frees a brush or region of the table; a bitmap handle is left to its owner.
		/// </summary>
		public static bool DeleteObject(IntPtr inObject)
		{
			IDisposable lObject = Find(inObject) as IDisposable;
			if (lObject == null)
			{
				return false;
			}
			lObject.Dispose();
			lock (objects) objects.Remove(inObject);
			return true;
		}

		/// <summary>
		/// Clips the drawing of a device context to a copy of a region (no clipping for the zero handle).
		/// </summary>
		public static int SelectClipRgn(IntPtr inDC, IntPtr inRegion)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return 0;
			}
			if (lDC.Clip != null)
			{
				lDC.Clip.Dispose();
			}
			Region lRegion = Find(inRegion) as Region;
			lDC.Clip = lRegion != null ? lRegion.Clone() : null;
			return lDC.Clip == null ? SIMPLEREGION : RegionType(lDC.Clip);
		}

		/// <summary>
		/// Gets the bounds of the clip region of a device context (the whole control when not clipped).
		/// </summary>
		public static int GetClipBox(IntPtr inDC, ref RECT outRect)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return 0;
			}
			Rectangle lBounds;
			if (lDC.Clip != null)
			{
				using (Graphics lGraphics = Graphics.FromHwnd(IntPtr.Zero))
				{
					lBounds = Rectangle.Round(lDC.Clip.GetBounds(lGraphics));
				}
			}
			else
			{
				lBounds = lDC.Control != null ? lDC.Control.ClientRectangle : SystemInformation.VirtualScreen;
			}
			outRect.left = lBounds.Left;
			outRect.top = lBounds.Top;
			outRect.right = lBounds.Right;
			outRect.bottom = lBounds.Bottom;
			return lDC.Clip == null ? SIMPLEREGION : RegionType(lDC.Clip);
		}

		/// <summary>
		/// Paints a rectangle of a device context, within its clip region. PATINVERT inverts the screen
		/// pixels there (Windows Forms' reversible drawing); any other operation fills it with the
		/// selected brush.
		/// </summary>
		public static bool PatBlt(IntPtr inDC, int inX, int inY, int inWidth, int inHeight, int inRop)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return false;
			}
			using (Region lRegion = new Region(new Rectangle(inX, inY, inWidth, inHeight)))
			{
				if (lDC.Clip != null)
				{
					lRegion.Intersect(lDC.Clip);
				}
				if (inRop == PATINVERT)
				{
					foreach (RectangleF lScan in lRegion.GetRegionScans(new System.Drawing.Drawing2D.Matrix()))
					{
						Rectangle lRectangle = Rectangle.Round(lScan);
						ControlPaint.FillReversibleRectangle(lDC.Control != null ? lDC.Control.RectangleToScreen(lRectangle) : lRectangle, Color.Black);
					}
				}
				else if (lDC.Control != null)
				{
					Brush lBrush = Find(lDC.SelectedObject) as Brush ?? System.Drawing.Brushes.Black;
					using (Graphics lGraphics = lDC.Control.CreateGraphics())
					{
						lGraphics.FillRegion(lBrush, lRegion);
					}
				}
			}
			return true;
		}

		#endregion Device contexts

		#region Regions and brushes

		public static IntPtr CreateRectRgnIndirect(ref RECT inRect)
		{
			return Add(new Region(Rectangle.FromLTRB(inRect.left, inRect.top, inRect.right, inRect.bottom)));
		}

		/// <summary>
		/// Sets the destination region to the combination of two regions (RGN_AND 1, RGN_OR 2, RGN_XOR 3,
		/// RGN_DIFF 4, RGN_COPY 5); returns the kind of the result, 0 on error.
		/// </summary>
		public static int CombineRgn(IntPtr inDestination, IntPtr inSource1, IntPtr inSource2, int inMode)
		{
			Region lSource1 = Find(inSource1) as Region;
			Region lSource2 = Find(inSource2) as Region;
			if (!(Find(inDestination) is Region) || lSource1 == null || (lSource2 == null && inMode != 5))
			{
				return 0;
			}
			Region lResult = lSource1.Clone();
			switch (inMode)
			{
				case RGN_AND: lResult.Intersect(lSource2); break;
				case RGN_OR: lResult.Union(lSource2); break;
				case RGN_XOR: lResult.Xor(lSource2); break;
				case RGN_DIFF: lResult.Exclude(lSource2); break;
			}
			Region lDestination;
			lock (objects)
			{
				lDestination = (Region)objects[inDestination];
				objects[inDestination] = lResult;
			}
			lDestination.Dispose();
			return RegionType(lResult);
		}

		/// <summary>
		/// Creates a solid brush (style 0) or a pattern brush of a bitmap (style 3).
		/// </summary>
		public static IntPtr CreateBrushIndirect(ref LOGBRUSH inBrush)
		{
			if (inBrush.lbStyle == BS_PATTERN)
			{
				using (Image lImage = Image.FromHbitmap(inBrush.lbHatch))
				{
					return Add(new TextureBrush(lImage));
				}
			}
			return Add(new SolidBrush(ColorTranslator.FromWin32((int)inBrush.lbColor)));
		}

		private static int RegionType(Region inRegion)
		{
			using (System.Drawing.Drawing2D.Matrix lMatrix = new System.Drawing.Drawing2D.Matrix())
			{
				int lCount = inRegion.GetRegionScans(lMatrix).Length;
				return lCount == 0 ? NULLREGION : lCount == 1 ? SIMPLEREGION : COMPLEXREGION;
			}
		}

		#endregion Regions and brushes
	}
}
