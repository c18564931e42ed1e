/*
 * Checks the item renderer by drawing into a 20 by 20 bitmap filled with magenta and reading
 * pixels back, so a pixel still magenta means the renderer drew nothing there. One test checks
 * which item states paint the active item background. The other counts the white pixels of the
 * overflow button's arrow and finds their horizontal extent.
 */
using System.Drawing;
using Xunit;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The renderer the tool strips and combo boxes draw their items with.
	/// </summary>
	public class DrawingTests
	{
		/// <summary>
		/// Returns a new bitmap that the caller must dispose. The magenta fill marks every pixel
		/// the drawing leaves untouched.
		/// </summary>
		private static Bitmap Draw(System.Action<Graphics> inDraw)
		{
			Bitmap lBitmap = new Bitmap(20, 20);
			using (Graphics lGraphics = Graphics.FromImage(lBitmap))
			{
				lGraphics.Clear(Color.Magenta);
				inDraw(lGraphics);
			}
			return lBitmap;
		}

		[Fact]
		public void AnItemIsHighlightedOnlyWhenHotOrSelected()
		{
			using (Bitmap lNone = Draw(g => Renderer.DrawActiveItemBackground(g, new Rectangle(0, 0, 20, 20), ItemState.None)))
			using (Bitmap lDisabled = Draw(g => Renderer.DrawActiveItemBackground(g, new Rectangle(0, 0, 20, 20), ItemState.Disabled)))
			using (Bitmap lSelected = Draw(g => Renderer.DrawActiveItemBackground(g, new Rectangle(0, 0, 20, 20), ItemState.Selected | ItemState.Hot)))
			{
				Assert.Equal(Color.Magenta.ToArgb(), lNone.GetPixel(10, 10).ToArgb());
				Assert.Equal(Color.Magenta.ToArgb(), lDisabled.GetPixel(10, 10).ToArgb());
				Assert.NotEqual(Color.Magenta.ToArgb(), lSelected.GetPixel(10, 10).ToArgb());
			}
		}

		[Fact]
		public void TheOverflowButtonShowsTheArrowOfItsImage()
		{
			using (Bitmap lButton = Draw(g => Renderer.DrawOverflowButton(g, new Rectangle(0, 0, 20, 20), false)))
			{
				// The 7 by 6 arrow, centered: rows of 7, 5, 3 and 1 white pixels between x = 6 and 12.
				int lWhite = 0;
				// Left starts past the last column and right before the first, so the first white
				// pixel found sets both. If no pixel is white, they stay at 20 and -1 and the
				// asserts fail.
				int lLeft = 20;
				int lRight = -1;
				for (int y = 0; y < 20; y++)
				{
					for (int x = 0; x < 20; x++)
					{
						if (lButton.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
						{
							lWhite++;
							lLeft = System.Math.Min(lLeft, x);
							lRight = System.Math.Max(lRight, x);
						}
					}
				}
				Assert.Equal(16, lWhite);
				Assert.Equal(6, lLeft);
				Assert.Equal(12, lRight);
			}
		}
	}
}
