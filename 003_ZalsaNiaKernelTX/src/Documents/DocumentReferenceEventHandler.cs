/*
 * Handler type of IDocument.ReferenceAdding, receiving the sender and the reference event
 * arguments.
 */
namespace ZalsaNia.Kernel.TX.Documents
{
  public delegate void DocumentReferenceEventHandler(object sender, DocumentReferenceEventArgs e);
}
