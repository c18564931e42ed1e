/*
 * Records where a piece of docked content sat in an auto-hide panel, as lists of neighbouring
 * keys, and puts it back there. The six lists come from a constructor or the properties, or from
 * XML, which LoadInternalFromXml reads in the order SaveInternalToXml writes. PerformRestore
 * either auto-hides the content afresh for its docking state, or has that state's AutoHidePanel
 * rebuild its order and place the content between its old neighbours.
 */
using System.Reflection;
using System.Xml;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX.Docking
{
  [Obfuscation(Exclude = true)]
  internal sealed class RestoreAutoHidePanel : RestoreContentState
  {
    private StringList previousKeysInTabStub;
    private StringList nextKeysInTabStub;
    private StringList previousTabStubKeys;
    private StringList nextTabStubKeys;
    private StringList previousAllKeys;
    private StringList nextAllKeys;

    /// <summary>
    /// Starts with six empty lists, so PerformRestore and the XML methods never meet a null list;
    /// loading then fills these instances.
    /// </summary>
    public RestoreAutoHidePanel()
    {
      this.previousKeysInTabStub = new StringList();
      this.nextKeysInTabStub = new StringList();
      this.previousTabStubKeys = new StringList();
      this.nextTabStubKeys = new StringList();
      this.previousAllKeys = new StringList();
      this.nextAllKeys = new StringList();
    }

    /// <summary>
    /// Passes no parent RestoreContent to the base; with all lists empty, PerformRestore takes the
    /// plain auto-hide path.
    /// </summary>
    public RestoreAutoHidePanel(DockingState inState, DockedContent inContent)
      : base((RestoreContent) null, inState, inContent)
    {
      this.previousKeysInTabStub = new StringList();
      this.nextKeysInTabStub = new StringList();
      this.previousTabStubKeys = new StringList();
      this.nextTabStubKeys = new StringList();
      this.previousAllKeys = new StringList();
      this.nextAllKeys = new StringList();
    }

    /// <summary>
    /// Keeps the given list references without copying them; none may be null, since the XML
    /// methods call into all six.
    /// </summary>
    public RestoreAutoHidePanel(
      DockingState inState,
      DockedContent inContent,
      StringList inPreviousKeysInTabStub,
      StringList inNextKeysInTabStub,
      StringList inPreviousTabStubKeys,
      StringList inNextTabStubKeys,
      StringList inPreviousAll,
      StringList inNextAll)
      : base((RestoreContent) null, inState, inContent)
    {
      this.previousKeysInTabStub = inPreviousKeysInTabStub;
      this.nextKeysInTabStub = inNextKeysInTabStub;
      this.previousTabStubKeys = inPreviousTabStubKeys;
      this.nextTabStubKeys = inNextTabStubKeys;
      this.previousAllKeys = inPreviousAll;
      this.nextAllKeys = inNextAll;
    }

    public StringList PreviousKeysInTabStub
    {
      get => this.previousKeysInTabStub;
      set => this.previousKeysInTabStub = value;
    }

    public StringList NextKeysInTabStub
    {
      get => this.nextKeysInTabStub;
      set => this.nextKeysInTabStub = value;
    }

    public StringList PreviousTabStubKeys
    {
      get => this.previousTabStubKeys;
      set => this.previousTabStubKeys = value;
    }

    public StringList NextTabStubKeys
    {
      get => this.nextTabStubKeys;
      set => this.nextTabStubKeys = value;
    }

    public StringList PreviousAllKeys
    {
      get => this.previousAllKeys;
      set => this.previousAllKeys = value;
    }

    public StringList NextAllKeys
    {
      get => this.nextAllKeys;
      set => this.nextAllKeys = value;
    }

    /// <summary>
    /// Only the four tab-stub lists pick the path: if all are empty the content is auto-hidden
    /// alone, as a one-item list, and the All lists are ignored.
    /// </summary>
    internal override void PerformRestore(DockingManager inDockingManager)
    {
      if (this.nextKeysInTabStub.Count == 0 && this.previousKeysInTabStub.Count == 0 && (this.nextTabStubKeys.Count == 0 && this.previousTabStubKeys.Count == 0))
      {
        DockedContentList c = new DockedContentList();
        c.Add(this.Content);
        inDockingManager.AutoHideContents(c, this.State);
      }
      else
      {
        // Otherwise the panel first restores its order from the All lists, then adds the content
        // between its recorded neighbours inside its tab stub and among the tab stubs.
        AutoHidePanel panelForState = inDockingManager.GetAutoHidePanelForState(this.State);
        panelForState.RestoreAutoHidePanel(this.previousAllKeys, this.nextAllKeys);
        panelForState.AddContent(this.Content, this.previousKeysInTabStub, this.nextKeysInTabStub, this.previousTabStubKeys, this.nextTabStubKeys);
      }
    }

    /// <summary>
    /// Base data is written first, then the six lists under fixed element names;
    /// LoadInternalFromXml reads the same names in the same order, so the two methods must change
    /// together.
    /// </summary>
    protected override void SaveInternalToXml(XmlTextWriter inWriter)
    {
      base.SaveInternalToXml(inWriter);
      this.previousKeysInTabStub.SaveToXml("PreviousInTabStub", inWriter);
      this.nextKeysInTabStub.SaveToXml("NextInTabStub", inWriter);
      this.previousTabStubKeys.SaveToXml("PreviousTabStub", inWriter);
      this.nextTabStubKeys.SaveToXml("NextTabStub", inWriter);
      this.previousAllKeys.SaveToXml("PreviousAll", inWriter);
      this.nextAllKeys.SaveToXml("NextAll", inWriter);
    }

    protected override void LoadInternalFromXml(XmlTextReader inReader, int inFormatVersion)
    {
      base.LoadInternalFromXml(inReader, inFormatVersion);
      this.previousKeysInTabStub.LoadFromXml("PreviousInTabStub", inReader);
      this.nextKeysInTabStub.LoadFromXml("NextInTabStub", inReader);
      this.previousTabStubKeys.LoadFromXml("PreviousTabStub", inReader);
      this.nextTabStubKeys.LoadFromXml("NextTabStub", inReader);
      this.previousAllKeys.LoadFromXml("PreviousAll", inReader);
      this.nextAllKeys.LoadFromXml("NextAll", inReader);
    }
  }
}
