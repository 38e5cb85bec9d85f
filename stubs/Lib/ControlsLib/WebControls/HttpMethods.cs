// Stand-in for the maker's ControlsLib.WebControls.HttpMethods (not served by any registry):
// GET/POST of form fields over HttpWebRequest, following redirects and keeping the cookies
// between calls. Written from its callers in 005 (Anvisa/WebAnvisa.cs, Backup/NetBackupProvider.cs)
// and 011 (Util/CepDetails.cs, Util/PurchaseUtil.cs, Uol/PagSeguro.cs, Caixa/Caixa.cs).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace ControlsLib.WebControls
{
    public class HttpMethods
    {
        public enum RequestMethod
        {
            GET,
            POST
        }

        private CookieContainer _cookies = new CookieContainer();

        /// <summary>Cookies sent with every request and filled by every answer.</summary>
        public CookieContainer Cookies
        {
            get { return _cookies; }
            set { _cookies = value ?? new CookieContainer(); }
        }

        /// <summary>
        /// GETs the address with the fields added to its query. On return the Uri holds the
        /// address that answered (after redirects) and contentType the answer's content type.
        /// </summary>
        public Stream Get(ref Uri uri, ref string contentType, NameValueCollection query)
        {
            var request = CreateRequest(AppendQuery(uri, query), "GET");
            return Answer(request, ref uri, ref contentType);
        }

        /// <summary>
        /// POSTs the fields as application/x-www-form-urlencoded. On return the Uri holds the
        /// address that answered (after redirects) and contentType the answer's content type.
        /// </summary>
        public Stream Post(ref Uri uri, ref string contentType, NameValueCollection form)
        {
            var request = CreateRequest(uri, "POST");
            var body = Encoding.UTF8.GetBytes(FormEncode(form));
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = body.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return Answer(request, ref uri, ref contentType);
        }

        /// <summary>POSTs the fields and returns the answer as text.</summary>
        public string Post(Uri uri, NameValueCollection form)
        {
            return Request(RequestMethod.POST, uri, form);
        }

        /// <summary>Sends the fields by the given method and returns the answer as text.</summary>
        public string Request(RequestMethod method, Uri uri, NameValueCollection fields)
        {
            var contentType = string.Empty;
            var stream = method == RequestMethod.POST ? Post(ref uri, ref contentType, fields) : Get(ref uri, ref contentType, fields);
            using (var reader = new StreamReader(stream, EncodingOf(contentType)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Sends the file as multipart/form-data (field "file"), with the fields beside it, and
        /// returns the answer as text.
        /// </summary>
        public string UploadFile(string fileName, string url, NameValueCollection fields)
        {
            var boundary = "----" + Guid.NewGuid().ToString("N");
            var request = CreateRequest(new Uri(url), "POST");
            request.ContentType = "multipart/form-data; boundary=" + boundary;

            using (var body = new MemoryStream())
            {
                var header = new StringBuilder();
                if (fields != null)
                {
                    foreach (string key in fields.Keys)
                    {
                        header.Append("--").Append(boundary).Append("\r\n");
                        header.Append("Content-Disposition: form-data; name=\"").Append(key).Append("\"\r\n\r\n");
                        header.Append(fields[key]).Append("\r\n");
                    }
                }
                header.Append("--").Append(boundary).Append("\r\n");
                header.Append("Content-Disposition: form-data; name=\"file\"; filename=\"").Append(Path.GetFileName(fileName)).Append("\"\r\n");
                header.Append("Content-Type: application/octet-stream\r\n\r\n");
                var bytes = Encoding.UTF8.GetBytes(header.ToString());
                body.Write(bytes, 0, bytes.Length);
                bytes = File.ReadAllBytes(fileName);
                body.Write(bytes, 0, bytes.Length);
                bytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                body.Write(bytes, 0, bytes.Length);

                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                {
                    body.Position = 0;
                    body.CopyTo(stream);
                }
            }

            var uri = request.RequestUri;
            var contentType = string.Empty;
            using (var reader = new StreamReader(Answer(request, ref uri, ref contentType), EncodingOf(contentType)))
            {
                return reader.ReadToEnd();
            }
        }

        private HttpWebRequest CreateRequest(Uri uri, string method)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.CookieContainer = _cookies;
            request.AllowAutoRedirect = true;
            return request;
        }

        private static Stream Answer(HttpWebRequest request, ref Uri uri, ref string contentType)
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                uri = response.ResponseUri;
                contentType = response.ContentType;

                // The answer is read whole, so the connection is freed before the caller reads it.
                var copy = new MemoryStream();
                using (var stream = response.GetResponseStream())
                {
                    stream.CopyTo(copy);
                }
                copy.Position = 0;
                return copy;
            }
        }

        private static Uri AppendQuery(Uri uri, NameValueCollection query)
        {
            if (query == null || query.Count == 0)
            {
                return uri;
            }
            var builder = new UriBuilder(uri);
            var existing = builder.Query.TrimStart('?');
            builder.Query = existing.Length > 0 ? existing + "&" + FormEncode(query) : FormEncode(query);
            return builder.Uri;
        }

        private static string FormEncode(NameValueCollection fields)
        {
            var text = new StringBuilder();
            if (fields == null)
            {
                return string.Empty;
            }
            foreach (string key in fields.Keys)
            {
                if (text.Length > 0)
                {
                    text.Append('&');
                }
                text.Append(HttpUtility.UrlEncode(key)).Append('=').Append(HttpUtility.UrlEncode(fields[key]));
            }
            return text.ToString();
        }

        private static Encoding EncodingOf(string contentType)
        {
            try
            {
                var index = (contentType ?? string.Empty).IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    return Encoding.GetEncoding(contentType.Substring(index + 8).Trim(' ', '"', ';'));
                }
            }
            catch (ArgumentException)
            {
            }
            return Encoding.UTF8;
        }
    }
}
