/*
 * Signature for add-in event handlers, receiving the sender and add-in event arguments.
 */
namespace ZalsaNia.Kernel.TX.AddIns
{
  public delegate void AddInEventHandler(object sender, AddInEventArgs e);
}
