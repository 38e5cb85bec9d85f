/*
 * Applies shared settings to a request: HTTP/1.0, no keep-alive connection reuse, and a 3600000 ms
 * (one hour) timeout.
 */
using System;
using System.Net;

namespace Caldazo.Psicotropicos.Lib.Net
{
    public class HttpWebRequestConfigurator
    {
		private static readonly Version DEFAULT_VERSION = HttpVersion.Version10;

		public static void ConfigureHttpWebRequest(HttpWebRequest httpWebRequest)
		{
			httpWebRequest.ProtocolVersion = DEFAULT_VERSION;
			httpWebRequest.KeepAlive = false;
			httpWebRequest.Timeout = 3600000;
		}
    }
}
