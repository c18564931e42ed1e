/*
 * Provides a status bar with dialog colours, a DPI-scaled default image size and an optional
 * shared spacing layout engine. The constructor sets AutoUpdateMode to Visible, and through that
 * setter the strip registers with ApplicationUpdater. Setting None removes it again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
namespace ZalsaNia.Kernel.WX.ToolStrips
{
	internal class StatusStrip : System.Windows.Forms.StatusStrip, IToolStrip
	{
		/// <summary>
		/// The value is computed once, at type initialization, from a 20x20 base size. The setter
		/// replaces it for every instance.
		/// </summary>
		static Size defaultImageSize = DpiHelper.MultiplyByScaleFactor(new Size(20, 20));
		static SpacingLayoutEngine spacingLayoutEngine = new SpacingLayoutEngine();

		public StatusStrip()
		{
			Name = "statusStrip";
			ShowItemToolTips = true;
			Renderer = ToolStripRenderer.CurrentRenderer;
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			AutoUpdateMode = AutoUpdateMode.Visible;
		}

		public static Size DefaultImageSize
		{
			get
			{
				return defaultImageSize;
			}
			set
			{ 
				defaultImageSize = value;
			}
		}

		public static Size DefaultMinimumSize
		{
			get
			{
				// Adds 10 to both the width and the height, so a 20x20 image size gives 30x30.
				Size size = new Size(DefaultImageSize.Width + 10, DefaultImageSize.Height + 10);
				return size;
			}
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the spacing layout engine is used.")]
		[DefaultValue(false)]
		public bool UsesSpacingLayoutEngine
		{
			get
			{
				return usesSpacingLayoutEngine;
			}
			set
			{
				// The setter only stores the flag; the engine is chosen each time LayoutEngine is
				// read.
				usesSpacingLayoutEngine = value;
			}
		}
		bool usesSpacingLayoutEngine;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (usesSpacingLayoutEngine)
				{
                    // One static SpacingLayoutEngine instance serves every status strip that opts
                    // in.
                    return spacingLayoutEngine;
                }
                else
                {
                    return base.LayoutEngine;
                }
			}
		}

		// Changement du background de l'application.
		protected override void OnPaint(PaintEventArgs e)
		{
			// Filling the whole surface first gives the renderer a uniform dialog background to
			// draw over.
			e.Graphics.Clear(Colors.DialogBackColor);
			base.OnPaint(e);
		}

		AutoUpdateMode updateAutoMode;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoUpdateMode AutoUpdateMode
		{
			get
			{
				return updateAutoMode;
			}
			set
			{
				// An unchanged value returns early, so the Add or Remove call is not repeated for
				// the same state.
				if (updateAutoMode == value)
				{
					return;
				}
				updateAutoMode = value;
				if (updateAutoMode != AutoUpdateMode.None)
				{
					ApplicationUpdater.AddToolStrip(this);
				}
				else
				{
					ApplicationUpdater.RemoveToolStrip(this);
				}
			}
		}

		public void SetToolStripItemLocation(ToolStripItem item, Point location)
		{
			SetItemLocation(item, location);
		}
	}
}
