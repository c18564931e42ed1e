/*
 * Tests color conversion and arithmetic, themes built from a history of color actions, a user
 * theme saved to and deleted from disk, embedded bitmaps and bar code text.
 * DrawingTestsThemeColors supplies a versioned list of add, rename, modify and remove actions that
 * the theme manager replays. The standard-theme test checks that only the outcome is left: the
 * renamed key with its modified colors, no removed key, and names taken from a resource manager.
 * The user theme test sets the company and application names and resets the theme folder before
 * copying a theme.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using ZalsaNia.Kernel.SX.Drawing;
using Color = ZalsaNia.Kernel.SX.Drawing.Color;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	/// <summary>
	/// Color history of a part, found by the ThemeManager in this assembly like WX's.
	/// </summary>
	internal sealed class DrawingTestsThemeColors : ThemeColors
	{
		/// <summary>
		/// Gives "Translated " + key for the keys of this test, nothing for the others.
		/// </summary>
		private sealed class Translations : System.Resources.ResourceManager
		{
			/// <summary>
			/// Every key this manager is asked for starts with "drawingtest_", so each name comes
			/// back as "Translated " followed by the key.
			/// </summary>
			public override string GetString(string inName) => inName.StartsWith("drawingtest_") ? "Translated " + inName : null;
		}

		private static readonly Translations resourceManager = new Translations();

		public override IEnumerable<ColorAction> ColorActions
		{
			get
			{
				// Each action carries the version at which it applies, then the key, the
				// translated name and two colors.
				yield return AddColor(new Version(7, 18, 100, 0), "drawingtest_panel_back", TranslateColor(resourceManager, "drawingtest_panel_back"), new Color(1, 2, 3), new Color(4, 5, 6));
				yield return AddColor(new Version(7, 18, 100, 0), "drawingtest_gone", TranslateColor(resourceManager, "drawingtest_gone"), Color.Red, Color.Red);
				// A rename at a later version moves the color to the new key, so the old key is
				// absent from the resulting theme, and the new key gets its own translated name.
				yield return RenameColor(new Version(7, 18, 101, 0), "drawingtest_panel_back", "drawingtest_panel_background", TranslateColor(resourceManager, "drawingtest_panel_background"));
				// The first color becomes the classic theme's value and the second the dark
				// theme's, replacing the colors added at 7.18.100.
				yield return ModifyColor(new Version(7, 18, 102, 0), "drawingtest_panel_background", new Color(10, 20, 30), new Color(40, 50, 60));
				// After this removal the key has no entry, so GetColor returns the caller's
				// default for it.
				yield return RemoveColor(new Version(7, 18, 102, 0), "drawingtest_gone");
				// This resource manager finds no string, so the color is named by the key passed
				// to TranslateColor ("drawingtest_untranslated_key") rather than by the color's
				// own key.
				yield return AddColor(new Version(7, 18, 103, 0), "drawingtest_untranslated", TranslateColor(new System.Resources.ResourceManager(typeof(DrawingTestsThemeColors)), "drawingtest_untranslated_key"), Color.Blue, Color.Blue);
			}
		}
	}

	public class DrawingTests
	{
		[Fact]
		public void ColorsConvertBothWaysKeepingTheChannels()
		{
			// Color converts implicitly to System.Drawing.Color with alpha 255 and back again.
			// Converting back drops the alpha, as the case with alpha 128 shows.
			System.Drawing.Color lDrawingColor = new Color(12, 200, 255);
			Color lBack = lDrawingColor;

			Assert.Equal(System.Drawing.Color.FromArgb(255, 12, 200, 255), lDrawingColor);
			Assert.Equal(new Color(12, 200, 255), lBack);
			Assert.Equal(new Color(1, 2, 3), (Color)System.Drawing.Color.FromArgb(128, 1, 2, 3));
			Assert.True(((System.Drawing.Color)Color.Empty).IsEmpty);
			Assert.True(((Color)System.Drawing.Color.Empty).IsEmpty);
			// Empty is a value distinct from black, and both Empty and ordinary colors survive a
			// round trip through ToString and Parse.
			Assert.NotEqual(Color.Empty, new Color(0, 0, 0));
			Assert.Equal(lBack, Color.Parse(lBack.ToString()));
			Assert.Equal(Color.Empty, Color.Parse(Color.Empty.ToString()));
			// An integer subtracts that amount from each channel and stops at zero: 10−25 gives 0,
			// 20−25 gives 0, 30−25 gives 5. A double scales each channel instead: 0.5 × (10, 20,
			// 30) = (5, 10, 15).
			Assert.Equal(new Color(0, 0, 5), Color.Darken(new Color(10, 20, 30), 25));
			Assert.Equal(new Color(5, 10, 15), Color.Darken(new Color(10, 20, 30), 0.5));
		}

		[Fact]
		public void StandardThemesFollowTheColorActionsWithTranslatedNames()
		{
			Theme lClassic = ThemeManager.SearchTheme(ThemeManager.DefaultClassicTheme);
			Theme lDark = ThemeManager.SearchTheme(ThemeManager.DarkTheme);

			// Categories and SubCategory match the underscore-separated parts of the key
			// "drawingtest_panel_background".
			ThemeColor lColor = lClassic.Colors["drawingtest_panel_background"];
			Assert.Equal("Translated drawingtest_panel_background", lColor.Name);
			Assert.Equal("drawingtest", lColor.Categories);
			Assert.Equal("panel", lColor.SubCategory);
			Assert.Equal(new Color(10, 20, 30), lClassic.GetColor("drawingtest_panel_background", Color.Empty));
			Assert.Equal(new Color(40, 50, 60), lDark.GetColor("drawingtest_panel_background", Color.Empty));
			Assert.False(lClassic.Colors.ContainsKey("drawingtest_panel_back"));
			Assert.Equal(Color.Yellow, lClassic.GetColor("drawingtest_gone", Color.Yellow));
			Assert.Equal("drawingtest_untranslated_key", lClassic.Colors["drawingtest_untranslated"].Name);
		}

		[Fact]
		public void UserThemeKeepsItsColorsAcrossReadsAndIsDeleted()
		{
			UI.Application.CompanyName = "ZalsaNiaTests";
			UI.Application.Name = "DrawingTests";
			ThemeManager.ResetThemeFolder();
			Theme lCopy = ThemeManager.CopyTheme(ThemeManager.SearchTheme(ThemeManager.DarkTheme), "Mine");
			UserTheme lUserTheme = Assert.IsType<UserTheme>(lCopy);
			lUserTheme.Colors["drawingtest_panel_background"].SetColor(new Color(7, 8, 9));
			// With low brightness enabled, the color that is read back is the stored color
			// darkened by 0.2, as a later assertion expects.
			lUserTheme.EnableLowBrightness = true;
			lUserTheme.Write();
			ThemeManager.SetCurrentTheme(lUserTheme);

			// GetThemes reads the themes again, so afterwards CurrentTheme is a different object
			// from the instance that was just written.
			ThemeManager.GetThemes();

			Theme lRead = ThemeManager.CurrentTheme;
			Assert.NotSame(lUserTheme, lRead);
			Assert.True(lRead.IsUserTheme);
			Assert.Equal("Mine", UI.Application.CurrentTheme);
			Assert.Equal(Color.Darken(new Color(7, 8, 9), 0.2), lRead.GetColor("drawingtest_panel_background", Color.Empty));
			// Renaming a user theme to a standard theme's name is refused and returns null.
			Assert.Null(ThemeManager.RenameTheme((UserTheme)lRead, ThemeManager.DefaultClassicTheme));
			Assert.True(ThemeManager.DeleteTheme((UserTheme)lRead));
			Assert.False(File.Exists(((UserTheme)lRead).Filepath));
			// Once the current theme is deleted, the default theme becomes current.
			Assert.Equal(ThemeManager.DefaultThemeName, ThemeManager.CurrentTheme.Name);
		}

		[Fact]
		public void GetBitmapFindsAnEmbeddedImageByFileNameOrExtension()
		{
			// The first call finds the image by its file name at its own 4×3 size. The second
			// matches by extension only, scales the image to 8×6 with pixel-0 transparency, and
			// the pixel it tests has alpha 0.
			using (System.Drawing.Bitmap lBitmap = Drawing.Bitmap.GetBitmap(typeof(DrawingTests), "DrawingTests.png"))
			using (System.Drawing.Bitmap lByExtension = Drawing.Bitmap.GetBitmap(typeof(DrawingTests), "png", new System.Drawing.Size(8, 6), Drawing.Bitmap.Transparency.MakePixel0Transparent))
			{
				Assert.Equal(new System.Drawing.Size(4, 3), lBitmap.Size);
				Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), lBitmap.GetPixel(1, 1));
				Assert.Equal(new System.Drawing.Size(8, 6), lByExtension.Size);
				Assert.Equal(0, lByExtension.GetPixel(4, 3).A);
			}
			// A missing resource gives null rather than an exception.
			Assert.Null(Drawing.Bitmap.GetBitmap(typeof(DrawingTests), "Missing.png"));
		}

		[Fact]
		public void BarCodeEncoderFramesTheTextAndWeighsTheCode128Check()
		{
			// Code 39 text is framed by asterisks as start and stop characters. Code 128 puts a
			// start character before the text and a check character and a stop character after it.
			Assert.Equal("*AB*", BarCodeEncoder.Encode39("AB"));
			// Check (104 + 1*33 + 2*34) % 103 = 102, written 102 + 100 = "\u00CA".
			Assert.Equal("\u00CCAB\u00CA\u00CE", BarCodeEncoder.Encode128("AB"));
		}
	}
}
