/*
 * Exception that pairs a numeric code with error text; the photo downloader throws it when a web
 * request fails. Message is computed from these two values, not from the base exception.
 */
using System;

namespace Dranefen.FlickrServices 
{
	public sealed class FlickrException:Exception 
    {
        private string error = String.Empty;
        private int code = 0;

        public FlickrException(int code, string error)
		{
			this.error = error;
			this.code = code;
		}

        public string Error
        {
            get 
                { 
                return this.error; 
            }
        }

        public int Code
        {
            get 
                { 
                return this.code; 
            }
        }

        /// <summary>
        /// The code goes on its own line in brackets: code 404 with error "Not Found" gives "Not
        /// Found\n[404]".
        /// </summary>
        override public string Message
        {
            get
                {
                return (this.error + "\n[" + this.code + "]");
            }
        }
    }
}
