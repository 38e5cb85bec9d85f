/*
 * Runs a minimal HTTP/1.1 server on one background thread. For each connection it reads the
 * request line and headers, reads a body of Content-Length bytes and parses it as a URL-encoded
 * form. It then writes back the test's answer and closes the connection after that one exchange.
 * The constructor replaces WebRequest.DefaultWebProxy and Dispose restores it, so instances must
 * not overlap and must always be disposed.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace SoftwareERP.Tests
{
    /// <summary>
    /// A stand-in for outside web servers, served on 127.0.0.1 and set as the default web proxy
    /// while it lives, so requests to the fixed addresses in the code reach it. It answers each
    /// request with the text the test computes from the request line and form; tunnels (https)
    /// are refused.
    /// </summary>
    public class StandInProxy : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, which the constructor reads back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Func<string, NameValueCollection, string> _answer;
        /// <summary>
        /// This is captured during field initialisation, before the constructor body replaces the
        /// default proxy.
        /// </summary>
        private readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;
        private readonly Thread _thread;

        public StandInProxy(Func<string, NameValueCollection, string> answer)
        {
            _answer = answer;
            // The listener must be started before its LocalEndpoint holds the real port used for
            // the proxy.
            _listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port);
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public int Requests { get; private set; }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = _listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        // The count includes refused CONNECT requests as well as answered ones.
                        Requests++;
                        var requestLine = ReadLine(stream);
                        int length = 0;
                        bool expectContinue = false;
                        string header;
                        // Headers end at the first empty line. ReadLine also returns an empty
                        // string at end of stream, which ends this loop too.
                        while ((header = ReadLine(stream)).Length > 0)
                        {
                            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(header.Substring(15).Trim());
                            // Any Expect header is treated as a request for 100 Continue.
                            if (header.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase))
                                expectContinue = true;
                        }

                        // HTTPS tunnels are answered with 502, and the connection is closed
                        // without a body being read.
                        if (requestLine.StartsWith("CONNECT "))
                        {
                            Write(stream, "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            continue;
                        }

                        // A client that sent Expect waits for this interim reply before sending
                        // its body.
                        if (expectContinue)
                            Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");

                        var body = new byte[length];
                        // Read can return fewer bytes than asked, so the loop keeps reading until
                        // length bytes have arrived.
                        for (int read = 0; read < length;)
                            read += stream.Read(body, read, length - read);

                        // With no body the parsed form is empty. For example,
                        // "UF=SP&Localidade=Campinas" gives form["UF"] == "SP".
                        var page = Encoding.UTF8.GetBytes(_answer(requestLine, HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body))));
                        // Content-Length is the byte count of the UTF-8 page, not its character
                        // count.
                        Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(page, 0, page.Length);
                    }
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
                // Stopped.
            }
        }

        /// <summary>
        /// Reads bytes up to LF, dropping CR and casting each byte to a char, so it is suited to
        /// ASCII headers. It returns what it has read if the stream ends first.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            // Stop makes the blocked AcceptTcpClient throw on the serving thread, and Serve
            // catches that exception and ends.
            WebRequest.DefaultWebProxy = _previousProxy;
            _listener.Stop();
        }
    }
}
