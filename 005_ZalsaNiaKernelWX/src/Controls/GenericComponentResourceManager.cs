#region Usings

using System;
using System.ComponentModel;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Defines a new System.ComponentModel.ComponentResourceManager.
    /// </summary>
    public sealed class GenericComponentResourceManager : ComponentResourceManager
    {
        /// <summary>
        /// Creates a new <see cref="GenericComponentResourceManager"/>.
        /// </summary>
        /// <param name="inType">The type from which the properties will be extracted.</param>
        /// <param name="inResourceName">The name of the resource.</param>
        public GenericComponentResourceManager(Type inType, string inResourceName) : base(inType)
        {
            // Overrides the base name derived from the type, so resources load from the given name
            // while using that type's assembly.
            this.BaseNameField = inResourceName;
        }
    }
}
