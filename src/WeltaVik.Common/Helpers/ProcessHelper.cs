using System;
using System.Diagnostics;

namespace WeltaVik.Common.Helpers
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Opens a program, file or web address with the shell.
        /// </summary>
        public static void Launch(string path, string arguments)
        {
            Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = true });
        }

        /// <summary>
        /// An id that stays the same for this machine and user.
        /// </summary>
        public static string GetUniqueId()
        {
            return EncDec.ComputeSha256Hash(Environment.MachineName + "\\" + Environment.UserName);
        }
    }
}
