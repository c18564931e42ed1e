using System;

namespace ZalsaNia.Deployment.TX
{
    /// <summary>
    /// Flags let x86 | x64 (value 3) describe a build that targets both platforms.
    /// </summary>
    [Flags]
    public enum Platform : byte
    {
        None = 0x0,
        x86 = 0x1,
        x64 = 0x2
    }
}
