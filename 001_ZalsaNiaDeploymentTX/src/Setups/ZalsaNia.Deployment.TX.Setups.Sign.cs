/*
 * Signing choices; None is 0, the default value of the enum.
 */
namespace ZalsaNia.Deployment.TX.Setups
{
    enum Sign
    {
        None,
        Verisign,
        StrongNameAndVerisign,
    }
}
