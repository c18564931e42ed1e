namespace ZalsaNia.Kernel.TX
{
    /// <summary>
    /// Starts and ends the ZalsaNia.Kernel.TX static tables.
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// Starts all ZalsaNia.Kernel.TX static tables.
        /// </summary>
        public static void Start()
        {
            // Undo.Session.Start must run during this sequence so that undo managers created
            // afterwards pick up the configured group-count and memory limits.
            Documents.Session.Start();
            Templates.Session.Start();
            Drafting.Session.Start();
            Functions.Session.Start();
            Pdm.Session.Start();
            Properties.Session.Start();

            Undo.Session.Start();
            Units.Session.Start();
        }

        /// <summary>
        /// Ends all ZalsaNia.Kernel.TX static tables.
        /// </summary>
        public static void End()
        {
            // Only Units and Drafting are ended, in the reverse of their start order, and the
            // other started tables are left running.
            Units.Session.End();
            Drafting.Session.End();
        }
    }
}
