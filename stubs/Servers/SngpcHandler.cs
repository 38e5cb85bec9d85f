// Stand-in for the agency's (ANVISA) SNGPC web service, which the program's clients
// br.gov.anvisa.sngpc.sngpc and br.gov.anvisa.homologacao.sngpc call over SOAP 1.1. It serves
// their three operations from what it is given: the users it knows (a setting), the files it
// received (kept in a folder, one per hash) and their bytes; the query of a file tells its state
// (validated, accepted or not, with the errors of its header).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Xml;

namespace Stubs.Servers
{
    public class SngpcHandler : IServiceHandler
    {
        /// <summary>
        /// The service's path; the homologation address ends the same way.
        /// </summary>
        public const string PATH = "/webservice/sngpc.asmx";

        private readonly IDictionary<string, string> _users;
        private readonly string _filesDir;
        private readonly object _filesLock = new object();

        public SngpcHandler(IDictionary<string, string> users, string filesDir)
        {
            _users = new Dictionary<string, string>(users, StringComparer.OrdinalIgnoreCase);
            _filesDir = filesDir;
            Directory.CreateDirectory(_filesDir);
        }

        /// <summary>
        /// "email=senha;email2=senha2" as the setting holds them.
        /// </summary>
        public static IDictionary<string, string> ParseUsers(string setting)
        {
            return (setting ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                  .Select(x => x.Split(new[] { '=' }, 2))
                                  .Where(x => x.Length == 2)
                                  .ToDictionary(x => x[0].Trim(), x => x[1]);
        }

        public bool Handles(string path)
        {
            return path.EndsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        public void Handle(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);

            // The operation is taken from the Body's first element alone and the SOAPAction header
            // is never read, whereas an ASP.NET .asmx service like the one at this path picks the
            // operation from that header by default.
            var operation = request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                                   .Cast<XmlElement>().SelectMany(x => x.ChildNodes.OfType<XmlElement>()).First();
            Func<string, string> parameter = name => operation.ChildNodes.OfType<XmlElement>()
                                                              .Where(x => x.LocalName == name).Select(x => x.InnerText).FirstOrDefault() ?? "";

            string result;
            switch (operation.LocalName)
            {
                case "EnviaArquivoSNGPC":
                    // Text that is not Base64 throws here and ends in the listener's plain-text
                    // 500, where an .asmx service would answer with a SOAP fault.
                    result = EnviaArquivoSNGPC(parameter("email"), parameter("senha"), Convert.FromBase64String(parameter("arquivo")));
                    break;
                case "ValidarUsuario":
                    result = IsKnownUser(parameter("email"), parameter("senha")) ? "ok" : "Usuário ou senha inválidos.";
                    break;
                case "ConsultaDadosArquivoSNGPC":
                    result = ConsultaDadosArquivoSNGPC(parameter("email"), parameter("senha"), parameter("cnpj"), parameter("hash"));
                    break;
                default:
                    // An unknown operation gets a plain-text 500, where an .asmx service sends a
                    // soap:Fault envelope with that status, as SOAP 1.1 asks for any failed call.
                    StandInServer.Write(context.Response, 500, "text/plain", "Operação desconhecida: " + operation.LocalName);
                    return;
            }

            var name = operation.LocalName;
            var response = string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response></soap:Body></soap:Envelope>",
                name, operation.NamespaceURI, SecurityElement.Escape(result));
            StandInServer.Write(context.Response, 200, "text/xml", response);
        }

        private bool IsKnownUser(string email, string password)
        {
            string known;
            return _users.TryGetValue(email.Trim(), out known) && known == password;
        }

        /// <summary>
        /// Keeps the file under the MD5 of its bytes and answers with that hash at the end of the
        /// receipt, as the program reads it.
        /// </summary>
        private string EnviaArquivoSNGPC(string email, string password, byte[] file)
        {
            if (!IsKnownUser(email, password))
                return "Erro ao receber o arquivo: usuário ou senha inválidos para o e-mail '" + email + "'.";

            if (file.Length == 0)
                return "Erro ao receber o arquivo: o arquivo está vazio.";

            string hash;
            using (var md5 = MD5.Create())
                hash = string.Concat(md5.ComputeHash(file).Select(x => x.ToString("X2")));

            lock (_filesLock)
            {
                File.WriteAllBytes(Path.Combine(_filesDir, hash + ".xml"), file);
                File.WriteAllLines(Path.Combine(_filesDir, hash + ".info"),
                    new[] { email, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) });
            }

