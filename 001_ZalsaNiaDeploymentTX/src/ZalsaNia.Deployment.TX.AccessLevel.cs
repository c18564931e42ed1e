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
        Com = 4
    }
}
