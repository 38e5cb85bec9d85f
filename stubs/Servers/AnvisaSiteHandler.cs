// Stand-in for the agency's (ANVISA) SNGPC web site (http://sngpc.anvisa.gov.br/), whose pages the
// program reads as HTML (005 Anvisa/WebAnvisa.cs). It serves the login (AcessoPersistir: e-mail and
// password, then the enterprise and the profile chosen, kept in a session cookie) and the chosen
// enterprise's data page, from the users it knows (the same setting as the SNGPC web service) and
// the enterprises of each user (a setting). Pages go out in ISO-8859-1, as the site's do, with the
// texts as the settings give them. The enterprise's inventory is the last inventory file that the
// SNGPC web service received from its CNPJ (in the same folder): the menu offers to finalize it
// until it is finalized (its code typed from the image, a reason chosen; kept as "<hash>.finalized"
// beside the file), and the XML page gives it back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Stubs.Servers
{
    public class AnvisaSiteHandler : IServiceHandler
    {
        public const string LOGIN_PATH = "/includes/AcessoPersistir.asp";
        public const string ENTERPRISE_DATA_PATH = "/sngpc_frmDadosEmpresa.asp";
        public const string MENU_PATH = "/includes/menu.asp";
        public const string FINALIZE_PATH = "/sngpc_frmFinalizaInventario.asp";
        public const string IMAGE_PATH = "/sngpc_imagemConfirmacao.asp";
        public const string XML_PATH = "/sngpc_frmGerarXML.asp";
        private static readonly string[] Reasons = { "Inventário conferido pelo responsável técnico", "Início das atividades do estabelecimento" };

        private const string SESSION_COOKIE = "ASPSESSIONID";
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        public class Enterprise
        {
            public string Email;
            public string Cnpj;
            public string Name;
            public string TechnicalManager;
            public string Crf;
        }

        private class Session
        {
            public string Email;
            public Enterprise Chosen;
            public bool ProfileChosen;
        }

        private readonly IDictionary<string, string> _users;
        private readonly List<Enterprise> _enterprises;
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly string _filesDir;
        private readonly Random _random = new Random();

        /// <param name="filesDir">the folder where the SNGPC web service keeps the files it receives</param>
        public AnvisaSiteHandler(IDictionary<string, string> users, IEnumerable<Enterprise> enterprises, string filesDir)
        {
            _users = new Dictionary<string, string>(users, StringComparer.OrdinalIgnoreCase);
            _enterprises = enterprises.ToList();
            _filesDir = filesDir;
        }

        /// <summary>
        /// "email=cnpj|razão social|responsável técnico|crf/uf;..." as the setting holds them (one
        /// entry per enterprise; a user may have several).
        /// </summary>
        public static IEnumerable<Enterprise> ParseEnterprises(string setting)
        {
            return (setting ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                  .Select(x => x.Split(new[] { '=' }, 2))
                                  .Where(x => x.Length == 2)
                                  .Select(x => new { Email = x[0].Trim(), Fields = x[1].Split('|') })
                                  .Where(x => x.Fields.Length == 4)
                                  .Select(x => new Enterprise { Email = x.Email, Cnpj = x.Fields[0].Trim(), Name = x.Fields[1].Trim(),
                                                                TechnicalManager = x.Fields[2].Trim(), Crf = x.Fields[3].Trim() })
                                  .ToList();
        }

        public bool Handles(string path)
        {
            return new[] { LOGIN_PATH, ENTERPRISE_DATA_PATH, MENU_PATH, FINALIZE_PATH, IMAGE_PATH, XML_PATH }
                .Any(x => string.Equals(path, x, StringComparison.OrdinalIgnoreCase));
        }

        public void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var fields = request.HttpMethod == "POST" ? ReadForm(request) : request.QueryString;
            var cookie = request.Cookies[SESSION_COOKIE];
            Session session;
            if (cookie == null || !_sessions.TryGetValue(cookie.Value, out session))
                session = null;

            var path = request.Url.AbsolutePath;
            var open = session != null && session.ProfileChosen;
            if (open && string.Equals(path, IMAGE_PATH, StringComparison.OrdinalIgnoreCase))
            {
                WriteBytes(context.Response, "image/png", CodeImage(IssuedCode(OpenInventory(session), fields["codigo"]) ?? ""));
                return;
            }
            var inventory = open && string.Equals(path, XML_PATH, StringComparison.OrdinalIgnoreCase) ? LastInventory(session.Chosen.Cnpj) : null;
            if (inventory != null)
            {
                WriteBytes(context.Response, "text/xml", File.ReadAllBytes(inventory));
                return;
            }

            string page;
            if (!open && !string.Equals(path, LOGIN_PATH, StringComparison.OrdinalIgnoreCase))
                page = LoginForm("Sua sessão expirou. Entre novamente.");
            else if (string.Equals(path, MENU_PATH, StringComparison.OrdinalIgnoreCase))
                page = Menu(session);
            else if (string.Equals(path, FINALIZE_PATH, StringComparison.OrdinalIgnoreCase))
                page = request.QueryString["lsAcao"] == "FINALIZAR" ? Finalize(session, fields) : FinalizeForm(session);
            else if (string.Equals(path, XML_PATH, StringComparison.OrdinalIgnoreCase))
                page = "<p>Não há inventário para este estabelecimento.</p>";
            else if (string.Equals(path, LOGIN_PATH, StringComparison.OrdinalIgnoreCase))
            {
                switch (fields["hidPasso"])
                {
                    case "1":
                        page = ChooseEnterprise(session, fields);
                        break;
                    case "2":
                        page = ChooseProfile(session, fields);
                        break;
                    default:
                        page = Login(context.Response, fields["email"] ?? "", fields["senha"] ?? "");
                        break;
                }
            }
            else
            {
                page = EnterpriseData(session);
            }

            WriteBytes(context.Response, "text/html; charset=ISO-8859-1", Latin1.GetBytes("<html><body>" + page + "</body></html>"));
        }

        private static void WriteBytes(HttpListenerResponse response, string contentType, byte[] bytes)
        {
            response.StatusCode = 200;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
        }

        /// <summary>
        /// The person's number on the site: the user's place among the known e-mails.
        /// </summary>
        private string PersonId(string email)
        {
            return (_users.Keys.OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList()
                           .FindIndex(x => string.Equals(x, email, StringComparison.OrdinalIgnoreCase)) + 1).ToString();
        }

        private IEnumerable<Enterprise> EnterprisesOf(string email)
        {
            return _enterprises.Where(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        private static string LoginForm(string message)
        {
            return "<p>" + message + "</p><form method=\"post\" action=\"" + LOGIN_PATH + "\">" +
                   "<input type=\"text\" name=\"email\"><input type=\"password\" name=\"senha\">" +
                   "<input type=\"submit\" name=\"Entrar\" value=\"Entrar\"></form>";
        }

        /// <summary>
        /// Checks the e-mail and password; a known user gets a session and the list of the
        /// enterprises he represents ("razão social - cnpj").
        /// </summary>
        private string Login(HttpListenerResponse response, string email, string password)
        {
            string known;
            if (!_users.TryGetValue(email.Trim(), out known) || known != password)
                return LoginForm("A senha informada não confere para o e-mail informado.");

            var id = Guid.NewGuid().ToString("N");
            _sessions[id] = new Session { Email = email.Trim() };
            response.AppendCookie(new Cookie(SESSION_COOKIE, id, "/"));

            var options = string.Concat(EnterprisesOf(email.Trim()).Select(x =>
                string.Format("<option value=\"{0}\">{1} - {0}</option>", x.Cnpj, x.Name)));
            return "<form method=\"post\" action=\"" + LOGIN_PATH + "\">" +
                   "<input type=\"hidden\" name=\"hidPessoaFisica\" value=\"" + PersonId(email.Trim()) + "\">" +
                   "<select name=\"IDPESSOAREPRESENTADA\">" + options + "</select>" +
                   "<input type=\"hidden\" name=\"hidPasso\" value=\"1\"></form>";
        }

        /// <summary>
        /// Step 1: the enterprise chosen among the user's; the answer offers the profiles
        /// (1 = responsável técnico), each with the representative's number as its id.
        /// </summary>
        private string ChooseEnterprise(Session session, NameValueCollection fields)
        {
            if (session == null)
                return LoginForm("Sua sessão expirou. Entre novamente.");

            var enterprise = EnterprisesOf(session.Email).FirstOrDefault(x => x.Cnpj == fields["IDPESSOAREPRESENTADA"]);
            if (enterprise == null || fields["hidPessoaFisica"] != PersonId(session.Email))
                return LoginForm("Empresa não encontrada para este usuário.");

            session.Chosen = enterprise;
            session.ProfileChosen = false;
            return "<form method=\"post\" action=\"" + LOGIN_PATH + "\">" +
                   "<select name=\"CBOTIPOS\"><option value=\"1\" id=\"" + PersonId(session.Email) + "\">Responsável Técnico</option></select>" +
                   "<input type=\"hidden\" name=\"hidPasso\" value=\"2\"></form>";
        }

        /// <summary>
        /// Step 2: the profile chosen; from here on the session sees the enterprise's pages.
        /// </summary>
        private string ChooseProfile(Session session, NameValueCollection fields)
        {
            if (session == null || session.Chosen == null || fields["CBOTIPOS"] != "1")
                return LoginForm("Perfil não encontrado para este usuário.");

            session.ProfileChosen = true;
            return "<p>Bem-vindo ao SNGPC, " + session.Chosen.Name + ".</p>";
        }

        /// <summary>
        /// The chosen enterprise's data: label cells followed by their values.
        /// </summary>
        private static string EnterpriseData(Session session)
        {
            if (session == null || !session.ProfileChosen)
                return LoginForm("Sua sessão expirou. Entre novamente.");

            var enterprise = session.Chosen;
            var cnpj = enterprise.Cnpj.PadLeft(14, '0');
            return "<table>" +
                   Row("Razão Social:", enterprise.Name) +
                   Row("CNPJ:", string.Format("{0}.{1}.{2}/{3}-{4}", cnpj.Substring(0, 2), cnpj.Substring(2, 3), cnpj.Substring(5, 3), cnpj.Substring(8, 4), cnpj.Substring(12))) +
                   Row("Responsável Técnico:", enterprise.TechnicalManager + " (CRF " + enterprise.Crf + ")") +
                   Row("CRF/UF:", enterprise.Crf) +
                   "</table>";
        }

        /// <summary>
        /// The newest inventory file received from that CNPJ (the SNGPC web service keeps each file
        /// as "<hash>.xml"); null when there is none.
        /// </summary>
        private string LastInventory(string cnpj)
        {
            if (_filesDir == null || !Directory.Exists(_filesDir))
                return null;
            return new DirectoryInfo(_filesDir).GetFiles("*.xml").OrderByDescending(x => x.LastWriteTimeUtc)
                .Select(x => x.FullName).FirstOrDefault(x =>
                {
                    var text = File.ReadAllText(x, Latin1);
                    return text.Contains("mensagemSNGPCInventario") && text.Contains("<cnpjEmissor>" + cnpj + "</cnpjEmissor>");
                });
        }

        private string OpenInventory(Session session)
        {
            var file = LastInventory(session.Chosen.Cnpj);
            return file == null || File.Exists(Path.ChangeExtension(file, ".finalized")) ? null : file;
        }

        private string Menu(Session session)
        {
            return "<a class=\"menu\" href=\"" + ENTERPRISE_DATA_PATH + "\">Dados da Empresa</a>" +
                   (OpenInventory(session) != null ? "<a class=\"menu\" href=\"" + FINALIZE_PATH + "\">Finalizar Inventário</a>" : "");
        }

        /// <summary>
        /// The confirmation code issued under that key for the inventory file (kept beside it, a
        /// "key=code" line each); null when none was.
        /// </summary>
        private static string IssuedCode(string file, string key)
        {
            var codes = file == null ? null : Path.ChangeExtension(file, ".codes");
            if (codes == null || !File.Exists(codes))
                return null;
            return File.ReadAllLines(codes).Select(x => x.Split('=')).Where(x => x[0] == key).Select(x => x[1]).FirstOrDefault();
        }

        /// <summary>
        /// The open inventory's finalization: its code, a confirmation code shown as an image (kept
        /// beside the file under a key of its own) and the reasons.
        /// </summary>
        private string FinalizeForm(Session session)
        {
            var file = OpenInventory(session);
            if (file == null)
                return "<p>Não há inventário a finalizar.</p>";

            var key = Guid.NewGuid().ToString("N");
            lock (_random)
                File.AppendAllText(Path.ChangeExtension(file, ".codes"), key + "=" + _random.Next(10000, 100000) + "\r\n");
            return "<form method=\"post\" action=\"" + FINALIZE_PATH + "?lsAcao=FINALIZAR\"><table><tr><td>" +
                   "<input type=\"hidden\" name=\"coInventario\" value=\"" + Path.GetFileNameWithoutExtension(file) + "\">" +
                   "<input type=\"hidden\" name=\"codigoConfirmacao\" value=\"" + key + "\">" +
                   "<img src=\"" + IMAGE_PATH + "?codigo=" + key + "\"><input type=\"text\" name=\"txtCodigo\">" +
                   "</td></tr></table><select name=\"cboMotivoFinalizacao\"><option value=\"\">Selecione</option>" +
                   string.Concat(Reasons.Select((x, i) => "<option value=\"" + (i + 1) + "\">" + x + "</option>")) + "</select></form>";
        }

        private string Finalize(Session session, NameValueCollection fields)
        {
            var file = OpenInventory(session);
            var reason = 0;
            string error = null;
            if (file == null || fields["coInventario"] != Path.GetFileNameWithoutExtension(file))
                error = "O inventário informado não está aberto para finalização.";
            else if (IssuedCode(file, fields["codigoConfirmacao"]) != (fields["txtCodigo"] ?? "").Trim())
                error = "O código digitado não confere com o da imagem.";
            else if (!int.TryParse(fields["cboMotivoFinalizacao"], out reason) || reason < 1 || reason > Reasons.Length)
                error = "Selecione o motivo da finalização.";
            if (error != null)
                return "<p>Erro na finalização do inventário</p><fieldset>" + error + "</fieldset>";

            File.WriteAllLines(Path.ChangeExtension(file, ".finalized"), new[] { session.Email, Reasons[reason - 1], DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") });
            return "<p>Inventário finalizado com sucesso.</p>";
        }

        /// <summary>
        /// The confirmation code drawn as a PNG.
        /// </summary>
        private static byte[] CodeImage(string code)
        {
            using (var bitmap = new Bitmap(120, 40))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 18))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                graphics.DrawString(code, font, Brushes.Black, 5, 5);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static string Row(string label, string value)
        {
            return "<tr><td>" + label + "</td><td>" + value + "</td></tr>";
        }
    }
}
