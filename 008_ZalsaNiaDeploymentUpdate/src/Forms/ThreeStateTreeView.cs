/*
 * Tree view that paints its own check box for ThreeStateTreeNode items, so a node whose CheckState
 * is Indeterminate shows a mixed glyph. After a click toggles a node, the AfterCheck handler
 * copies the new state into the node's own CheckState. A right click opens the attached
 * ContextMenu.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ZalsaNia.Deployment.Update.Forms
{
	// ***** <ThreeStateTreeView> *****
	// TreeView standard de ZalsaNia'Epdm
	// =============================
	internal class ThreeStateTreeView : TreeView
	{
		// ***** .Ctor *****
		public ThreeStateTreeView()
		{
			// OwnerDrawText sends every node through OnDrawNode, and only ThreeStateTreeNode items
			// get the custom box.
			DrawMode		= TreeViewDrawMode.OwnerDrawText;
			AfterCheck		+= new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
			MouseUp			+= new MouseEventHandler(ThreeStateTreeView_MouseUp);
		}
		
		// ***** <OnDrawNode> *****
		// Dessin d'un noeud
		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			base.OnDrawNode(e);
			
			if((!IsHandleCreated) || IsDisposed)
				return;
			
			ThreeStateTreeNode node = e.Node as ThreeStateTreeNode;
			if(node == null)
				return;
			
			Rectangle bounds = e.Bounds;
			
			// Nodes that are off screen or have no size are skipped, so no brush or renderer work
			// is done for them.
			if((bounds.IsEmpty) || (!ClientRectangle.IntersectsWith(bounds)))
				return;
			
			using(SolidBrush brush = new SolidBrush(BackColor))
			{
				e.Graphics.FillRectangle(brush, bounds);
			}
			
			CheckBoxState state = CheckBoxState.UncheckedNormal;
			
			switch(node.CheckState)
			{
				case CheckState.Checked:
					state = CheckBoxState.CheckedNormal;
					break;
					
				case CheckState.Indeterminate:
					state = CheckBoxState.MixedNormal;
					break;
					
				case CheckState.Unchecked:
					state = CheckBoxState.UncheckedNormal;
					break;
			}
			
			Size glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
			// The box is placed just left of the text bounds. For example, with text at Left 40
			// and a 13-pixel glyph, X is 28; if the node has an image, X moves a further 21 pixels
			// left, to 7.
			Point position = new Point(bounds.Left - glyphSize.Width + 1, bounds.Top + 2);
			
			if(e.Node.ImageIndex != -1)
				position.X -= 21;
			
			DrawCheckBox(e.Graphics, position, state);
			
			Font nodeFont = (node.NodeFont != null) ? node.NodeFont : Font;
			Size size = TextRenderer.MeasureText(node.Text, nodeFont);
			
			// The text is centred vertically using integer division: for an 18-pixel row and
			// 15-pixel text, it starts one pixel below the top.
			e.Graphics.DrawString(
				node.Text,
				nodeFont,
				Brushes.Black,
				bounds.Left + 2,
				bounds.Top + ((bounds.Height - size.Height) / 2));
		}
		
		static void DrawCheckBox(Graphics inGraphics, Point inLocation, CheckBoxState inState)
		{
			if((VisualStyleRenderer.IsSupported) && (Application.RenderWithVisualStyles))
			{
				CheckBoxRenderer.DrawCheckBox(inGraphics, inLocation, inState);
				return;
			}
			
			// Without visual styles, ControlPaint has no mixed look, so mixed states fall back to
			// unchecked or pushed button states. Any state not listed keeps Normal.
			ButtonState state = ButtonState.Normal;
			
			switch(inState)
			{
				case CheckBoxState.CheckedDisabled:		state = ButtonState.Checked | ButtonState.Inactive;	break;
				case CheckBoxState.CheckedHot:			state = ButtonState.Checked;						break;
				case CheckBoxState.CheckedNormal:		state = ButtonState.Checked;						break;
				case CheckBoxState.CheckedPressed:		state = ButtonState.Checked | ButtonState.Pushed;	break;
				case CheckBoxState.MixedNormal:			state = ButtonState.Normal;							break;
				case CheckBoxState.MixedDisabled:		state = ButtonState.Inactive;						break;
				case CheckBoxState.MixedHot:			state = ButtonState.Normal;							break;
				case CheckBoxState.MixedPressed:		state = ButtonState.Pushed;							break;
				case CheckBoxState.UncheckedDisabled:	state = ButtonState.Inactive;						break;
				case CheckBoxState.UncheckedHot:		state = ButtonState.Normal;							break;
				case CheckBoxState.UncheckedNormal:		state = ButtonState.Normal;							break;
				case CheckBoxState.UncheckedPressed:	state = ButtonState.Pushed;							break;
			}
			
			Size glyphSize = CheckBoxRenderer.GetGlyphSize(inGraphics, CheckBoxState.UncheckedNormal);
			ControlPaint.DrawCheckBox(inGraphics, new Rectangle(inLocation.X, inLocation.Y + 2, glyphSize.Width, glyphSize.Width), state);
			
			// Only MixedNormal gets the black square, half the glyph size, to stand in for the
			// mixed mark.
			if(inState == CheckBoxState.MixedNormal)
				inGraphics.FillRectangle(Brushes.Black, inLocation.X + 3, inLocation.Y + 5, glyphSize.Width / 2, glyphSize.Height / 2);
		}
		
		void ThreeStateTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			ThreeStateTreeNode node = e.Node as ThreeStateTreeNode;
			
			if(node != null)
			{
				// The handler is detached while the node is synced through its Checked setter, so
				// an AfterCheck raised by that assignment cannot re-enter it. It is then attached
				// again.
				AfterCheck -= new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
				node.Checked = e.Node.Checked;
				AfterCheck += new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
			}
			
			Invalidate();
		}
		
		void ThreeStateTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			// ContextMenu.Show needs client coordinates, which the mouse event already gives.
			if((e.Button == MouseButtons.Right) && (ContextMenu != null))
				ContextMenu.Show(this, new Point(e.X, e.Y));
		}
	}
}
