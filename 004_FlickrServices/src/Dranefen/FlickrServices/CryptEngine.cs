using Dranefen.General;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The hash the service's request signatures use.
    /// </summary>
    public static class CryptEngine
    {
        /// <summary>
        /// MD5 of the text's UTF-8 bytes as lower-case hex, the form of the api_sig parameter.
        /// </summary>
        public static string CalculateMD5Hash(string value)
        {
            return Cryptography.GetMD5HashFromString(value);
        }
    }
}
