using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Dranefen.General
{
    /// <summary>
    /// Password-keyed file encryption and MD5 hashing.
    /// An encrypted file is: 16-byte salt, 16-byte IV, then the AES-256-CBC (PKCS7) cipher text;
    /// the key is derived from the password and salt with PBKDF2 (HMAC-SHA1, 10000 rounds).
    /// </summary>
    public static class Cryptography
    {
        private const int SaltLength = 16;
        private const int Iterations = 10000;

        public static SecureString StringToSecureString(string value)
        {
            SecureString secure = new SecureString();
            if (value != null)
            {
                foreach (char c in value)
                    secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        public static string SecureStringToString(SecureString value)
        {
            if (value == null)
                return null;
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        /// <summary>
        /// Encrypts the stream from its current position to its end into the file (created or
        /// overwritten).
        /// </summary>
        public static void EncryptStream(Stream input, string outputFile, SecureString password)
        {
            byte[] salt = new byte[SaltLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            using (Aes aes = CreateAes(password, salt))
            {
                aes.GenerateIV();
                using (FileStream output = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        input.CopyTo(crypto);
                        crypto.FlushFinalBlock();
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts a file written by EncryptStream and returns its content as a stream positioned
        /// at its start.
        /// </summary>
        public static Stream DecryptFile(string inputFile, SecureString password)
        {
            using (FileStream input = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] salt = ReadExactly(input, SaltLength);
                using (Aes aes = CreateAes(password, salt))
                {
                    aes.IV = ReadExactly(input, aes.BlockSize / 8);
                    MemoryStream result = new MemoryStream();
                    using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        crypto.CopyTo(result);
                    }
                    result.Position = 0;
                    return result;
                }
            }
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(file));
            }
        }

        /// <summary>
        /// MD5 of the string's UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string GetMD5HashFromString(string value)
        {
            return GetMD5Hash(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// MD5 of the string's ASCII bytes, as lower-case hex.
        /// </summary>
        public static string GetMD5HashFromASCIIString(string value)
        {
            return GetMD5Hash(Encoding.ASCII.GetBytes(value));
        }

        private static string GetMD5Hash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(data));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        private static Aes CreateAes(SecureString password, byte[] salt)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(SecureStringToString(password) ?? String.Empty, salt, Iterations))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new CryptographicException("The encrypted file is too short.");
                read += n;
            }
            return buffer;
        }
    }
}
