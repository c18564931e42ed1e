using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;
using ToolStripSplitButton = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSplitButton;

namespace ZalsaNia.Kernel.WX.Commands
{
  /// <summary>
  /// A list box of in an undo/redo list box.
  /// </summary>
  internal abstract class UndoRedoListBox : ZalsaNia.Kernel.WX.Controls.ListBox
  {
    /// <summary>
    /// The owner is exposed to subclasses through Owner.
    /// </summary>
    private ToolStripSplitButton owner;
    private MenuCommand command;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="inOwner">Owner of this list box.</param>
    /// <param name="inCommand">Associated command.</param>
    public UndoRedoListBox( ToolStripSplitButton inOwner, MenuCommand inCommand )
    {
      // By default this is not possible to select a single item.
      this.SelectionMode = SelectionMode.MultiSimple;

      // Remove border.
      this.BorderStyle = BorderStyle.None;

      // Initialize member fields.
      this.owner = inOwner;
      this.command = inCommand;
    }

    /// <summary>
    /// Gets the owner that contain this undo/redo list box.
    /// </summary>
    protected ToolStripSplitButton Owner
    {
      get { return this.owner; }
    }

    /// <summary>
    /// Update the content of the list box.
    /// </summary>
    internal virtual void UpdateContent()
    {
      // The size is recomputed from the current items whenever the content changes.
      this.Size = this.GetPreferredSize( System.Drawing.Size.Empty );

      // The first entry is always selected, because undo and redo apply to the most recent entries
      // first.
      if ( this.Items.Count > 0 )
        this.SelectedIndices.Add( 0 );
    }

    /// <summary>
    /// Get the height of an item.
    /// </summary>
    /// <param name="proposedSize">Proposed size.</param>
    /// <returns>Height of an item in pixels.</returns>
    public override Size GetPreferredSize(System.Drawing.Size proposedSize)
    {
      // The width is at least 150 pixels and grows to fit the widest item. The default height is
      // one font line for an empty list.
      Size preferredSize = new Size( 150, this.Font.Height );

      for ( int index = 0; index < this.Items.Count; index++ )
      {
        // Every item is assumed to be a string. Any other type throws here.
        string text = (string) this.Items[ index ];

        using ( Graphics g = this.CreateGraphics() )
          preferredSize.Width = Math.Max( preferredSize.Width, (int) ( g.MeasureString( text, this.Font ) ).Width );
      }

      // The height is capped at 10 rows. For example, 25 items at 16 pixels give 160 pixels, and
      // the rest scroll.
      if ( this.Items.Count > 0 )
        preferredSize.Height = this.GetItemHeight( 0 ) * Math.Min( 10, this.Items.Count );

      return preferredSize;
    }

    /// <summary/>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Get the item of the mouse pointer.
      int selectedIndex = this.IndexFromPoint( e.Location );

      // Nothing changes when the pointer is not over an item.
      if ( selectedIndex == -1 )
        return;

      // Select items except the first one.
      for ( int index = 1; index < this.Items.Count; index++ )
      {
        // Index 0 is never touched, so it stays selected. Items 1 through the hovered index form a
        // contiguous run.
        if ( index <= selectedIndex )
          this.SelectedIndices.Add( index );
        else
          this.SelectedIndices.Remove( index );
      }
    }
  }
}
