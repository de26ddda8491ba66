using System;
using System.IO;
using WeltaVik.Common.Helpers;

namespace WeltaVik.Tests
{
    /// <summary>
    /// Points the local store at a new temporary folder (never the user's own) and sets the key.
    /// </summary>
    internal static class TestSession
    {
        public static void UseTemporaryDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "weltavik-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The local application data folder follows XDG_DATA_HOME on Linux; where it does
            // not, the tests stop here rather than touch the user's own data.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            if (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) != folder)
            {
                throw new InvalidOperationException("The local store cannot be pointed at a temporary folder here.");
            }
        }

        public static void SetKey(string userId, string password)
        {
            Constants.SetUserId(userId);
            Constants.SetSecretKey(password);
            Constants.SetSalt();
            Constants.SetIVKey();
            Constants.SetPBKDF2();
        }
    }
}
