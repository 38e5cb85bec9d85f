/*
 * Posts form key/value pairs to a URL through one shared HttpMethods instance and returns the
 * response body as text. Any exception is retried. The three-argument Post does the work, and the
 * two-argument overload fixes the attempt count at three.
 */
using System;
using System.Text;
using ControlsLib.WebControls;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;


namespace SoftwareERP.Lib.Caixa
{
    public class Caixa
    {
        

        /// <summary>
        /// One instance serves every call on this object, including all retries.
        /// </summary>
        HttpMethods webMethods = new HttpMethods();

        public string LoadPurchasesStatus()
        {
            return "";
        }


        private string Post(Uri uri, NameValueCollection keyValues)
        {
            return Post(3, uri, keyValues);//3 é numero de tentativas
        }

        private string Post(int maxRetries, Uri uri, NameValueCollection keyValues)
        {
            DateTime DTStart = DateTime.Now;
            TimeSpan lap = TimeSpan.MaxValue;

            for (int i = 0; i < maxRetries; i++)
            {
                // A fresh copy is made on each attempt because the callee takes the Uri by ref and
                // can replace it, so every retry starts from the caller's original address.
                Uri newUri = new Uri(uri.AbsoluteUri);
                try
                {
                    string responseFullUrl = string.Empty;
                    Trace.WriteLine("-> " + newUri.ToString());
                    Stream stream = webMethods.Post(ref newUri, ref responseFullUrl, keyValues);
                    // This is measured from before the first attempt, so after two failed tries
                    // the logged time includes them.
                    lap = DateTime.Now - DTStart;
                    using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF7))
                    {
                        string retPage = streamReader.ReadToEnd();
                        Trace.WriteLine(lap.ToString() + " - " + newUri.ToString());
                        return retPage;
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only traced, and the loop moves straight to the next attempt
                    // with no pause between tries.
                    Trace.WriteLine(ex.ToString());
                }
            }
            // This is reached only when every attempt threw. With maxRetries of zero or less the
            // loop never runs and this throws at once.
            throw new Exception("A conexão foi perdida");
        }




    }
}
