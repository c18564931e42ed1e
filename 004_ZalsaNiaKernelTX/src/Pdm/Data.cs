/*
 * Declares IData, an enumerable object exposing its property values as a PropertyList, and
 * IPdmObjectData, which adds an object identifier.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using Kernel.SX.Collections.Generic;
    using Properties;
    using System.Collections;

    public interface IData : IEnumerable
    {
        PropertyList Values { get; }
    }

    //! The IPdmObjectData interface.
    public interface IPdmObjectData :
        IData,
        IEnumerable
    {
        // Properties
        object ObjectId { get; }
    }
}
