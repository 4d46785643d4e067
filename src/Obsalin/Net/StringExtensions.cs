/*
 * String helpers for the working form. SERT forwards to Module1.SERT, GetBetween cuts text between
 * two markers, and the RSA pair encrypts with OAEP under a named key container.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin.Net
{
    public static class StringExtensions
    {
        public static string SERT(this string e, int n) => global::Module1.SERT(e, n);

        // The text after the first start and before the next end; "" when either is missing.
        public static string GetBetween(this string s, string start, string end)
        {
            int i = s.IndexOf(start, StringComparison.Ordinal);
            // The end is sought only after the start, e.g. a[xy]b with [ and ]: i moves to 2, j is
            // 4, giving xy.
            int j = i < 0 ? -1 : s.IndexOf(end, i += start.Length, StringComparison.Ordinal);
            return j < 0 ? "" : s.Substring(i, j - i);
        }

        public static string[] Split(this string s, string separator, StringSplitOptions options) => s.Split(new[] { separator }, options);

        public static string EncryptRSA(this string text, string key)
        {
            using (var rsa = Rsa(key)) return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
        }

        public static string DecryptRSA(this string cipher, string key)
        {
            using (var rsa = Rsa(key)) return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(cipher), true));
        }

        /// <summary>
        /// The name selects a persisted Windows key pair, created on first use, so only the same
        /// name decrypts.
        /// </summary>
        static RSACryptoServiceProvider Rsa(string key) => new RSACryptoServiceProvider(new CspParameters { KeyContainerName = key });
    }
}
