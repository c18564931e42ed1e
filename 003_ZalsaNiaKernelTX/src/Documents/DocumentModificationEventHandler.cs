/*
 * Handler type of IDocument.Modifying, receiving the sender and the modification arguments.
 */
namespace ZalsaNia.Kernel.TX.Documents
{
  public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);
}
