/*
 * A serializable list of BomLine values built on the kernel's generic List. It can be created
 * empty, with an initial capacity, or from another BomLineList.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using System;

namespace ZalsaNia.Kernel.TX.Pdm.Bom
{
    [Serializable]
    public sealed class BomLineList : List<BomLine>
    {
        public BomLineList()
        {
        }

        public BomLineList(int inCapacity)
        : base(inCapacity)
        {
        }

        public BomLineList(BomLineList inOriginal)
        : base(inOriginal, false)
        {
        }
    }
}
