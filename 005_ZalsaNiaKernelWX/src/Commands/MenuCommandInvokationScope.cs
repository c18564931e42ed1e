using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// State of a menu command invokation.
	/// </summary>
  internal class MenuCommandInvokationScope
  {
    /// <summary>
    /// Command invokation type.
    /// </summary>
    public MenuCommandInvokationScopeType Type;

    /// <summary>
    /// Set of document factories for which a document could be created.
    /// </summary>
    /// <remarks>Not relevant if no document could be created.</remarks>
    public Set<DocumentWindowFactory> DocumentFactories;
  }
}
