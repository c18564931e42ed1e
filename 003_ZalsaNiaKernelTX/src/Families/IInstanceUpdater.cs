/*
 * Contract for updating the family instances held in an InstanceDocumentsDictionary, reporting the
 * outcome as a bool.
 */
namespace ZalsaNia.Kernel.TX.Families
{
  public interface IInstanceUpdater
  {
    bool UpdateInstance(InstanceDocumentsDictionary ioInstances);
  }
}
