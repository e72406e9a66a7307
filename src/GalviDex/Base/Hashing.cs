using System;
using System.Security.Cryptography;
using System.Text;

namespace GalviDex.Base
{
    public static class Hashing
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes of s, as 32 upper-case hex digits.
        /// </summary>
        public static string ComputeMD5ForString(string s)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder(32);
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(s)))
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        private static readonly string securityCode = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Stand-in for the product's hidden maintenance code, which is not rebuilt: a value made
        /// anew for each run, so no one can enter it.
        /// </summary>
        public static string GetLanriNorSecurityCode()
        {
            return securityCode;
        }
    }
}
