// Part of the stand-in for the outside servers (stubs/Servers): the HTTP listener on 127.0.0.1
// that hands each request to the handler of its service.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Servers
{
    public class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<IServiceHandler> _handlers;
        private readonly Thread _thread;

        public StandInServer(int port, params IServiceHandler[] handlers)
        {
            _handlers = handlers.ToList();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "StandInServer" };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                var handler = _handlers.FirstOrDefault(x => x.Handles(context.Request.Url.AbsolutePath));
                if (handler == null)
                    Write(context.Response, 404, "text/plain", "Não encontrado: " + context.Request.Url.AbsolutePath);
                else
                    handler.Handle(context);
            }
            catch (Exception e)
            {
                Trace.WriteLine("[stand-in] " + e);
                // Any failure goes out as a plain-text 500 with only the exception's message,
                // where a SOAP 1.1 service would wrap it in a soap:Fault envelope.
                try { Write(context.Response, 500, "text/plain", e.Message); } catch (Exception) { }
            }
        }

        public static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
