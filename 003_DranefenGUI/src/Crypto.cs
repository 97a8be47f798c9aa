// Stand-in for hidden strings: the original library decrypted texts written inline as
// ciphertext. Nothing is decrypted here; the same arguments always give the same placeholder,
// made from a hash of them.
using System.Globalization;

namespace Dranefen.GUI
{
	internal static class Crypto
	{
		internal static string DecryptStringANSI(string cipherText, string key, string salt)
		{
			uint hash = 2166136261;
			foreach (char c in cipherText + "\u0001" + key + "\u0001" + salt)
			{
				hash ^= c;
				hash *= 16777619;
			}
			return "Crypto_" + hash.ToString("x8", CultureInfo.InvariantCulture);
		}
	}
}
