/*
 * Describes one update server: its address, its login, and a list of candidate passwords with an
 * index that selects the one in use; an index of -1 means no password applies.
 */
namespace ZalsaNia.Deployment.Update.Updates
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay("Address = {Address}")]
    class FtpServer
    {
        public string Address;
        public static string GetFtpAddressEquivalentToHttp(string inAddress)
        {
            if (inAddress.StartsWith("https:"))
                return inAddress.Replace("https:", "ftp:").Replace(":443", ":21");
            return inAddress.Replace("http:", "ftp:").Replace(":80", ":21");
        }
        public string Login;
        public string Password
        {
            get
            {
                if (CurrentPassword == -1)
                    return null;
                return Passwords[CurrentPassword];
            }
        }
        // Attributes
        public List<string> Passwords = new List<string>();
        public int CurrentPassword = -1;
        public bool HttpAccessUnavailable;
    }
}
