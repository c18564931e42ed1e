/*
 * Extends IDocument with calls that return descriptor lists for classification classes and
 * classification levels, using the kernel's own generic List type.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Classifications
{
  /// <summary>
  /// Classification document kernel interface.
  /// </summary>
  public interface IClassificationDocument : IDocument 
  {
    List<ClassificationClassDescriptor> GetClassificationClassDescriptors();
    List<ClassificationLevelDescriptor> GetClassificationLevelDescriptors();
  }
}
