using System.IO;
using System.Net;

namespace Dranefen.General.Networking
{
    /// <summary>
    /// State of one StreamDownloader transfer: the request and response, the 16 KB read buffer
    /// and the MemoryStream the data is written to.
    /// </summary>
    internal sealed class AsyncDownloadState
    {
        public HttpWebRequest webRequest;
        public HttpWebResponse Response;
        public Stream responseStream;
        public Stream targetStream = new MemoryStream();
        public byte[] data = new byte[16384];
        public int Tries;
        public volatile bool AbortRequired;
    }
}
