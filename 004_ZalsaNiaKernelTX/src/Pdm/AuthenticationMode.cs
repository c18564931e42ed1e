/*
 * Authentication modes stored as a short, from None = 0 to Windows = 2.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using ZalsaNia.Kernel.TX.Pdm.Security;

    public enum AuthenticationMode : short
    {
        None = 0,
        ZalsaNia = 1,
        Windows = 2
    }
}
