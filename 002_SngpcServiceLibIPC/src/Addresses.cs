namespace Sngpc.Service.Lib.IPC
{
    /// <summary>
    /// Named-pipe endpoints reachable only from this machine; host and clients must use identical
    /// strings.
    /// </summary>
    public class Addresses
    {
        public const string SngpcServiceHost = @"net.pipe://localhost/sngpc/service";
        public const string SngpcServiceGuardHost = @"net.pipe://localhost/sngpc/service/guard";
    }
}
