/*
 * Handler for document closing; it receives only the event arguments, with no sender.
 */
namespace ZalsaNia.Kernel.TX.Documents
{
  public delegate void DocumentClosingEventHandler(DocumentClosingEventArgs e);
}
