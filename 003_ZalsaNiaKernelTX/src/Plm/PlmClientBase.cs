/*
 * Provides the base for publishing document minor revisions to a PLM system. CanPublish filters by
 * managed file extension and by life-cycle state, and Publish passes the list to the subclass's
 * PublishRaw and raises Published when a non-empty result comes back. PlmClientList holds clients
 * looked up by PlmName, and PlmClientStore keeps one shared static list of them.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.ErpCustomers;

namespace ZalsaNia.Kernel.TX.Plm
{

  public delegate void PublishedEventHandler(object sender, PublishedEventArgs e);

  public class PublishedEventArgs : EventArgs
  {
    public PublishedEventArgs()
    {
    }

    public PlmName PlmName { get; set; }

    public List<IDocumentMinorRevision> MinorRevisions { get; set; }
  }

  public abstract class PlmClientBase
  {
    public event PublishedEventHandler Published;

    public virtual bool IsExternalLicenseValid => true;

    public virtual bool IgnoresCanPublishChecksOnLifeCycle => false;

    public virtual bool SupportsMultiSelectionForPublication => false;

    public abstract string LocalizedName { get; }

    public abstract PlmName Name { get; }

    public abstract StringList ManagedFileExtensions { get; }

    public abstract SX.Protection.LicenseModule RequiredLicenseModule { get; }

    /// <summary>
    /// Rejects null revisions. The extension test is an exact Contains on the managed list, and the
    /// life-cycle test is skipped when IgnoresCanPublishChecksOnLifeCycle is true.
    /// </summary>
    public virtual bool CanPublish(IDocumentMinorRevision inMinorRevision)
    {
      if (inMinorRevision == null) return false;
      if (!((List<string>)this.ManagedFileExtensions).Contains(inMinorRevision.DocumentItem.FileExtension)) return false;
      if (!this.IgnoresCanPublishChecksOnLifeCycle && !this.IsLifeCyclePublishable(inMinorRevision)) return false;
      return true;
    }

    public virtual bool IsLifeCyclePublishable(IDocumentMinorRevision inMinorRevision)
    {
      // A sub-state other than none must be publishable. Design revisions pass only if the current
      // PDM client publishes them, Frozen and Archived never pass, and every other main state
      // passes.
      if (!inMinorRevision.DocumentMajorRevision.LifeCycleSubState.IsNoneSubState
        && !inMinorRevision.DocumentMajorRevision.LifeCycleSubState.IsPublishable) return false;
      if (inMinorRevision.DocumentMajorRevision.LifeCycleMainState == MajorRevisionLifeCycleMainState.Design
        && !PdmClientStore.CurrentPdmClient.PublishesDesignMajorRevisions) return false;
      if (inMinorRevision.DocumentMajorRevision.LifeCycleMainState == MajorRevisionLifeCycleMainState.Frozen
        || inMinorRevision.DocumentMajorRevision.LifeCycleMainState == MajorRevisionLifeCycleMainState.Archived) return false;
      return true;
    }

    protected abstract List<IDocumentMinorRevision> PublishRaw(List<IDocumentMinorRevision> inMinorRevisions);

    /// <summary>
    /// The event fires only for a non-null, non-empty result, and its arguments carry the requested
    /// list rather than the returned one.
    /// </summary>
    public List<IDocumentMinorRevision> Publish(List<IDocumentMinorRevision> inMinorRevisions)
    {
      List<IDocumentMinorRevision> ret = this.PublishRaw(inMinorRevisions);

      if (ret != null && !ret.IsEmpty)
        this.OnPublished(new PublishedEventArgs { PlmName = this.Name, MinorRevisions = inMinorRevisions });

      return ret;
    }

    protected virtual void OnPublished(PublishedEventArgs e)
    {
      // Published is null when nobody has subscribed, hence the check.
      if (this.Published != null) this.Published(this, e);
    }

    /// <summary>
    /// Get all customers from PLM client.
    /// </summary>
    public abstract List<ErpCustomer> GetCustomers();

    /// <summary>
    /// Get all customer contacts from PLM client.
    /// </summary>
    /// <param name="inCustomerId">Customer Id to filter customer contacts</param>
    public abstract List<ErpCustomerContact> GetCustomerContacts(int inCustomerId);
  }

  public class PlmClientList : List<PlmClientBase>
  {
    public PlmClientList()
      : base()
    {
    }

    /// <summary>
    /// Returns the first client with the given name and throws if there is none; Search does the
    /// same lookup but returns null instead.
    /// </summary>
    public PlmClientBase this[PlmName inName]
    {
      get
      {
        foreach (PlmClientBase plm in this) if (plm.Name == inName) return plm;
        throw new System.Exception("PLM not found.");
      }
    }

    public PlmClientBase Search(PlmName inName)
    {
      foreach (PlmClientBase plm in this) if (plm.Name == inName) return plm;
      return null;
    }

    public new void Add(PlmClientBase inPlm)
    {
      // A duplicate name only triggers a warning and the client is still added, so name lookups
      // keep returning the client added earlier.
      foreach (PlmClientBase plm in this) if (plm.Name == inPlm.Name) SX.UI.Reporting.ReportWarning("Invalid attempt to add two PLM clients with the same name: " + inPlm.Name.ToString());
      base.Add(inPlm);
    }
  }

  public static class PlmClientStore
  {
    public static PlmClientList PlmClients
    {
      get { return PlmClientStore.plmClients; }
    }
    /// <summary>
    /// One list serves the whole process; it is created at type initialization and never replaced.
    /// </summary>
    private static PlmClientList plmClients = new PlmClientList();
  }
}
