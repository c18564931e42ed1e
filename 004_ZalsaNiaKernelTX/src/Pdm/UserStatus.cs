namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;

    /// <summary>
    /// NormalUser is 0, so the default value gives no special status.
    /// </summary>
    public enum UserStatus
    {
        NormalUser = 0,
        ZalsaNiaDesigner = 1,
        ZalsaNiaDebugger = 2,

        /// <summary>
        /// Names other code uses for the same levels: the lowest, the one of the debug tools, the one managing projects.
        /// </summary>
        Reader = NormalUser,
        Engineer = ZalsaNiaDebugger,
        Administrator = ZalsaNiaDesigner,
    }
}
