/*
 * Records where docked content sat among a window zone's content windows and puts it back.
 * PerformRestore first tries to rejoin a window matching the best-friend keys; failing that, it
 * creates a new window placed between the windows matched by the previous and next lists and gives
 * it the recorded share of zone space. The state round-trips through XML after the base data.
 */
using System;
using System.Globalization;
using System.Reflection;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX.Docking
{
  [Obfuscation(Exclude = true)]
  internal sealed class RestoreContentWindow : RestoreContent
  {
    private decimal ratioInZone;
    private StringList bestContentWindow;
    private StringList previousContentWindows;
    private StringList nextContentWindows;
    private StringList previousContents;
    private bool isActive;

    public RestoreContentWindow()
    {
      this.bestContentWindow = new StringList();
      this.previousContentWindows = new StringList();
      this.nextContentWindows = new StringList();
      this.previousContents = new StringList();
    }

    public RestoreContentWindow(
      DockedContent inContent,
      StringList inBestContentWindow,
      StringList inPreviousContentWindows,
      StringList inNextContentWindows,
      StringList inPreviousContents,
      bool inActive)
      : base((RestoreContent) null, inContent)
    {
      this.bestContentWindow = inBestContentWindow;
      this.previousContentWindows = inPreviousContentWindows;
      this.nextContentWindows = inNextContentWindows;
      this.previousContents = inPreviousContents;
      this.isActive = inActive;
      // The space share is copied from the content's current window when it has one.
      if (inContent.ContentWindow != null)
      {
        this.ratioInZone = inContent.ContentWindow.RatioInZone;
      }
      else
      {
        // Otherwise 100 is split evenly over this window and each side with neighbours: both lists
        // non-empty gives windowCount 3 and a ratio of about 33.33; one gives 50.
        decimal windowCount = 1M;
        if (this.nextContentWindows.Count > 0)
          ++windowCount;
        if (this.previousContentWindows.Count > 0)
          ++windowCount;
        this.ratioInZone = new decimal(100) / windowCount;
      }
    }

    /// <summary>
    /// Takes the share as given; isActive keeps its default false, so the content is not brought to
    /// front.
    /// </summary>
    public RestoreContentWindow(
      DockedContent inContent,
      StringList inBestContentWindow,
      StringList inPreviousContentWindows,
      StringList inNextContentWindows,
      StringList inPreviousContents,
      decimal inRatioInZone)
      : base((RestoreContent) null, inContent)
    {
      this.bestContentWindow = inBestContentWindow;
      this.previousContentWindows = inPreviousContentWindows;
      this.nextContentWindows = inNextContentWindows;
      this.previousContents = inPreviousContents;
      this.ratioInZone = inRatioInZone;
    }

    internal StringList BestFriendKeys => this.bestContentWindow;

    internal override void PerformRestore(WindowZone inZone)
    {
      int count = inZone.ContentWindows.Count;
      int previousIndex = -1;
      int nextIndex = count;
      for (int windowIndex = 0; windowIndex < count; ++windowIndex)
      {
        ContentWindow contentWindow = inZone.ContentWindows[windowIndex];
        if (contentWindow != null)
        {
          if (contentWindow.Contents.Contains(this.bestContentWindow))
          {
            // A nested restore record, when present, handles placement inside the matched window
            // instead.
            if (this.Child == null)
            {
              // Skips the leading contents whose keys are in previousContents (null entries are
              // passed over) and inserts before the first other one: with A, B, C and
              // previousContents A, B it goes in at index 2; if all are listed it is appended.
              int contentIndex;
              for (contentIndex = 0; contentIndex < contentWindow.Contents.Count; ++contentIndex)
              {
                DockedContent content = contentWindow.Contents[contentIndex];
                if (content != null && !this.previousContents.Contains(content.Key))
                  break;
              }
              contentWindow.Contents.Insert(contentIndex, this.Content);
              if (this.isActive)
                contentWindow.BringContentToFront(this.Content);
            }
            else
              this.Child.PerformRestore(contentWindow);
            // The first best-friend match ends the search, discarding any neighbour indices
            // gathered so far.
            return;
          }
          // previousIndex ends as the last window matching the previous keys, nextIndex as the
          // first matching the next keys.
          if (contentWindow.Contents.Contains(this.previousContentWindows) && windowIndex > previousIndex)
            previousIndex = windowIndex;
          if (contentWindow.Contents.Contains(this.nextContentWindows) && windowIndex < nextIndex)
            nextIndex = windowIndex;
        }
      }
      ContentWindow newContentWindow = inZone.DockingManager.CreateWindowForContent(this.Content);
      if (inZone != null)
        inZone.SuppressReposition();
      // Goes right after a previous match, else at nextIndex, which stays count when nothing
      // matched: with four windows and previous matches at 0 and 2 it lands at 3; with only a next
      // match at 1, at 1.
      if (previousIndex >= 0)
        inZone.ContentWindows.Insert(previousIndex + 1, newContentWindow);
      else
        inZone.ContentWindows.Insert(nextIndex, newContentWindow);
      if (inZone == null)
        return;
      inZone.ModifyWindowSpace(newContentWindow, this.ratioInZone);
    }

    /// <summary>
    /// Writes base data, a Space element with the ratio in invariant format, the four lists, then
    /// IsActive; LoadInternalFromXml expects exactly this sequence.
    /// </summary>
    protected override void SaveInternalToXml(System.Xml.XmlTextWriter inWriter)
    {
      base.SaveInternalToXml(inWriter);
      inWriter.WriteStartElement("Space");
      inWriter.WriteAttributeString("Value", this.ratioInZone.ToString((IFormatProvider) CultureInfo.InvariantCulture));
      inWriter.WriteEndElement();
      this.bestContentWindow.SaveToXml("BestContentWindow", inWriter);
      this.previousContentWindows.SaveToXml("PreviousContentWindows", inWriter);
      this.nextContentWindows.SaveToXml("NextContentWindows", inWriter);
      this.previousContents.SaveToXml("PreviousContents", inWriter);
      inWriter.WriteStartElement("IsActive");
      inWriter.WriteAttributeString("Value", this.isActive.ToString((IFormatProvider) CultureInfo.InvariantCulture));
      inWriter.WriteEndElement();
    }

    protected override void LoadInternalFromXml(System.Xml.XmlTextReader inReader, int inFormatVersion)
    {
      base.LoadInternalFromXml(inReader, inFormatVersion);
      if (!inReader.Read())
        throw new ArgumentException("Could not read in next expected node");
      if (inReader.Name != "Space")
        throw new ArgumentException("Node 'Space' expected but not found");
      // Reads the first attribute by position, relying on Value being the only attribute written
      // on Space.
      string attribute = inReader.GetAttribute(0);
      this.ratioInZone = decimal.Parse(attribute, (IFormatProvider) CultureInfo.InvariantCulture);
      this.bestContentWindow.LoadFromXml("BestContentWindow", inReader);
      this.previousContentWindows.LoadFromXml("PreviousContentWindows", inReader);
      this.nextContentWindows.LoadFromXml("NextContentWindows", inReader);
      this.previousContents.LoadFromXml("PreviousContents", inReader);
      if (!inReader.Read())
        throw new ArgumentException("Could not read in next expected node");
      if (inReader.Name != "IsActive")
        throw new ArgumentException("Node 'IsActive' expected but not found");
      string str = inReader.GetAttribute(0);
      // bool.Parse reads back the True or False written by Save; other text throws
      // FormatException.
      this.isActive = bool.Parse(str);
    }
  }
}
