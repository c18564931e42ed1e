/*
 * PDM object kinds as bytes: Unknown = 0, then Project, Folder and Document.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using System;

    [Serializable]
    public enum PdmObjectClass : byte
    {
        Unknown = 0,
        Project,
        Folder,
        Document
    }
}
