using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.DomainLogic.Utils
{
    /// <summary>
    /// Runs the code inside its using block as the given Windows account. On other systems there
    /// is no logon to switch to, so the code runs as the current user.
    /// </summary>
    public class Impersonator : IDisposable
    {
        private WindowsImpersonationContext context;

        public Impersonator(string userName, string domainName, string password)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Logger.Warning("Impersonation is not available here; running as the current user");
                return;
            }
            IntPtr token;
            if (!LogonUser(userName, domainName, password, 9 /*LOGON32_LOGON_NEW_CREDENTIALS*/, 3 /*LOGON32_PROVIDER_WINNT50*/, out token))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                context = new WindowsIdentity(token).Impersonate();
            }
            finally
            {
                CloseHandle(token);
            }
        }

        public void Dispose()
        {
            if (context != null)
                context.Undo();
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
