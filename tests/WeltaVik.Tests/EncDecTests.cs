/*
 * Tests EncDec under keys set through TestSession. It covers the encryption round trip and how it
 * depends on the password, the rule that empty input gives empty output, the lowercase-hex SHA-256
 * form, and the determinism and URL safety of EncryptforLink.
 */
using System;
using System.Security.Cryptography;
using WeltaVik.Common.Helpers;
using Xunit;

namespace WeltaVik.Tests
{
    public class EncDecTests
    {
        [Fact]
        public void AValueEncryptedAfterTheKeyStepsDecryptsBackOnlyUnderTheSamePassword()
        {
            TestSession.SetKey("7", "first password");
            var cipher = EncDec.Encrypt("my secret");
            Assert.NotEqual("my secret", cipher);
            Assert.Equal("my secret", EncDec.Decrypt(cipher));

            // The same user and password give the same key again, as on another machine.
            TestSession.SetKey("7", "first password");
            // Rebuilding the key from the same user id and password decrypts the earlier cipher,
            // so the key is derived from these inputs rather than made at random.
            Assert.Equal("my secret", EncDec.Decrypt(cipher));

            // Re-keying as ChangePasswordViewModel does keeps salt and IV, and changes the key.
            Constants.SetSecretKey("second password");
            Constants.SetPBKDF2();
            // Under the wrong key, decryption may throw CryptographicException or return other
            // text. Both outcomes count as not getting the secret back.
            string other;
            try
            {
                other = EncDec.Decrypt(cipher);
            }
            catch (CryptographicException)
            {
                other = null;
            }
            Assert.NotEqual("my secret", other);
        }

        [Fact]
        public void EmptyOrNullValuesStayEmpty()
        {
            TestSession.SetKey("7", "pw");
            // Null and "" both map to "" in both directions, so empty fields never reach the
            // cipher.
            Assert.Equal("", EncDec.Encrypt(null));
            Assert.Equal("", EncDec.Encrypt(""));
            Assert.Equal("", EncDec.Decrypt(null));
            Assert.Equal("", EncDec.Decrypt(""));
        }

        [Fact]
        public void ComputesTheLowercaseHexSha256()
        {
            // This is the SHA-256 of "abc" written as 64 lowercase hex characters.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", EncDec.ComputeSha256Hash("abc"));
        }

        [Fact]
        public void EncryptforLinkIsStableAndUrlSafe()
        {
            // The token holds a space, '/', '+', '?', '&' and '=', all of which would need
            // escaping in a URL.
            var token = "a token/with+odd?chars&=" + new string('x', 40);
            var first = EncDec.EncryptforLink(token, 1995L);

            Assert.Equal(first, EncDec.EncryptforLink(token, 1995L));
            // The numeric argument also changes the result: 1995 and 1996 give different outputs.
            Assert.NotEqual(first, EncDec.EncryptforLink(token, 1996L));
            // Escaping leaves a string unchanged only when every character is unreserved, so the
            // result can go into a link as it is.
            Assert.Equal(first, Uri.EscapeDataString(first));
            Assert.DoesNotContain(token, first);
        }
    }
}
