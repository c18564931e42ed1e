using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalsaNia.Deployment.Update.Forms
{
	// ***** <BaseForm> *****
	// Form standard de ZalsaNia'Epdm
	// =============================
	internal class BaseForm : Form
	{
		// ***** .Ctor *****
		public BaseForm()
		{
			this.AutoScaleMode = AutoScaleMode.Font;
			
			// A fixed dialog border with no maximize box keeps every derived window at its
			// designed size.
			FormBorderStyle	= FormBorderStyle.FixedDialog;
			MaximizeBox		= false;
			Text			= "ZalsaNia'Update";
			
			BackColor		= Color.FromArgb(250, 250, 250);
		}
		
		// ***** <TextColor> *****
		// Couleur de texte standard
		protected Color TextColor
		{
			get
			{
				return textColor;
			}
		}
		
		// ***** <Text> *****
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		
		// ***** <FlashWindow> *****
		// Faire clignoter la fenêtre de l'application
		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		public static extern bool FlashWindow(IntPtr hWnd, bool invert);
		
		// ***** <FlashWindow> *****
		// Faire clignoter la fenêtre de l'application
		internal void FlashWindow(bool inFlash)
		{
			// Reading Handle creates the window handle if needed; true toggles the caption
			// highlight once, false returns it to its normal look.
			FlashWindow(this.Handle, inFlash);
		}

		// ***** <GetIcon> *****
		// Icone de l'application
		protected static Icon GetIcon()
		{
			// Loads the "Program.ico" resource scoped to Program's namespace; each call returns a
			// new Icon that the caller must dispose.
			return new Icon(typeof(Program), "Program.ico");
		}
		
		Color textColor = Color.FromArgb(35, 35, 50);
	}
}
