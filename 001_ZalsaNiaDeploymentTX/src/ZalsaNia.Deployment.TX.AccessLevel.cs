namespace ZalsaNia.Deployment.TX
{
    /// <summary>
    /// Values start at 1, so default(AccessLevel) is 0 and matches no named level.
    /// </summary>
    public enum AccessLevel
    {
        Day = 1,
        Dev = 2,
        Test = 3,
        Com = 4,

        // The names callers use: user levels (registry values) and update levels; lower sees more.
        DevDay4MS = Day,
        Public = Day,
        Dev4MS = Dev,
        Shared = Dev,
        Help = Test,
        Normal = Com,
        Install = Com,

        /// <summary>Shown to every level (announcements whose level is unknown).</summary>
        Export = 5,
        /// <summary>Before the settings are read: matches no update level.</summary>
        ReadOnly = 6,
        /// <summary>No access level given to the user.</summary>
        Admin = 7
    }
}
