using System;
using System.Security.Cryptography;
using System.Text;

namespace Dranefen.General
{
    /// <summary>
    /// Random values for names and keys.
    /// </summary>
    public static class ValueGenerator
    {
        private const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// A random string of letters and digits of the given length.
        /// </summary>
        public static string GenerateRandomString(int length)
        {
            byte[] data = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(data);
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in data)
                sb.Append(Characters[b % Characters.Length]);
            return sb.ToString();
        }
    }
}
