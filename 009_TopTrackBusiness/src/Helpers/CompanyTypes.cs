namespace TopTrack.Business.Helpers
{
    /// <summary>
    /// Company kinds as the request services name them; the values are those stored in Company.Type
    /// (see Models.CompanyType). Seller is the editor company, which sells its own software and whose
    /// contacts may file a request for a reseller through an interlocutor.
    /// </summary>
    public enum CompanyTypes : byte
    {
        Seller = 1,
    }
}
