/*
 * Describes a property definition: its Gun identifier, its localized domain and name (also with a
 * colon), its PropertyType and the paths from GetPaths. Definitions can be compared and sorted,
 * and they report their memory usage.
 */
namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
    using Kernel.SX;
    using Kernel.SX.Collections;
    using Kernel.SX.Collections.Generic;
    using System;

    public interface IPropertyDefinition : System.IEquatable<IPropertyDefinition>, System.IComparable<IPropertyDefinition>, IMemoryUsage
    {
        Gun Id { get; }
        string LocalizedDomainName { get; }
        string LocalizedName { get; }
        string LocalizedNameWithColon { get; }
        PropertyType Type { get; }

        List<StringList> GetPaths();
    }
}
