namespace ZalsaNia.Deployment.TX
{
    /// <summary>
    /// Values start at 1, so default(AccessLevel) is 0 and matches no named level.
    /// </summary>
    public enum AccessLevel
    {
        // The names update files use (declared first: the user level names below are the ones shown).
        Public = Day,
        Shared = Dev,
        Help = Test,
        Install = Com,

        Day = 1,
        Dev = 2,
        Test = 3,
        Com = 4,

        // The user levels (registry values); a lower level sees more.
        DevDay4MS = Day,
        Dev4MS = Dev,
        Normal = Com,

        /// <summary>Shown to every level (announcements whose level is unknown).</summary>
        Export = 5,
        /// <summary>Before the settings are read: matches no update level.</summary>
        ReadOnly = 6,
        /// <summary>No access level given to the user.</summary>
        Admin = 7
    }
}
