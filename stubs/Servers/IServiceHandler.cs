// Part of the stand-in for the outside servers (stubs/Servers): one handler per service.
using System.Net;

namespace Stubs.Servers
{
    /// <summary>
    /// One stand-in service: it answers the requests whose path it claims.
    /// </summary>
    public interface IServiceHandler
    {
        bool Handles(string path);
        void Handle(HttpListenerContext context);
    }
}
