using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using Bitmap = System.Drawing.Bitmap;
namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Button used to expand or collapse a section.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	public sealed class CollapseButton : Button
	{
		// Rendering of the up state.
		private Bitmap upBitmap;
		// Rendering of the down state.
		private Bitmap downBitmap;
		
		// True when up, False when down.
		private bool isUp = true;

		/// <summary>
		/// Initializes the control.
		/// </summary>
		public CollapseButton()
		{
			UsesTransparency = true;
			
			// Load the images from the resources.
			upBitmap = new Bitmap(GetType(), "CollapseButtonUp.bmp");
			// Bitmap(Type, string) loads a resource embedded under the type's namespace; a missing
			// one makes the constructor throw.
			downBitmap = new Bitmap(GetType(), "CollapseButtonDown.bmp");
			
			// Starts up, matching isUp.
			Image = upBitmap;
		}
		
		/// <summary>
		/// Gets or sets whether the button is up.
		/// </summary>
		public bool IsUp
		{
			get { return isUp; }
			set
			{
				// The image is swapped only on a real change.
				if (isUp != value)
				{
					isUp = value;
					if(isUp)
					{
						Image = upBitmap;
					}
					else
					{
						Image = downBitmap;
					}
				}
			}
		}
	}
}
