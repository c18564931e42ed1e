/*
 * Tabbed docking area for document windows. It walks its leaves from FirstLeaf through NextLeaf to
 * list their tab controls and the document windows on their pages, and it gives every new tab
 * control the application background and an arrow button.
 */
namespace ZalsaNia.Kernel.WX.Documents
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using ZalsaNia.Kernel.WX.Docking;

  [ToolboxItem(false)]
  sealed class DocumentWindowsTabbedGroups : TabbedGroups
  {
    public DocumentWindowsTabbedGroups()
    {
    }

    /// <summary>
    /// Pages that are not DocumentWindow instances are skipped.
    /// </summary>
    public IEnumerable<DocumentWindow> DocumentWindows
    {
      get
      {
        for (TabGroupLeaf leaf = this.FirstLeaf(); leaf != null; leaf = this.NextLeaf(leaf))
        {
          TabControl tc = leaf.GroupControl as TabControl;

          foreach (TabPage tp in tc.TabPages)
          {
            DocumentWindow dw = tp as DocumentWindow;

            if (dw != null)
              yield return dw;
          }
        }
      }
    }

    public IEnumerable<TabControl> TabControls
    {
      get
      {
        for (TabGroupLeaf leaf = this.FirstLeaf(); leaf != null; leaf = this.NextLeaf(leaf))
        {
          TabControl tc = leaf.GroupControl as TabControl;

          if (tc != null)
            yield return tc;
        }
      }
    }

    /// <summary>
    /// The background image is applied only when an application window exists. The arrow button is
    /// turned on in every case.
    /// </summary>
    public override void OnTabControlCreated(TabControl tc)
    {
      base.OnTabControlCreated(tc);

      ApplicationWindow appWindow = Application.Window;

      if (appWindow != null)
      {
        tc.BackgroundImage = appWindow.GetBackgroundImage();
      }

      tc.ShowsArrowButton = true;
    }
  }
}
