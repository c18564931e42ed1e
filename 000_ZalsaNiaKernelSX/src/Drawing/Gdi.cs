using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// The GDI calls the product makes, done with managed System.Drawing means so that they also
	/// run where there is no gdi32. Device contexts, brushes and fonts are handed out as handles of
	/// a table kept here; a handle that is not in the table (one from Font.ToHfont or
	/// Graphics.GetHdc) is read as far as System.Drawing can.
	/// </summary>
	public static class Gdi
	{
		#region Structures

		/// <summary>
		/// Layout of the Win32 LOGFONT, as Font.FromLogFont reads it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct NONCLIENTMETRICS
		{
			public int cbSize;
			public int iBorderWidth;
			public int iScrollWidth;
			public int iScrollHeight;
			public int iCaptionWidth;
			public int iCaptionHeight;
			public LOGFONT lfCaptionFont;
			public int iSmCaptionWidth;
			public int iSmCaptionHeight;
			public LOGFONT lfSmCaptionFont;
			public int iMenuWidth;
			public int iMenuHeight;
			public LOGFONT lfMenuFont;
			public LOGFONT lfStatusFont;
			public LOGFONT lfMessageFont;
			public int iPaddedBorderWidth;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct TEXTMETRIC
		{
			public int tmHeight;
			public int tmAscent;
			public int tmDescent;
			public int tmInternalLeading;
			public int tmExternalLeading;
			public int tmAveCharWidth;
			public int tmMaxCharWidth;
			public int tmWeight;
			public int tmOverhang;
			public int tmDigitizedAspectX;
			public int tmDigitizedAspectY;
			public char tmFirstChar;
			public char tmLastChar;
			public char tmDefaultChar;
			public char tmBreakChar;
			public byte tmItalic;
			public byte tmUnderlined;
			public byte tmStruckOut;
			public byte tmPitchAndFamily;
			public byte tmCharSet;
		}

		#endregion

		/// <summary>
		/// A device context of the table: where it draws, its selected object and background color.
		/// </summary>
		private sealed class DeviceContext
		{
			public Graphics Graphics;
			public IntPtr SelectedObject;
			public int BackgroundColor = 0xFFFFFF;
		}

		private const int SPI_GETNONCLIENTMETRICS = 41;
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

		private static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		private static int lastHandle = 0x4000;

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

		/// <summary>
		/// Gets a device context drawing on the window (the screen for a zero handle).
		/// </summary>
		public static IntPtr GetDC(IntPtr inWindow)
		{
			Control lControl = inWindow == IntPtr.Zero ? null : Control.FromHandle(inWindow);
			return Add(new DeviceContext { Graphics = lControl != null ? lControl.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero) });
		}

		public static int ReleaseDC(IntPtr inWindow, IntPtr inDC)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return 0;
			}
			lDC.Graphics.Dispose();
			lock (objects) objects.Remove(inDC);
			return 1;
		}

		/// <summary>
		/// Selects a font or brush into a device context; returns the object selected before.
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
		/// Frees a brush or font of the table; a foreign font handle is left to its owner.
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
		/// Creates a solid brush of a Win32 color (0x00BBGGRR).
		/// </summary>
		public static IntPtr CreateSolidBrush(int inColor)
		{
			return Add(new SolidBrush(ColorTranslator.FromWin32(inColor)));
		}

		/// <summary>
		/// Sets the background color of a device context; returns the previous one.
		/// </summary>
		public static int SetBkColor(IntPtr inDC, int inColor)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return -1;
			}
			int lPrevious = lDC.BackgroundColor;
			lDC.BackgroundColor = inColor;
			return lPrevious;
		}

		/// <summary>
		/// Gets the horizontal or vertical resolution of a device context; other capabilities
		/// (physical offsets...) are 0.
		/// </summary>
		public static int GetDeviceCaps(IntPtr inDC, int inIndex)
		{
			if (inIndex != LOGPIXELSX && inIndex != LOGPIXELSY)
			{
				return 0;
			}
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC != null)
			{
				return (int)(inIndex == LOGPIXELSX ? lDC.Graphics.DpiX : lDC.Graphics.DpiY);
			}
			try
			{
				using (Graphics lGraphics = Graphics.FromHdc(inDC))
				{
					return (int)(inIndex == LOGPIXELSX ? lGraphics.DpiX : lGraphics.DpiY);
				}
			}
			catch (Exception)
			{
				return inIndex == LOGPIXELSX ? DpiHelper.DeviceDpiX : DpiHelper.DeviceDpiY;
			}
		}

		/// <summary>
		/// Measures the font selected in the device context (the status font when none can be read).
		/// </summary>
		public static bool GetTextMetrics(IntPtr inDC, ref TEXTMETRIC outMetric)
		{
			DeviceContext lDC = Find(inDC) as DeviceContext;
			if (lDC == null)
			{
				return false;
			}
			System.Drawing.Font lFont = Find(lDC.SelectedObject) as System.Drawing.Font;
			bool lOwnsFont = false;
			if (lFont == null)
			{
				try
				{
					lFont = System.Drawing.Font.FromHfont(lDC.SelectedObject);
					lOwnsFont = true;
				}
				catch (Exception)
				{
					lFont = SystemFonts.StatusFont;
				}
			}
			try
			{
				FontFamily lFamily = lFont.FontFamily;
				float lPixelsPerUnit = lFont.SizeInPoints * lDC.Graphics.DpiY / 72f / lFamily.GetEmHeight(lFont.Style);
				const string lAlphabet = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
				outMetric.tmAscent = (int)System.Math.Round(lFamily.GetCellAscent(lFont.Style) * lPixelsPerUnit);
				outMetric.tmDescent = (int)System.Math.Round(lFamily.GetCellDescent(lFont.Style) * lPixelsPerUnit);
				outMetric.tmHeight = outMetric.tmAscent + outMetric.tmDescent;
				outMetric.tmExternalLeading = System.Math.Max(0, (int)System.Math.Round(lFamily.GetLineSpacing(lFont.Style) * lPixelsPerUnit) - outMetric.tmHeight);
				outMetric.tmAveCharWidth = (TextRenderer.MeasureText(lDC.Graphics, lAlphabet, lFont, Size.Empty, TextFormatFlags.NoPadding).Width + lAlphabet.Length / 2) / lAlphabet.Length;
				outMetric.tmWeight = lFont.Bold ? 700 : 400;
				outMetric.tmItalic = (byte)(lFont.Italic ? 1 : 0);
				outMetric.tmCharSet = lFont.GdiCharSet;
				return true;
			}
			finally
			{
				if (lOwnsFont)
				{
					lFont.Dispose();
				}
			}
		}

		/// <summary>
		/// Answers SPI_GETNONCLIENTMETRICS (41) from the system fonts and sizes of Windows Forms;
		/// other actions are not answered.
		/// </summary>
		public static bool SystemParametersInfo(int inAction, int inParameter, ref NONCLIENTMETRICS outMetrics, int inWinIni)
		{
			if (inAction != SPI_GETNONCLIENTMETRICS)
			{
				return false;
			}
			outMetrics.iBorderWidth = SystemInformation.BorderSize.Width;
			outMetrics.iScrollWidth = SystemInformation.VerticalScrollBarWidth;
			outMetrics.iScrollHeight = SystemInformation.HorizontalScrollBarHeight;
			outMetrics.iCaptionHeight = SystemInformation.CaptionHeight;
			outMetrics.iMenuHeight = SystemInformation.MenuHeight;
			outMetrics.lfCaptionFont = ToLogFont(SystemFonts.CaptionFont);
			outMetrics.lfSmCaptionFont = ToLogFont(SystemFonts.SmallCaptionFont);
			outMetrics.lfMenuFont = ToLogFont(SystemFonts.MenuFont);
			outMetrics.lfStatusFont = ToLogFont(SystemFonts.StatusFont);
			outMetrics.lfMessageFont = ToLogFont(SystemFonts.MessageBoxFont);
			return true;
		}

		private static LOGFONT ToLogFont(System.Drawing.Font inFont)
		{
			return new LOGFONT
			{
				lfHeight = -(int)System.Math.Round(inFont.SizeInPoints * DpiHelper.DeviceDpiY / 72f),
				lfWeight = inFont.Bold ? 700 : 400,
				lfItalic = (byte)(inFont.Italic ? 1 : 0),
				lfUnderline = (byte)(inFont.Underline ? 1 : 0),
				lfStrikeOut = (byte)(inFont.Strikeout ? 1 : 0),
				lfCharSet = inFont.GdiCharSet,
				lfFaceName = inFont.Name
			};
		}
	}
}
