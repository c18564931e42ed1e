/*
 * Workflow action states as bytes: None = 0, then Pending to Accepted (1 to 4).
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using ZalsaNia.Kernel.SX;
    using System;

    [Serializable]
    public enum WorkflowActionState : byte
    {
        None = 0,
        Pending,
        Cancelled,
        Refused,
        Accepted
    }
}
