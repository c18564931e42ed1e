namespace TopTrack.Business.API
{
    /// <summary>
    /// Company kinds as the request filters name them; the values are those stored in Company.Type
    /// (see Models.CompanyType, where the editor company is Aldaria = 1 and resellers are 2).
    /// </summary>
    public enum ECompanyType : byte
    {
        Editor = 1,
    }
}
