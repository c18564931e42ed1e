/*
 * Lists the install-directory kinds as single-bit uint values, from 1 up to 1024.
 */
namespace ZalsaNia.Deployment.TX.Setups
{
    public enum InstallDirType : uint
    {
        Configurable = 1,
        ZalsaNia = 2,
        /// <summary>
        /// Combined kinds get a bit of their own, so this is 4 rather than ZalsaNia | Configurable
        /// (3).
        /// </summary>
        ZalsaNiaAndConfigurable = 4,
        TSCommonFiles = 8,
        ZalsaNiaV6 = 16,
        ZalsaNiaV6AndConfigurable = 32,
        V6ConfigFiles = 64,
        V6GroupFiles = 128,
        V6WorkFiles = 256,
        ZalsaNiaPPAndConfigurable = 512,
        TSVirtualLibraries = 1024,
    }
}
