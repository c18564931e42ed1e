/*
 * Handler type of IDocument.PropertyChanged, receiving the changed document and the event
 * arguments.
 */
namespace ZalsaNia.Kernel.TX.Documents
{
  public delegate void DocumentPropertyChangedEventHandler(object inSender, DocumentPropertyChangedEventArgs inEventArgs);
}
