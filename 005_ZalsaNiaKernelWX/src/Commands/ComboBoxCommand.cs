/*
 * Base class for menu commands that appear as combo boxes in menus and toolbars. Each call to
 * CreateItemForMenuStrip or CreateItemForToolStrip builds a new ToolStripComboBox and adds it to
 * toolStripComboBoxes. A selection in one box is copied to the others and then runs a clone of the
 * command, whose Invoke raises ComboBoxSelectedItemChanged. Subclasses supply the items and the
 * initial selection through GetComboBoxItems and GetComboBoxSelectedItem.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.TX;
using ToolStripComboBox = ZalsaNia.Kernel.WX.ToolStrips.ToolStripComboBox;

namespace ZalsaNia.Kernel.WX.Commands
{
  public abstract class ComboBoxCommand : MenuCommand, IComboBoxCommand
  {
    public ComboBoxCommand() { }
    public abstract List<object> GetComboBoxItems();
    public abstract object GetComboBoxSelectedItem();
    protected virtual int MinimumWidth { get { return 150; } }
    protected virtual int MaximumWidth { get { return 150; } }

    public virtual bool IsUpToDate
    {
      get { return true; }
    }

    private object comboBoxSelectedItem = null;
    public object ComboBoxSelectedItem
    {
      get { return this.comboBoxSelectedItem; }
    }

    /// <summary>
    /// Returns the items of the first box created, or null before any box exists.
    /// </summary>
    public System.Windows.Forms.ComboBox.ObjectCollection ComboBoxItems
    {
      get
      {
        if (this.toolStripComboBoxes.Count == 0)
          return null;
        return this.toolStripComboBoxes[0].Items;
      }
    }

    /// <summary>
    /// When this is true, a selection change only records the selected item; it is neither copied
    /// to the other boxes nor invoked. Callers can set it while filling the boxes.
    /// </summary>
    private bool systemUpdatesComboBox = false;
    public bool SystemUpdatesComboBox
    {
      get { return this.systemUpdatesComboBox; }
      set { this.systemUpdatesComboBox = value; }
    }

    internal void SetComboBoxSelectedItem(object inSelectedItem)
    {
      this.comboBoxSelectedItem = inSelectedItem;
    }
    public event EventHandler ComboBoxSelectedItemChanged;
    protected virtual void OnComboBoxSelectedItemChanged(EventArgs e)
    {
      if (this.ComboBoxSelectedItemChanged != null)
        this.ComboBoxSelectedItemChanged(this, e);
    }

    private List<ToolStripComboBox> toolStripComboBoxes = new List<ToolStripComboBox>();
    /// <summary>
    /// A new box is made for each menu or toolbar placement. All of them are tracked so their
    /// selections stay in step, and each removes itself from the list when disposed.
    /// </summary>
    protected internal override System.Windows.Forms.ToolStripItem CreateItemForMenuStrip(System.Drawing.Size inDesiredSize)
    {
      ToolStripComboBox comboBox = new ToolStripComboBox(this, this.MinimumWidth, this.MaximumWidth);
      comboBox.ToolTipText = this.MenuText;
      this.toolStripComboBoxes.Add(comboBox);
      comboBox.SelectedIndexChanged += new EventHandler(toolStripComboBox_SelectedIndexChanged);
      comboBox.Disposed += new EventHandler(toolStripComboBox_Disposed);
      return comboBox;
    }

    protected internal override System.Windows.Forms.ToolStripItem CreateItemForToolStrip(System.Drawing.Size inDesiredSize)
    {
      return this.CreateItemForMenuStrip(inDesiredSize);
    }

    protected internal override bool IsShortcutAllowed
    {
      get { return false; }
    }

    /// <summary>
    /// For example, with boxes A and B, choosing X in A stores X and sets the flag. B is refilled
    /// from GetComboBoxItems if it lacks X, then given X. Its own SelectedIndexChanged call returns
    /// early because the flag is set. After the flag is cleared, a clone runs.
    /// </summary>
    private void toolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      comboBoxSelectedItem = ((ToolStripComboBox)sender).SelectedItem;
      if (this.systemUpdatesComboBox)
        return;

      this.systemUpdatesComboBox = true;
      foreach (ToolStripComboBox comboBox in this.toolStripComboBoxes)
        if (comboBox != sender)
        {
          if (comboBox.SelectedItem != comboBoxSelectedItem)
          {
            if (!comboBox.Items.Contains(comboBoxSelectedItem))
            {
              List<object> items = this.GetComboBoxItems();
              comboBox.Items.Clear();
              foreach (object item in items)
                comboBox.Items.Add(item);
            }
            comboBox.SelectedItem = comboBoxSelectedItem;
          }
        }
      this.systemUpdatesComboBox = false;
      // The clone carries the current selected item, so the invocation sees the value chosen at
      // this moment.
      ComboBoxCommand c = this.Clone() as ComboBoxCommand;
      c.DoInvoke();
    }

    private void toolStripComboBox_Disposed(object sender, EventArgs e)
    {
      ToolStripComboBox comboBox = sender as ToolStripComboBox;
      if (comboBox == null)
        return;
      comboBox.SelectedIndexChanged -= toolStripComboBox_SelectedIndexChanged;
      comboBox.Disposed -= toolStripComboBox_Disposed;
      this.toolStripComboBoxes.Remove(comboBox);
    }

    protected override void Invoke()
    {
      this.OnComboBoxSelectedItemChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Clone copies the selected item, which base.Clone does not set here.
    /// </summary>
    public override object Clone()
    {
      ComboBoxCommand result = base.Clone() as ComboBoxCommand;
      result.SetComboBoxSelectedItem(this.ComboBoxSelectedItem);
      return result;
    }
  }
}
