/*
 * Bundles the settings for a forced PDM connection: the PDM name, the authentication mode, the
 * account id and password, the read-only flag and the workspace path. The internal constructor
 * sets every value once, but they stay in public writable fields.
 */
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm
{
  sealed class ForcedConnectionDescriptor
  {
    internal ForcedConnectionDescriptor( string inPdmName,
                                         bool inWindowsAuthentication,
                                         string inAccountId,
                                         string inPassword,
                                         bool inReadOnly,
                                         string inWorkspacePath)
    {
      this.PdmName = inPdmName;
      this.WindowsAuthentication = inWindowsAuthentication;
      this.AccountId = inAccountId;
      this.Password = inPassword;
      this.IsReadOnly = inReadOnly;
      this.WorkspacePath = inWorkspacePath;
    }

    // WindowsAuthentication is true if a Windows acount is to be used.
    public string PdmName;
    public bool WindowsAuthentication;
    /// <summary>
    /// AccountId and Password are kept exactly as given; nothing here checks them against
    /// WindowsAuthentication.
    /// </summary>
    public string AccountId;
    public string Password;
    public bool IsReadOnly;
    public string WorkspacePath;
  }
}
