using System.Security.Cryptography;
using System.Text;

namespace WeltaVik.Common.Helpers
{
    /// <summary>
    /// The signed-in session, and the key that EncDec encrypts with. The key is derived from the
    /// password by PBKDF2; salt and IV come from the user id, so the same user and password give
    /// the same key on any machine.
    /// </summary>
    public static class Constants
    {
        private const int KeyIterations = 100000;

        /// <summary>
        /// The diagnostics app secret; the diagnostics stand-in takes none.
        /// </summary>
        public const string AppCenterKey = "";

        public static string UserToken { get; set; }
        public static string UserEmail { get; set; }
        public static string UserPass { get; set; }
        public static string ProductName { get; set; }
        public static string PassFact { get; set; }

        private static string UserId { get; set; }
        private static string SecretKey { get; set; }
        private static byte[] Salt { get; set; }
        internal static byte[] IVKey { get; private set; }
        internal static byte[] Key { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        public static void SetSecretKey(string secretKey)
        {
            SecretKey = secretKey;
        }

        public static void SetSalt()
        {
            Salt = SHA256.HashData(Encoding.UTF8.GetBytes("salt:" + UserId));
        }

        public static void SetIVKey()
        {
            IVKey = SHA256.HashData(Encoding.UTF8.GetBytes("iv:" + UserId))[..16];
        }

        public static void SetPBKDF2()
        {
            Key = Rfc2898DeriveBytes.Pbkdf2(SecretKey, Salt, KeyIterations, HashAlgorithmName.SHA256, 32);
        }
    }
}