            return string.Format("Arquivo recebido com sucesso. Tamanho: {0} bytes. O hash calculado foi {1}", file.Length, hash);
        }

        /// <summary>
        /// Answers from the kept file with that hash, when it was sent by that CNPJ.
        /// </summary>
        private string ConsultaDadosArquivoSNGPC(string email, string password, string cnpj, string hash)
        {
            if (!IsKnownUser(email, password))
                return "Usuário ou senha inválidos.";

            var file = Path.Combine(_filesDir, hash.Trim().ToUpperInvariant() + ".xml");
            byte[] bytes;
            string[] info;
            lock (_filesLock)
            {
                if (!File.Exists(file))
                    return "Nenhum arquivo encontrado com o hash " + hash + ".";

                bytes = File.ReadAllBytes(file);
                info = File.ReadAllLines(Path.ChangeExtension(file, ".info"));
            }

            var header = new Dictionary<string, string>();
            try
            {
                var document = new XmlDocument();
                using (var stream = new MemoryStream(bytes))
                    document.Load(stream);
                foreach (var name in new[] { "cnpjEmissor", "cpfTransmissor", "dataInicio", "dataFim", "data" })
                {
                    var element = document.GetElementsByTagName(name, "urn:sngpc-schema").Cast<XmlElement>().FirstOrDefault();
                    header[name] = element == null ? "" : element.InnerText.Trim();
                }
            }
            catch (XmlException e)
            {
                return "Arquivo " + hash + " recebido em " + info[1] + ", mas não é um XML válido: " + e.Message;
            }

            if (header["cnpjEmissor"] != new string(cnpj.Where(char.IsDigit).ToArray()))
                return "Nenhum arquivo encontrado para o CNPJ " + cnpj + " com o hash " + hash + ".";

            var errors = Validate(header);
            return string.Format("Arquivo {0} recebido em {1} de {2}. CNPJ emissor: {3}. CPF transmissor: {4}. Período: {5} a {6}. Tamanho: {7} bytes. " +
                                 "Validado: SIM. Aceito: {8}.{9}",
                hash, info[1], info[0], header["cnpjEmissor"], header["cpfTransmissor"],
                header["dataInicio"].Length > 0 ? header["dataInicio"] : header["data"],
                header["dataFim"].Length > 0 ? header["dataFim"] : header["data"], bytes.Length,
                errors.Count == 0 ? "SIM" : "NÃO", errors.Count == 0 ? "" : " Erros: " + string.Join("\r\n", errors));
        }

        /// <summary>
        /// The agency's validation of a received file, on its header: the sender's CNPJ (14
        /// digits) and CPF (11 digits) and a period that doesn't end before it starts.
        /// </summary>
        private static List<string> Validate(IDictionary<string, string> header)
        {
            var errors = new List<string>();
            if (header["cnpjEmissor"].Count(char.IsDigit) != 14)
                errors.Add("CABEÇALHO: o CNPJ do emissor (" + header["cnpjEmissor"] + ") é inválido.");
            if (header["cpfTransmissor"].Count(char.IsDigit) != 11)
                errors.Add("CABEÇALHO: o CPF do transmissor (" + header["cpfTransmissor"] + ") é inválido.");
            DateTime start, end;
            if (DateTime.TryParse(header["dataInicio"], CultureInfo.InvariantCulture, DateTimeStyles.None, out start) &&
                DateTime.TryParse(header["dataFim"], CultureInfo.InvariantCulture, DateTimeStyles.None, out end) && end < start)
                errors.Add("CABEÇALHO: a data final (" + header["dataFim"] + ") é anterior à data inicial (" + header["dataInicio"] + ").");
            return errors;
        }
    }
}
