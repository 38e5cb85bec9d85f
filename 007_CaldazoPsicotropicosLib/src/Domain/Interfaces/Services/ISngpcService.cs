/*
 * Sends a file as raw bytes with its hash, validates a user's credentials and fetches message info
 * for a hash.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface ISngpcService
    {
        string SendFileToSngpc(string email, string password, string hash, byte[] fileBuf);
        bool ValidaUsuario(string email, string senha);
        void GetMessageInfo(string email, string password, string cnpj, string hash);
    }
}
