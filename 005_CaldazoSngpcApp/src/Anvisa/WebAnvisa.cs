/*
 * Drives the ANVISA SNGPC web site for a pharmacy. It posts the site's forms and reads the
 * returned HTML with regular expressions and HtmlAgilityPack. DoLogin must run first: it reuses or
 * builds a cached HttpMethods per set of credentials, and that object's cookies carry the session.
 * Every later Get or Post goes through TransactionHelper, which retries, records timing samples
 * and raises on block pages. Inventory import walks the rows of the inventory page and spreads the
 * detail downloads over the thread pool. These downloads are limited by downloadCounter and
 * downloadEvent and collect into shared lists. Export checks every item, deletes what is already
 * registered, inserts the new items and checks the result. Failures inside worker callbacks are
 * kept in asyncException and rethrown by the method that waits for them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using ControlsLib.WebControls;
using static TalnoZa.Utils.String;

using Exceptionless;

using HtmlAgilityPack;

using IoC;
using IoC.Attributes;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Messages;
using Caldazo.Sngpc.App.Progress;
using ScrapySharp.Extensions;

namespace Caldazo.Sngpc.App.Anvisa
{
    public partial class WebAnvisa
    {
        /// <summary>
        /// Check that DoLogin makes before any request. A true result aborts the login with
        /// WebAnvisaUserLockedException.
        /// </summary>
        public interface IUserLockedStrategy
        {
            bool IsLocked();
        }

        /// <summary>
        /// Signature of OnOverwriteInventoryChoice. The handler answers by setting ChoiceArgs.Yes.
        /// </summary>
        public delegate void ChoiceHandler(object sender, ChoiceArgs e);

        public delegate void EnterpriseHandle(object sender, EnterpriseArgs e);

        /// <summary>
        /// Receives the progress lines that WriteTrace sends, often on worker threads.
        /// </summary>
        public delegate void TraceHandler(string trace);

        /// <summary>
        /// Receives a short title and a longer explanation for a DCB, CNPJ or register number that
        /// the site did not recognise.
        /// </summary>
        public delegate void WarningHandler(string title, string description);

        #region Constants

        private const int CHEM_DCB = 3;
        private const int CHEM_INSUME = 0;
        private const int CHEM_LEN = 5;
        private const int CHEM_SUPPLIER = 1;
        /// <summary>
        /// Limit for the thread-pool fan-outs. A producer waits while downloadCounter is greater
        /// than this value, then increments the counter. Example: at 5 it passes and the counter
        /// becomes 6; at 6 it waits. So up to six callbacks can be pending at once.
        /// </summary>
        private const int CONNECTION_COUNT = 5;
        /// <summary>
        /// Year of the earliest month RetrieveDates will query; RetrieveDates pairs it with April.
        /// </summary>
        private const int FIRST_YEAR_FOR_VALIDATION = 2013;
        /// <summary>
        /// When this many failed logins happen in a row, DoLogin raises OnLoginTryoutsExceeded and
        /// starts counting again from zero.
        /// </summary>
        private const int MAX_LOGIN_TRYOUT = 2;
        /// <summary>
        /// Number of attempts per request in TransactionHelper and DownloadImage. It is also the
        /// number of slots in the timing sample ring.
        /// </summary>
        private const int MAX_RETRIES = 25;
        private const int MED_MANUFACTURER = 1;
        private const int MED_NAME = 0;
        private const int MED_PRESENTATION = 2;
        private const int MED_REG_MS = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Static, so every instance shares it. It is set from the menu check at login, or copied
        /// from the cached LoginInfo when a session is reused.
        /// </summary>
        private static bool _isInventoryConfirmed;
        /// <summary>
        /// Static count of failed logins in a row across all instances. A successful login resets
        /// it to zero.
        /// </summary>
        private static int _loginTryoutCounter;
        /// <summary>
        /// Written through UserLockedTester and read only when DoLogin checks the lock.
        /// </summary>
        private static IUserLockedStrategy _userLockedTester;
        /// <summary>
        /// Next slot in mtsIntervalSamples to overwrite. It wraps back to zero at MAX_RETRIES.
        /// </summary>
        private static int miIntervalSamplesCursor;
        /// <summary>
        /// Optional. When it is set, the import methods give it a progress control and always end
        /// that control in a finally block.
        /// </summary>
        public IProgressController mobjImportInventoryController;

        /// <summary>
        /// Marked [Inject] and not assigned anywhere else in this class. Logins and every request
        /// report connection status and timings through it.
        /// </summary>
        [Inject]
        private IConnectionStatusService _connectionStatusService;

        /// <summary>
        /// Id of the enterprise chosen at login. It is restored from the cached LoginInfo when a
        /// session is reused. GetFinalizedInventoryXml refuses to run while it is null.
        /// </summary>
        private string _enterpriseUid;
        /// <summary>
        /// Exception raised inside a worker callback. Later failures overwrite earlier ones.
        /// Producers stop queuing once it is set, and the waiting method rethrows it. Each fan-out
        /// resets it to null at the start.
        /// </summary>
        private Exception asyncException;
        /// <summary>
        /// Number of worker callbacks queued but not yet finished. It goes up before each item is
        /// queued and down in each callback's finally, and every decrement also sets downloadEvent.
        /// </summary>
        private int downloadCounter;
        /// <summary>
        /// Search form values for each DCB, keyed by the lower-cased and trimmed DCB.
        /// VerifyAllChemistries fills it and SendChemistry reads it. A missing key makes the send
        /// throw.
        /// </summary>
        public Dictionary<string, NameValueCollection> mobjChemistryInfoByDcb = new Dictionary<string, NameValueCollection>();
        /// <summary>
        /// Enterprise search form values keyed by the CNPJ's digits. VerifyAllSuppliers fills it
        /// and SendChemistry reads the company fields from it.
        /// </summary>
        public Dictionary<string, NameValueCollection> mobjSupplierInfoByCnpj = new Dictionary<string, NameValueCollection>();
        /// <summary>
        /// Makes DoLogin on one instance run one call at a time, so two threads cannot interleave
        /// the steps of a login.
        /// </summary>
        private readonly object _loginSyncRoot = new object();
        private readonly List<ChemistryInfo> chemistryList = new List<ChemistryInfo>();
        /// <summary>
        /// Auto-reset event, so each Set wakes a single WaitOne. Every waiter loops and checks
        /// downloadCounter again rather than trusting a single signal.
        /// </summary>
        private readonly AutoResetEvent downloadEvent = new AutoResetEvent(false);
        /// <summary>
        /// Import results, cleared at the start of each import. Workers add to it under a lock on
        /// the list itself, and it is copied to an array only after every worker has finished.
        /// </summary>
        private readonly List<MedicineInfo> medicineList = new List<MedicineInfo>();
        /// <summary>
        /// DCBs the site did not recognise, lower-cased and trimmed. If it holds any entry,
        /// ExportInventoryProducts stops before it deletes or sends anything.
        /// </summary>
        private readonly List<string> mobjChemistryErrorList = new List<string>();
        private readonly List<string> mobjMedicineErrorList = new List<string>();
        /// <summary>
        /// Entry search form values per register number, exactly as the medicine carries it.
        /// GetInputMedicineInfoAsync fills it. SendMedicineAsync silently skips any register that
        /// is missing here.
        /// </summary>
        private readonly Dictionary<string, NameValueCollection> mobjMedicineInfos = new Dictionary<string, NameValueCollection>();
        /// <summary>
        /// Maps a supplier name to the CNPJs that FindCnpj returned for it. Each name is then
        /// searched only once per instance, even across rows and threads.
        /// </summary>
        private readonly Dictionary<string, string[]> mobjSupplierCnpjSet = new Dictionary<string, string[]>();
        /// <summary>
        /// CNPJs the site did not recognise, lower-cased and trimmed. They block the export the
        /// same way as unknown DCBs.
        /// </summary>
        private readonly List<string> mobjSupplierErrorList = new List<string>();

        private readonly string LOGIN_ERROR_MESSAGE =
            "Não foi possível fazer login na ANVISA.\nVerifique se o seu login na ANVISA está funcionando corretamente.";

        private string mstrCnpj = string.Empty;
        private string mstrEmail = string.Empty;
        private string mstrPassword = string.Empty;
        /// <summary>
        /// DoLogin replaces this with the cached session object. Every later request uses whatever
        /// object this field holds, including the cookies of that session.
        /// </summary>
        private HttpMethods webMethods = new HttpMethods();

        #endregion

        /// <summary>
        /// I.Solve runs before any request, so the [Inject] field is ready when DoLogin or
        /// TransactionHelper call it.
        /// </summary>
        public WebAnvisa()
        {
            I.Solve(this);
        }

        /// <summary>
        /// Captures the attribute text and inner HTML of an anchor. The lazy content ends at the
        /// first closing anchor tag, so nested anchors are not supported.
        /// </summary>
        private static readonly Regex aRegex = new Regex(
            "<[\\s]*a(?<attributes>[^>]*)>(?<content>.*?)<[\\s]*/[\\s]*a[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Takes everything before the first '#' in an option value. Example: '123#ABC' gives
        /// '123'. A value with no '#' does not match, and the caller then gets an empty string.
        /// </summary>
        private static readonly Regex cnpjRegex = new Regex("(?<value>[^\\#]+)\\#",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Splits a CRF cell at the first slash. Example: '12345 / SP' gives crf '12345 ' and uf '
        /// SP', and the caller trims both.
        /// </summary>
        private static readonly Regex crfSplitterRegex = new Regex("(?<crf>[^\\/]+)\\/(?<uf>[^$]+)",
    RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Inner HTML of each TD cell. It is used on the receipt rows, whose cells are read by
        /// position.
        /// </summary>
        private static readonly Regex DATA_REGEX = new Regex("<\\s*TD[^>]*>(?<inner>.*?)<\\s*/\\s*TD\\s*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Parenthesised text at the end of a string. GetEnterprises removes it from the technical
        /// responsible cell, so 'Name (abc)' becomes 'Name'.
        /// </summary>
        private static readonly Regex endParentesisRegex = new Regex("\\([^\\)]+\\)\\s*$",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Content of the first form on a page. MountQuery reads inputs only from inside this
        /// match.
        /// </summary>
        private static readonly Regex formRegex = new Regex(
            "<[\\s]*form[^>]*>(?<content>.*?)<[\\s]*/[\\s]*form[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Session cache shared by all instances, keyed by email, password and CNPJ digits.
        /// Synchronized only makes each single table call atomic.
        /// </summary>
        private static readonly Hashtable gobjLoginInfoMap = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// First argument of a script call, between '(' and the first comma. Example: 'f(12,3)'
        /// gives '12'. The recover methods use it to take a value from each cell's onclick.
        /// </summary>
        private static readonly Regex hidSeqSepRegex = new Regex("\\((?<value>[^,]+),",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Attribute value in double quotes, in single quotes, or unquoted up to whitespace or
        /// '&gt;'. The id, name, type, value, onclick and onmouseover patterns below use the same
        /// form.
        /// </summary>
        private static readonly Regex hrefRegex = new Regex(
            "href[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex idRegex = new Regex(
            "id[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex inputRegex = new Regex("<[\\s]*input(?<attributes>[^>]*)>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Lock that guards both the sample array and its cursor. AddSample, ClearSamples and
        /// CalcInterval all take it.
        /// </summary>
        private static readonly object mobjSampleSync = new object();

        /// <summary>
        /// Ring of recent request durations, in which TimeSpan.MaxValue marks an empty slot. The
        /// array starts as TimeSpan.Zero, and CalcInterval counts those zeros as real samples until
        /// they are overwritten or ClearSamples runs.
        /// </summary>
        private static readonly TimeSpan[] mtsIntervalSamples = new TimeSpan[MAX_RETRIES];

        /// <summary>
        /// Removes HTML comments before GetEnterprises pairs labels with values, so a commented-out
        /// cell cannot change the pairing.
        /// </summary>
        private static readonly Regex _HTML_COMMENT_REGEX =
            new Regex("\\<\\!\\-\\-(.*?)\\-\\-\\>",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Text of the site's block page. When a response contains it, TransactionHelper reports
        /// the matching connection status and throws without retrying.
        /// </summary>
        private static readonly Regex ATTACK_DETECTED_REGEX =
            new Regex("An attack was detected",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Digits after a dash at the end of an option's text. Example: 'Store - 123' gives '123'.
        /// DoLogin compares these digits with the CNPJ to choose the enterprise.
        /// </summary>
        private static readonly Regex CNPJ_ExtractorRegex =
            new Regex("\\-\\s+(?<cnpj>[0-9]+)$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static readonly Regex nameRegex = new Regex(
            "name[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// The site's text for a user with no profile. TransactionHelper treats it as a corrupted
        /// login and does not retry.
        /// </summary>
        private static readonly Regex NO_PROFILE_DETECTED_REGEX =
            new Regex("Esse usuário não possui perfil",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex onClickRegex = new Regex(
            "onclick[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex onMouseOverRegex = new Regex(
            "onmouseover[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex optionRegex = new Regex("<[\\s]*option(?<attributes>[^>]*)>(?<content>.*?)<[\\s]*/[\\s]*option[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly TimeSpan PENALTY_TIMER = TimeSpan.FromHours(1);

        /// <summary>
        /// Every single-quoted argument of a script call, in order. Example: "f('a','b')" gives 'a'
        /// and then 'b'. The import and recover methods read this list by position.
        /// </summary>
        private static readonly Regex regSepRegex = new Regex("\\'(?<value>[^\\']+)\\'",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Encoding used to decode the message XML downloads in GetXmlForMessage.
        /// </summary>
        private static readonly Encoding _ISO_ENCODING = Encoding.GetEncoding("ISO-8859-1");

        private static readonly Regex ROW_REGEX = new Regex("<\\s*TR[^>]*>(?<inner>.*?)<\\s*/\\s*TR\\s*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex selectRegex = new Regex(
            "<[\\s]*select(?<attributes>[^>]*)>(?<content>.*?)<[\\s]*/[\\s]*select[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex TABLE_REGEX = new Regex("<\\s*TABLE[^>]*>(?<inner>.*?)<\\s*/\\s*TABLE\\s*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex tagRegex = new Regex("<[^>]*>");

        private static readonly Regex tdRegex = new Regex(
            "<[\\s]*td(?<attributes>[^>]*)>(?<content>.*?)<[\\s]*/[\\s]*td[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex tdtdtdRegex =
            new Regex(
                "<[\\s]*td(?<attributes>[^>]*)>(?<presentation>.*?)<[\\s]*/[\\s]*td[^>]*>\\s*<[\\s]*td(?<attributes>[^>]*)>(?<param0>.*?)<[\\s]*/[\\s]*td[^>]*>\\s*<[\\s]*td(?<attributes>[^>]*)>(?<param1>.*?)<[\\s]*/[\\s]*td[^>]*>\\s*<[\\s]*td(?<attributes>[^>]*)>(?<param2>.*?)<[\\s]*/[\\s]*td[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex thtdRegex = new Regex(
            "<[\\s]*th(?<attributes>[^>]*)>(?<thcontent>.*?)<[\\s]*/[\\s]*th[^>]*>\\s*<[\\s]*td(?<attributes>[^>]*)>(?<tdcontent>.*?)<[\\s]*/[\\s]*td[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex trRegex = new Regex(
            "<[\\s]*tr(?<attributes>[^>]*)>(?<content>.*?)<[\\s]*/[\\s]*tr[^>]*>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex typeRegex = new Regex(
            "type[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// A TBODY followed by exactly three rows. GetMessageValidations expects the second row to
        /// hold the message cells and the third the error table.
        /// </summary>
        private static readonly Regex VALIDATION_REGEX =
            new Regex("<\\s*TBODY\\s*>(\\s*<\\s*TR[^>]*>(.*?)<\\s*/\\s*TR\\s*>){3}",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex valueRegex = new Regex(
            "value[\\s]*=[\\s]*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s\\>]+))",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

        #region Events

        public event EventHandler<CaptchaEventArgs> OnGetCaptcha;

        /// <summary>
        /// Static, so it is raised with a null sender. It fires when failed logins reach
        /// MAX_LOGIN_TRYOUT.
        /// </summary>
        public static event EventHandler OnLoginTryoutsExceeded;

        /// <summary>
        /// Static. It is raised after each sample is added or the samples are cleared, while the
        /// sample lock is still held.
        /// </summary>
        public static event EventHandler OnTransactionRate;

        /// <summary>
        /// Raised when the site offers to replace an existing inventory. With no handler, Yes stays
        /// false and the export is cancelled.
        /// </summary>
        public event ChoiceHandler OnOverwriteInventoryChoice;

        public event TraceHandler OnTrace;
        public event WarningHandler OnWarning;

        #endregion

        #region Properties

        /// <summary>
        /// Average of the recorded request durations, or TimeSpan.MaxValue when every slot is
        /// empty.
        /// </summary>
        public static TimeSpan TransactionRate
        {
            get { return CalcInterval(); }
        }

        /// <summary>
        /// Write-only. The login code reads the strategy set here.
        /// </summary>
        public static IUserLockedStrategy UserLockedTester
        {
            set { _userLockedTester = value; }
        }

        public IProgressController ImportInventoryController
        {
            get { return mobjImportInventoryController; }
            set { mobjImportInventoryController = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Keeps only the characters that char.IsNumber accepts. Example: '12.345.678/0001-90'
        /// becomes '12345678000190'. Null stays null, and a string with no digits becomes empty.
        /// </summary>
        public static string CleanDots(string input)
        {
            if (input == null) return null;

            var output = new StringBuilder();
            foreach (var cChar in input)
                if (char.IsNumber(cChar))
                    output.Append(cChar);
            return output.ToString();
        }

        /// <summary>
        /// Picks one validation per hash. The first one seen is kept, unless a later one is
        /// accepted, the kept one is not, and the later one was sent after it. Example: A rejected
        /// and sent first, then B accepted and sent later, keeps B. In the other order B is kept as
        /// well. A null hash makes the dictionary throw, and an empty array gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<string, MessageValidation> ExtractFinalValidation(MessageValidation[] objMsgVal)
        {
            var validationByHash = new Dictionary<string, MessageValidation>();
            foreach (var validation in objMsgVal)
            {
                if (!validationByHash.ContainsKey(validation.Hash))
                    validationByHash[validation.Hash] = validation;
                var valToCompare = validationByHash[validation.Hash];
                if (valToCompare != validation
                    && validation.HasAccepted != valToCompare.HasAccepted
                    && validation.SendDate > valToCompare.SendDate
                    && validation.HasAccepted)
                    validationByHash[validation.Hash] = validation;
            }

            return validationByHash;
        }

        /// <summary>
        /// Pads the input to fourteen characters with spaces, then puts the separators at fixed
        /// places. Example: '12345678000190' becomes '12.345.678/0001-90'. Characters after the
        /// fourteenth are dropped, and null throws.
        /// </summary>
        public static string ToCnpj(string input)
        {
            while (input.Length < 14) input += " ";

            var sb = new StringBuilder();
            var i = 0;

            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append('.');
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append('.');
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append('/');
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            sb.Append('-');
            sb.Append(input[i++]);
            sb.Append(input[i++]);
            return sb.ToString();
        }

        public void _temp_method(string email, string password, string cnpj, string cpf)
        {
            DoLogin(email, password, cnpj);
            var html = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmDadosEmpresa.asp"), null);

            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);

            var tableRows = doc.DocumentNode.CssSelect("table tr");
            var resultTable = new Dictionary<string, string>();
            foreach (var row in tableRows)
            {
                var td_header = row.CssSelect("td");
                if (td_header != null && td_header.Any())
                {
                    var textsByRow = td_header.Select(node =>
                    {
                        return HttpUtility.HtmlDecode(node.InnerHtml);
                    });
                    var key = textsByRow.FirstOrDefault();
                    var value = td_header.Select(node => node.InnerHtml).Skip(1).FirstOrDefault();
                    if (key != null && value != null)
                        resultTable[key] = value;
                }
            }
        }

        #region Invetory

        /// <summary>
        /// Loads the finish-inventory page and returns its codes, reasons and combined image. It
        /// returns null when the page has no coInventario input. It does the same as
        /// RetrieveFinishInventoryInfo.
        /// </summary>
        public FinishInventoryInfo BeginFinishInventory()
        {
            var response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmFinalizaInventario.asp"), null);
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(response);
            return ExtractFinishInventoryInfo(doc);
        }

        /// <summary>
        /// Copies the confirmation page's form into a new request and posts it with the CONFIRMAR
        /// action. Any failure comes from the request itself.
        /// </summary>
        public void ConfirmInventory()
        {
            WriteTrace("Confirmando inventário na ANVISA...");
            var content =
                Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmConfirmaInventario.asp"), new NameValueCollection());
            var keyValues = new NameValueCollection();
            // Keeps inputs that have a name, a value and a type, except buttons. The type test
            // ignores case, and a repeated name keeps its last value.
            foreach (Match input in inputRegex.Matches(content))
            {
                var inputVal = input.Groups["attributes"].Value;
                Match nameMatch = nameRegex.Match(inputVal);
                Match valueMatch = valueRegex.Match(inputVal);
                Match typeMatch = typeRegex.Match(inputVal);
                string name = null;
                string value = null;
                string type = null;
                if (nameMatch.Success)
                    name = nameMatch.Groups["value"].Value;
                if (valueMatch.Success)
                    value = valueMatch.Groups["value"].Value;
                if (typeMatch.Success)
                    type = typeMatch.Groups["value"].Value;
                if (name != null && value != null && type != null &&
                    type.ToLower() != "button")
                    keyValues[name] = value;
            }

            // txtCodigo gets the codigoConfirmacao value read from the same page. If there is no
            // such input, txtCodigo is posted as null.
            keyValues["txtCodigo"] = keyValues["codigoConfirmacao"];
            content =
                Post(
                    new Uri(
                        "http://sngpc.anvisa.gov.br/sngpc_frmConfirmaInventario.asp?lsAcao=CONFIRMAR"),
                    keyValues);
        }

        /// <summary>
        /// Logs in and chooses the enterprise whose option text ends in the CNPJ's digits, holding
        /// _loginSyncRoot for the whole call. A cached session younger than five minutes that still
        /// has cookies is reused with no request at all. Otherwise it posts the credentials, then
        /// step 1 with the chosen ids, then step 2 with the first CBOTIPOS option of value 1. After
        /// that it checks the CNPJ on the company page. Success stores the credentials, resets the
        /// failure count and refreshes the inventory flag. Every failure clears the cookies, is
        /// shown and reported, and is rethrown.
        /// </summary>
        public void DoLogin(string email, string password, string cnpj, bool notifyStatus = true, bool testUserLock = true)
        {
            lock (_loginSyncRoot)
            {
                try
                {
                    // The lock test runs before the cache is touched. When testUserLock is false
                    // the test is skipped.
                    if (testUserLock && IsUserLocked())
                        throw new WebAnvisaUserLockedException();

                    // Swaps this instance's HTTP object for the cached one, so instances with the
                    // same credentials share cookies and session.
                    var loginInfo = GetLoginInfoForLogin(email, password, cnpj);
                    webMethods = loginInfo.Http;
                    // Locks the shared HTTP object, so two instances using the same credentials
                    // cannot run login steps on it at the same time.
                    lock (webMethods)
                    {
                        // The failure paths replace the cookie container with an empty one. So
                        // cookies here mean the cached session did not fail; its enterprise id and
                        // inventory flag are restored and no request is made.
                        if (webMethods.Cookies.Count > 0)
                        {
                            _enterpriseUid = loginInfo.EnterpriseUid;
                            _isInventoryConfirmed = loginInfo.IsInventoryConfirmed;
                            return;
                        }

                        var url = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");
                        var args = new NameValueCollection();
                        args["email"] = email;
                        args["senha"] = password;
                        args["Entrar"] = "Entrar";
                        // Wrong credentials and a blocked user are recognised only by message
                        // text, compared in lower case. The exceptions go to the handler below,
                        // which turns them into connection statuses.
                        var result = Post(url, args);
                        if (result.ToLower().Contains("a senha informada não confere para o e-mail")
                            || result.ToLower().Contains("não foi possivel autenticar"))
                            throw new WebAnvisaWrongLoginException();
                        if (result.ToLower().Contains("gestor/usuário encontra-se bloqueado."))
                            throw new WebAnvisaUserBlockedException();

                        string idSelected = null;
                        // Reads the options of the IDPESSOAREPRESENTADA select: the id from the
                        // value and the name from the text. With no such select the list is empty,
                        // the loop never runs, and the company-not-found error follows.
                        var empresas = ExtractCompanyId(result);
                        var empresasQueue = new Queue<EnterpriseInfo>(empresas);
                        while (empresasQueue.Count > 0)
                        {
                            empresasQueue.Dequeue();
                            var isNotVerifiedAccount = false;
                            if (empresas.Length == 0)
                                throw new WebAnvisaLoginException("Empresa não encontrada");
                            // Compares the digits after the final dash of each option with
                            // cnpj.NumbersOnly(). Example: option 'X - 123' is chosen only when
                            // that call gives '123'.
                            var selectedEnterprise = empresas.FirstOrDefault(x =>
                                CNPJ_ExtractorRegex.Match(x.Name).Groups["cnpj"].Value == cnpj.NumbersOnly());
                            if (selectedEnterprise == null)
                                throw new WebAnvisaLoginException("Empresa não encontrada");
                            var enterpriseArgs = new EnterpriseArgs(empresas);
                            enterpriseArgs.SelectedEnterprise = selectedEnterprise;
                            // Also written into the cached LoginInfo, so a session reused later
                            // can restore it.
                            idSelected = _enterpriseUid = loginInfo.EnterpriseUid = enterpriseArgs.SelectedEnterprise.Id;

                            if (idSelected == null)
                                throw new WebAnvisaLoginCorruptedException();

                            // Checks that the chosen id is also an option value of
                            // IDPESSOAREPRESENTADA. The value found is the id itself, which step 1
                            // sends back.
                            string pessoaRepresentada = null;
                            foreach (Match selectMatch in selectRegex.Matches(result))
                            {
                                var selectName = selectMatch.Groups["attributes"].Value;
                                var nameMatch = nameRegex.Match(selectName);
                                if (nameMatch.Success
                                    && string.Compare(nameMatch.Groups["value"].Value, "IDPESSOAREPRESENTADA", true) == 0)
                                {
                                    var content = selectMatch.Groups["content"].Value;
                                    foreach (Match optionMatch in optionRegex.Matches(content))
                                    {
                                        var optionAttributes = optionMatch.Groups["attributes"].Value;
                                        var valueMatch = valueRegex.Match(optionAttributes);
                                        if (valueMatch.Success
                                            && idSelected == valueMatch.Groups["value"].Value)
                                        {
                                            pessoaRepresentada = valueMatch.Groups["value"].Value;
                                        }
                                    }
                                }
                            }

                            if (pessoaRepresentada == null)
                                throw new WebAnvisaLoginCorruptedException();

                            url = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");

                            // Reads the hidden hidPessoaFisica input from the first response. An
                            // input without a value gives an empty string, so pessoaFisica is null
                            // only when there is no input with that name.
                            string pessoaFisica = null;
                            foreach (Match inputMatch in inputRegex.Matches(result))
                            {
                                var inputAttributes = inputMatch.Groups["attributes"].Value;
                                var nameMatch = nameRegex.Match(inputAttributes);
                                if (nameMatch.Success
                                    && nameMatch.Groups["value"].Value == "hidPessoaFisica")
                                {
                                    pessoaFisica = valueRegex.Match(inputAttributes).Groups["value"].Value;
                                }
                            }

                            if (pessoaFisica == null)
                                throw new WebAnvisaLoginCorruptedException();

                            // Step 1 of choosing the enterprise. It posts the chosen ids with
                            // hidPasso 1, and the response lists the representation types.
                            args.Clear();
                            args["IDPESSOAREPRESENTADA"] = pessoaRepresentada;
                            args["hidPessoaRepresentada"] = idSelected;
                            args["hidPessoaFisica"] = pessoaFisica;
                            args["hidTipoPessoaRepresentada"] = string.Empty;
                            args["hidNomeEmpresa"] = string.Empty;
                            args["hidRepresentante"] = string.Empty;
                            args["hidPasso"] = "1";
                            var response = Post(url, args);

                            // Reads the options of the first CBOTIPOS select in order and stops at
                            // the first one whose value is 1. If none has that value, the last
                            // option's values stay, but the account is marked as not verified and
                            // step 2 is skipped. A value that is not a number makes
                            // Convert.ToInt32 throw.
                            string cbotipos = null;
                            string representante = null;
                            foreach (Match selectMatch in selectRegex.Matches(response))
                            {
                                var selectName = selectMatch.Groups["attributes"].Value;
                                var nameMatch = nameRegex.Match(selectName);
                                if (nameMatch.Success
                                    && string.Compare(nameMatch.Groups["value"].Value, "CBOTIPOS", true) == 0)
                                {
                                    var content = selectMatch.Groups["content"].Value;
                                    var principalagentfound = false;
                                    foreach (Match optionMatch in optionRegex.Matches(content))
                                    {
                                        var optionAttributes = optionMatch.Groups["attributes"].Value;
                                        cbotipos = valueRegex.Match(optionAttributes).Groups["value"].Value;
                                        representante = idRegex.Match(optionAttributes).Groups["value"].Value;
                                        if (Convert.ToInt32(cbotipos) == 1)
                                        {
                                            principalagentfound = true;
                                            break;
                                        }
                                    }

                                    if (!principalagentfound)
                                    {
                                        isNotVerifiedAccount = true;
                                    }
                                }

                                // Only the first select that sets cbotipos is used; the loop ends
                                // there.
                                if (cbotipos != null)
                                    break;
                            }

                            if (cbotipos != null && !isNotVerifiedAccount)
                            {
                                // Step 2 reuses the step-1 arguments and adds the chosen type,
                                // together with the option's id as the representative.
                                args["hidPasso"] = "2";
                                args["CBOTIPOS"] = cbotipos;
                                args["hidTipoPessoaRepresentada"] = cbotipos;
                                args["hidRepresentante"] = representante;
                                response = Post(url, args);
                                response =
                                    Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmDadosEmpresa.asp"), null);

                                // Finds the first cell that mentions cnpj. The next cell must hold
                                // the same digits as the requested CNPJ; if it does not, the scan
                                // stops and idSelected is reset to null.
                                var cnpjFound = false;
                                foreach (Match tdMatch in tdRegex.Matches(response))
                                {
                                    var tdContent = tdMatch.Groups["content"].Value;
                                    if (!cnpjFound)
                                    {
                                        if (tdContent.ToLower().IndexOf("cnpj") != -1)
                                            cnpjFound = true;
                                    }
                                    else
                                    {
                                        if (CleanDots(tdContent).Trim() != CleanDots(cnpj).Trim())
                                            break;

                                        mstrEmail = email;
                                        mstrPassword = password;
                                        mstrCnpj = cnpj;
                                        // A successful login marks the user as accepted and clears
                                        // the stored error date, which the failure path below uses
                                        // to withdraw that acceptance.
                                        if (!AppRegistry.Instance.UserAccepted)
                                        {
                                            AppRegistry.Instance.UserAccepted = true;
                                            AppRegistry.Instance.LastLoginErrorDate = DateTime.MinValue;
                                        }

                                        _loginTryoutCounter = 0;
                                        // Reads the menu to refresh the inventory flag, both the
                                        // static one and the cached session's copy.
                                        CheckIfInventoryIsFinished(loginInfo);
                                        if (notifyStatus)
                                            _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.Ok);
                                        return;
                                    }
                                }

                                idSelected = null;
                            }
                        }

                        // idSelected is null when no enterprise was listed or when the CNPJ check
                        // failed, because that check resets it after each failed attempt.
                        if (idSelected == null)
                            throw new WebAnvisaCompanyNotFoundOnLoginException(cnpj);

                        // Reached only when step 2 was skipped. While the user is accepted, the
                        // first such failure stores the current time. A failure more than two days
                        // after that date withdraws acceptance. Example: failures three days apart
                        // give 3 elapsed days, which is more than 2, so UserAccepted becomes
                        // false. Two days apart keeps it.
                        if (AppRegistry.Instance.UserAccepted)
                        {
                            if (AppRegistry.Instance.LastLoginErrorDate != DateTime.MinValue)
                            {
                                var elapsed = DateTime.Now.Date - AppRegistry.Instance.LastLoginErrorDate.Date;
                                if (elapsed.Days > 2)
                                    AppRegistry.Instance.UserAccepted = false;
                            }
                            else
                            {
                                AppRegistry.Instance.LastLoginErrorDate = DateTime.Now;
                            }
                        }

                        throw new WebAnvisaLoginCorruptedException();
                    }
                }
                catch (WebAnvisaLoginException ex)
                {
                    // Turns the login failure into a connection status when notifyStatus is set.
                    // WebAnvisaUserLockedException is reported as a wrong login.
                    if (ex is WebAnvisaCompanyNotFoundOnLoginException)
                    {
                        if (notifyStatus)
                            _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.CompanyNotFound);
                    }
                    else if (ex is WebAnvisaUserBlockedException)
                    {
                        if (notifyStatus)
                            _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.UserBlocked);
                    }
                    else if (ex is WebAnvisaWrongLoginException || ex is WebAnvisaUserLockedException)
                    {
                        if (notifyStatus)
                            _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.WrongLogin);
                    }

                    MessageProvider.Instance.ShowMessage(MessageIcon.Error, ex, (string) null);
                    // Counts failures across all instances. When the count reaches
                    // MAX_LOGIN_TRYOUT (two), it stores the time, resets the count and raises the
                    // static event.
                    if (++_loginTryoutCounter >= MAX_LOGIN_TRYOUT)
                    {
                        _lastLoginExceeded = DateTime.Now;
                        _loginTryoutCounter = 0;
                        InvokeOnLoginTryoutsExceeded(EventArgs.Empty);
                    }

                    // An empty cookie container makes the next DoLogin skip the cached-session
                    // shortcut and run a full login.
                    webMethods.Cookies = new CookieContainer();
                    ex.ToExceptionless().AddTags("WebAnvisa").Submit();
                    throw ex;
                }
                catch (Exception ex)
                {
                    // Other failures, such as network or parsing errors, are shown and reported
                    // the same way. They do not count toward the login limit and do not change the
                    // connection status.
                    MessageProvider.Instance.ShowMessage(MessageIcon.Error, ex, (string) null);
                    webMethods.Cookies = new CookieContainer();
                    ex.ToExceptionless().AddTags("WebAnvisa").Submit();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Posts the chosen reason, the inventory and confirmation codes, and the code the user
        /// read from the image to FinishUri, resolved against the site root. The site reports
        /// failure only through text, so the response is searched for the error phrase. The
        /// decoded, trimmed text of the first fieldset then becomes the exception message.
        /// </summary>
        public void EndFinishInventory(FinishInventoryInfo finishInventoryInfo)
        {
            var query = new NameValueCollection();
            // The option is an int, and the invariant culture keeps its digits free of culture
            // formatting.
            query["cboMotivoFinalizacao"] =
                finishInventoryInfo.SelectedOption.ToString(CultureInfo.InvariantCulture);
            query["coInventario"] = finishInventoryInfo.InventoryCode;
            query["codigoConfirmacao"] = finishInventoryInfo.ConfirmationCode;
            query["txtCodigo"] = finishInventoryInfo.UserConfirmationCode;
            var result = Post(new Uri(new Uri("http://sngpc.anvisa.gov.br"), finishInventoryInfo.FinishUri), query);
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(result);

            // Ordinal search on the lower-cased page. When the phrase is absent the call returns
            // without error, whatever else the page says.
            if (result.ToLower().IndexOf("erro na finalização do inventário", StringComparison.Ordinal) != -1)
            {
                var errFieldset =
                    doc.DocumentNode.CssSelect("fieldset")
                        .FirstOrDefault();
                var errMessage = "Erro ao tentar finalizar o inventário na ANVISA!";
                if (errFieldset != null)
                    errMessage = HttpUtility.HtmlDecode(errFieldset.InnerText)
                        .Trim('\r', '\n', '\t', ' ');
                throw new WebAnvisaFinishInventoryException(errMessage);
            }
        }

        /// <summary>
        /// Calls func up to ten times and returns the first result. If every call fails, it
        /// rethrows the last exception. Each Post inside already makes MAX_RETRIES attempts, so one
        /// call here can mean up to 250 attempts.
        /// </summary>
        private T Retries<T>(Func<T> func)
        {
            Exception ex = null;
            for (int i = 0; i < 10; i++)
            {
                T result;
                try
                {
                    result =  func();
                }
                catch (Exception e)
                {
                    ex = e;
                    continue;
                }

                return result;
            }
            throw ex;
        }

        /// <summary>
        /// The order of steps matters. First every chemistry, supplier and medicine is checked
        /// against the site, and the export stops if any was not found. Then whatever the inventory
        /// already holds is deleted and the new items are sent. Medicines are sent again until each
        /// one is registered or known to be missing. The checking step fills the lookup tables that
        /// SendChemistry and SendMedicineAsync read.
        /// </summary>
        public void ExportInventoryProducts(ChemistryInfo[] chemistryInfos, MedicineInfo[] medicineInfos)
        {
            // Form values of the inventory entry page, including hidCodInvent. Every later request
            // receives them or a copy of them.
            var inventoryInputs = GetInventoryInfo();
            if (chemistryInfos != null)
            {
                WriteTrace("Iniciando verificação de insumos...");
                VerifyAllChemistries(chemistryInfos);
                WriteTrace("Processo de verificação de insumos concluído.");

                WriteTrace("Iniciando verificação de fornecedores...");
                VerifyAllSuppliers(chemistryInfos);
                WriteTrace("Processo de verificação de forncedores concluído.");
            }

            if (medicineInfos != null)
            {
                WriteTrace("Iniciando verificação de medicamentos...");
                VerifyMedicines(medicineInfos, inventoryInputs);
                WriteTrace("Processo de verificação de medicamentos concluída.");
            }

            // Any DCB, supplier or register number the site did not recognise stops the export
            // before anything is deleted.
            if (mobjMedicineErrorList.Count > 0 || mobjChemistryErrorList.Count > 0 ||
                mobjSupplierErrorList.Count > 0)
            {
                throw new WebAnvisaException(
                    "Foram encontradas inconsistências no seu inventário.\r\nResolva as inconsistências e tente enviar o inventário novamente.");
            }


            // Lists and deletes again until a listing comes back empty, then inserts the given
            // chemistries.
            if (chemistryInfos != null)
            {
                var registeredChemistries = RecoverInputChemistries(inventoryInputs);
                while (registeredChemistries.Length != 0)
                {
                    RemoveChemistries(registeredChemistries, inventoryInputs);
                    registeredChemistries = RecoverInputChemistries(inventoryInputs);
                }

                SendChemistries(chemistryInfos, inventoryInputs);
            }
            if (medicineInfos != null)
            {
                WriteTrace("Iniciando inserção de medicamentos...");
                var originalMedicinesToInsertList = new List<MedicineInfo>(medicineInfos);
                var medicinesToInsertList = new List<MedicineInfo>(medicineInfos);
                var medicines = RecoverInputMedicines();
                var regMedicines = new MedicineInfo[] { };
                // The do-while makes at least one delete pass, even for an empty list, before it
                // lists again.
                do
                {
                    RemoveMedicines(medicines, inventoryInputs);
                    medicines = RecoverInputMedicines();
                } while (medicines.Length != 0);

                // Each pass inserts the medicines still pending, lists the inventory again and
                // keeps only those not yet found there. Medicines whose register is in the error
                // list are dropped too. The loop ends when none remain.
                while (medicinesToInsertList.Count > 0)
                {
                    SendMedicines(medicinesToInsertList.ToArray(), inventoryInputs);
                    regMedicines = RecoverInputMedicines();
                    VerifyExportAndMerge(regMedicines, ref medicinesToInsertList);
                }
                // The last listing is checked against the full original list, not only against the
                // last batch sent.
                if (!FinalVerification(regMedicines, originalMedicinesToInsertList))
                {
                    throw new WebAnvisaException(
                        "Não foi possível exportar o seu inventário.\r\nEntre em contato com o nosso suporte para fazer este processo manualmente.");
                }
            }
        }

        /// <summary>
        /// Removes one matching original entry, found with IsSimilarSimple, for each registered
        /// medicine. It succeeds when nothing is left, so every original must appear in the
        /// listing. Duplicate originals need the same number of matches.
        /// </summary>
        private static bool FinalVerification(MedicineInfo[] registeredMedicines,
            List<MedicineInfo> originalMedicinesToInsertList)
        {
            var verifyList = new List<MedicineInfo>(originalMedicinesToInsertList);

            foreach (var registeredMedicine in registeredMedicines)
            {
                var ix = verifyList.FindIndex(x =>
                {
                    return x.IsSimilarSimple(registeredMedicine);
                });

                verifyList.RemoveAt(ix);
            }

            return verifyList.Count == 0;
        }

        #endregion
        
        /// <summary>
        /// Searches the company lookup form by corporate name. It returns, for each option of the
        /// lEmpresas select, the part of its value before '#', in page order, and an empty array
        /// when nothing matches.
        /// </summary>
        public string[] FindCnpj(string corpsName)
        {
            var keyVal = new NameValueCollection();
            keyVal["ATB"] = "R";
            keyVal["NO_RAZAO_SOCIAL"] = corpsName;
            keyVal["button1"] = "Pesquisar";
            keyVal["AREA"] = string.Empty;
            var response = Post(
                new Uri(
                    "http://www7.anvisa.gov.br/datavisa/seleciona_Empresa.asp"),
                keyVal);

            var cnpjs = new List<string>();
            foreach (Match selectMatch in selectRegex.Matches(response))
            {
                var selectmatch = selectMatch.Groups["attributes"].Value;
                var nameMatch = nameRegex.Match(selectmatch);
                if (nameMatch.Success && nameMatch.Groups["value"].Value.ToLower() == "lempresas")
                {
                    var cnpjContent = selectMatch.Groups["content"].Value;
                    foreach (Match optionMatch in optionRegex.Matches(cnpjContent))
                    {
                        var optionname = optionMatch.Groups["attributes"].Value;
                        var valuename = valueRegex.Match(optionname).Groups["value"].Value;
                        var cnpjproper = cnpjRegex.Match(valuename).Groups["value"].Value;
                        cnpjs.Add(cnpjproper);
                    }
                }
            }

            return cnpjs.ToArray();
        }

        /// <summary>
        /// Logs in with the given credentials and, for each enterprise option, runs the same two
        /// steps as DoLogin. It then reads the CNPJ, technical responsible and CRF from the company
        /// page. Enterprises that offer no CBOTIPOS type 1 are left out. It does not use the
        /// session cache, the login lock or the status service, and it posts on this instance's
        /// current HTTP object.
        /// </summary>
        public EnterpriseStruct[] GetEnterprises(string email, string password)
        {
            var response = new List<EnterpriseStruct>();
            var url = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");
            var args = new NameValueCollection();
            args["email"] = email;
            args["senha"] = password;
            var result = Post(url, args);

            string idSelected = null;
            EnterpriseInfo[] empresas = null;
            empresas = ExtractCompanyId(result);
            var empresasQueue = new Queue<EnterpriseInfo>(empresas);
            while (empresasQueue.Count > 0)
            {
                var isNotVerifiedAccount = false;
                if (empresas.Length == 0) throw new WebAnvisaException("Empresa não encontrada");
                var e = new EnterpriseArgs(empresas);
                e.SelectedEnterprise = empresasQueue.Dequeue();
                idSelected = e.SelectedEnterprise.Id;
                var enterpriseData = new EnterpriseStruct();
                // Removes the first dash followed by digits from the display name. Example: 'Store
                // - 123' becomes 'Store'.
                var txtKiller = new Regex("\\-\\s*[0-9]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                enterpriseData.Name = e.SelectedEnterprise.Name;
                var txtKill = txtKiller.Match(enterpriseData.Name);
                if (txtKill.Success)
                {
                    enterpriseData.Name = enterpriseData.Name
                        .Remove(txtKill.Index, txtKill.Length)
                        .Trim();
                }

                if (idSelected == null)
                    throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);

                string pessoaRepresentada = null;
                foreach (Match selectMatch in selectRegex.Matches(result))
                {
                    var selectName = selectMatch.Groups["attributes"].Value;
                    var nameMatch = nameRegex.Match(selectName);
                    if (nameMatch.Success
                        && string.Compare(nameMatch.Groups["value"].Value, "IDPESSOAREPRESENTADA", true) == 0)
                    {
                        var content = selectMatch.Groups["content"].Value;
                        foreach (Match optionMatch in optionRegex.Matches(content))
                        {
                            var optionAttributes = optionMatch.Groups["attributes"].Value;
                            var valueMatch = valueRegex.Match(optionAttributes);
                            if (valueMatch.Success
                                && idSelected == valueMatch.Groups["value"].Value)
                            {
                                pessoaRepresentada = valueMatch.Groups["value"].Value;
                            }
                        }
                    }
                }

                if (pessoaRepresentada == null)
                    throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);

                url = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");

                string pessoaFisica = null;
                foreach (Match inputMatch in inputRegex.Matches(result))
                {
                    var selectName = inputMatch.Groups["attributes"].Value;
                    var nameMatch = nameRegex.Match(selectName);
                    if (nameMatch.Success
                        && nameMatch.Groups["value"].Value == "hidPessoaFisica")
                    {
                        var valueMatch = valueRegex.Match(selectName);
                        pessoaFisica = valueMatch.Groups["value"].Value;
                    }
                }

                if (pessoaFisica == null)
                    throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);

                args.Clear();
                args["IDPESSOAREPRESENTADA"] = pessoaRepresentada;
                args["hidPessoaRepresentada"] = idSelected;
                args["hidPessoaFisica"] = pessoaFisica;
                args["hidTipoPessoaRepresentada"] = string.Empty;
                args["hidNomeEmpresa"] = string.Empty;
                args["hidRepresentante"] = string.Empty;
                args["hidPasso"] = "1";
                var stepResult = Post(url, args);

                string cbotipos = null;
                string representante = null;
                foreach (Match selectMatch in selectRegex.Matches(stepResult))
                {
                    var selectName = selectMatch.Groups["attributes"].Value;
                    var nameMatch = nameRegex.Match(selectName);
                    if (nameMatch.Success
                        && string.Compare(nameMatch.Groups["value"].Value, "CBOTIPOS", true) == 0)
                    {
                        var content = selectMatch.Groups["content"].Value;
                        var principalagentfound = false;
                        foreach (Match optionMatch in optionRegex.Matches(content))
                        {
                            var optionAttributes = optionMatch.Groups["attributes"].Value;
                            cbotipos = valueRegex.Match(optionAttributes).Groups["value"].Value;
                            representante = idRegex.Match(optionAttributes).Groups["value"].Value;
                            if (Convert.ToInt32(cbotipos) == 1)
                            {
                                principalagentfound = true;
                                break;
                            }
                        }

                        if (!principalagentfound)
                        {
                            isNotVerifiedAccount = true;
                        }
                    }

                    if (cbotipos != null)
                        break;
                }

                if (cbotipos != null && representante != null && !isNotVerifiedAccount)
                {
                    args["hidPasso"] = "2";
                    args["CBOTIPOS"] = cbotipos;
                    args["hidTipoPessoaRepresentada"] = cbotipos;
                    args["hidRepresentante"] = representante;
                    stepResult = Post(url, args);
                    stepResult =
                        Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmDadosEmpresa.asp"), null);

                    stepResult = _HTML_COMMENT_REGEX.Replace(stepResult, "");
                    var keyName = string.Empty;
                    // Cells are read in label/value pairs. A cell that contains one of the three
                    // labels makes the next cell its value. That value cell is used and the
                    // pairing resets, so the cell after it is read as a label again.
                    var nextIsValue = false;
                    foreach (Match tdMatch in tdRegex.Matches(stepResult))
                    {
                        var tdContent = tdMatch.Groups["content"].Value;
                        if (nextIsValue)
                        {
                            if (keyName.ToLower().IndexOf("cnpj") != -1)
                            {
                                var cnpj = CleanDots(tdContent).Trim();
                                enterpriseData.CNPJ = cnpj;
                            }
                            else if (keyName.ToLower().IndexOf("responsável técnico") != -1)
                            {
                                var endMatch = endParentesisRegex.Match(tdContent);
                                // Removes a parenthesised suffix at the end. When there is none,
                                // the failed match has index 0 and length 0, so nothing is
                                // removed.
                                var destContent = tdContent.Remove(endMatch.Index, endMatch.Length).Trim();
                                enterpriseData.TechResponseName = destContent;
                            }
                            else if (keyName.ToLower().IndexOf("crf") != -1)
                            {
                                // Example: '12345 / SP' gives Crf '12345' and CrfUf 'SP' once
                                // trimmed. With no slash, both are empty strings.
                                var spliterMatch = crfSplitterRegex.Match(tdContent);
                                var crf = spliterMatch.Groups["crf"].Value.Trim();
                                var ufRaw = spliterMatch.Groups["uf"].Value.Trim();
                                enterpriseData.Crf = crf;
                                enterpriseData.CrfUf = ufRaw;
                            }
                            nextIsValue = false;
                        }
                        else
                        {
                            string[] words = {"cnpj", "responsável técnico", "crf"};
                            keyName = tdContent;
                            nextIsValue = words.Any(s => keyName.ToLower().IndexOf(s, StringComparison.Ordinal) != -1);
                        }
                    }

                    response.Add(enterpriseData);
                    idSelected = null;
                }
            }

            return response.ToArray();
        }

        /// <summary>
        /// Needs a prior DoLogin, seen through _enterpriseUid. It returns the XML-generation page
        /// of the logged-in session as text.
        /// </summary>
        public string GetFinalizedInventoryXml()
        {
            if (_enterpriseUid == null)
            {
                throw new InvalidOperationException("É necessário fazer chamar DoLogin() antes");
            }
            var args = new NameValueCollection();
            args["representante"] = _enterpriseUid;

            return Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmGerarXML.asp"), null);
        }

        /// <summary>
        /// Reads decoded cells in order. A 'confirmação do inventário' cell must end in a date. Its
        /// last ten characters, the length of '00/00/0000', are parsed with the current culture,
        /// and any failure means the inventory is not confirmed. A later 'último período informado'
        /// cell with a date that parses takes over and ends the scan. When neither label appears,
        /// today's date is returned.
        /// </summary>
        public DateTime GetInventoryDate()
        {
            var result = PostRecoverInventoryInfo();
            var dtInventarioRetorno = DateTime.Now.Date;
            foreach (Match tdMatch in tdRegex.Matches(result))
            {
                var tdContent = tdMatch.Groups["content"].Value;
                tdContent = HttpUtility.HtmlDecode(tdContent).Trim();
                if (tdContent.ToLower().IndexOf("confirmação do inventário") != -1)
                {
                    try
                    {
                        dtInventarioRetorno =
                            DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                    }
                    catch
                    {
                        // Inventario ainda nao confirmado.
                        throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
                    }
                }
                else if (tdContent.ToLower().IndexOf("último período informado") != -1)
                {
                    try
                    {
                        dtInventarioRetorno =
                            DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
            }

            return dtInventarioRetorno;
        }

        /// <summary>
        /// Same scan as GetInventoryDate, but it returns DateTime.MinValue when neither label is
        /// found, so callers can tell "no date" apart from today.
        /// </summary>
        public DateTime GetLastValidMovimentationDate()
        {
            var result = PostRecoverInventoryInfo();
            var dtInventarioRetorno = DateTime.MinValue;
            foreach (Match tdMatch in tdRegex.Matches(result))
            {
                var tdContent = tdMatch.Groups["content"].Value;
                tdContent = HttpUtility.HtmlDecode(tdContent).Trim();
                if (tdContent.ToLower().IndexOf("confirmação do inventário") != -1)
                {
                    try
                    {
                        dtInventarioRetorno =
                            DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                    }
                    catch
                    {
                        // Inventario ainda nao confirmado.
                        throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
                    }
                }
                else if (tdContent.ToLower().IndexOf("último período informado") != -1)
                {
                    try
                    {
                        dtInventarioRetorno =
                            DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
            }

            return dtInventarioRetorno;
        }

        /// <summary>
        /// Looks up a register number on the public product search. It searches by the register
        /// without its last four digits, then opens each result link through a detail request built
        /// from the link's quoted arguments. It returns the first presentation whose register
        /// digits equal the requested ones. ProductClass is 1 when the therapeutic class contains
        /// any entry of AntibioticWords. When no presentation matches, it throws
        /// WebAnvisaException.
        /// </summary>
        public MedicineInfo GetMedicineInfo(string registerMS)
        {
            var realRegMs = CleanDots(registerMS);
            // Example: '1.2345.6789.012-3' cleans to thirteen digits, '1234567890123', and is cut
            // to '123456789'. Fewer than four digits make Substring throw.
            var cutRegMs = realRegMs.Substring(0, realRegMs.Length - 4);
            var url = new Uri("http://www7.anvisa.gov.br/datavisa/Consulta_Produto/medicamentos/frmConsultaMedicamentosPersistir.asp");
            var query = new NameValueCollection();
            query["CO_TIPO_PRODUTO"] = "1";
            query["area"] = "Medicamento";
            query["CNPJ"] = "";
            query["NO_EMPRESA"] = "";
            query["Processo"] = "";
            query["Produto"] = "";
            query["co_produto"] = "";
            query["Substancia"] = "";
            query["Registro"] = cutRegMs;
            query["Substancia"] = "";
            query[HttpUtility.UrlDecode("%27submit1", Encoding.GetEncoding("iso-8859-1"))] = "Consultar";
            var stringResult = Post(url, query);

            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(stringResult);
            // Follows only links whose href contains ver_detalhe. A matched anchor with no href
            // makes the filter throw.
            foreach (var anchorTag in doc.DocumentNode.CssSelect("td a")
                .Where(x => x.Attributes["href"].Value.Contains("ver_detalhe"))
                .ToArray())
            {
                // Quoted arguments 0 to 6 are sent, in order, as CO_PRODUTO through NU_CNPJ, and
                // argument 4 is also sent as REGISTRO. Fewer than seven arguments throw.
                var arguments =
                    regSepRegex.Matches(anchorTag.Attributes["href"].Value)
                        .Cast<Match>().Select(match => match.Groups["value"].Value).ToArray();
                var productData = new NameValueCollection();
                productData["CO_PRODUTO"] = arguments[0];
                productData["NO_PRODUTO"] = arguments[1];
                productData["NO_EMPRESA"] = arguments[2];
                productData["NU_PROCESSO"] = arguments[3];
                productData["NU_REGISTRO"] = arguments[4];
                productData["NU_AUTORIZACAO"] = arguments[5];
                productData["NU_CNPJ"] = arguments[6];
                productData["CO_TIPO_PRODUTO"] = "1";
                productData["Substancia"] = "";
                productData["hdnpgAtual"] = "1";
                productData["hdnmodo"] = "";
                productData["PROCESSO"] = "";
                productData["PRODUTO"] = "";
                productData["MARCA"] = "";
                productData["CATEGORIA"] = "";
                productData["EMPRESA"] = "";
                productData["REGISTRO"] = arguments[4];
                productData["CNPJ"] = "";
                productData["area"] = "Medicamento";
                url = new Uri("http://www7.anvisa.gov.br/datavisa/Consulta_Produto/rconsulta_produto_detalhe.asp");
                var details = Post(url, productData);

                var productDoc = new HtmlAgilityPack.HtmlDocument();
                productDoc.LoadHtml(details);

                // Maps each th label, lower-cased and stripped of colon and whitespace, to the
                // trimmed text of the next td. A th with no td gives null, and a repeated label
                // makes ToDictionary throw.
                var resultTable = productDoc.DocumentNode
                    .CssSelect("table.formulario")
                    .FirstOrDefault()
                    .CssSelect("th")
                    .Select(
                        x =>
                        {
                            return new
                            {
                                Key =
                                    x.InnerText.Trim(new[]
                                    {
                                        ':', '\t', '\n', '\r', ' '
                                    }).ToLower(),
                                Value =
                                    x.GetNextSibling("td")?.InnerText?.Trim(new[] {'\t', '\n', '\r', ' '})
                            };
                        }).ToDictionary(x => x.Key, x => x.Value);

                // The first formulario table describes the product. Each later one is a candidate
                // presentation.
                var subDocs = productDoc.DocumentNode.CssSelect("table.formulario").Skip(1);
                foreach (var subDoc in subDocs)
                {
                    // Tables that have an input.botao button are skipped.
                    var isReceituario = subDoc.CssSelect("input.botao").Any();

                    if (!isReceituario)
                    {
                        // The presentation name is the first cell of the table's second row. It is
                        // null when there is no such row.
                        var firstLine = subDoc.CssSelect("tr").Skip(1).FirstOrDefault();
                        var presentation = firstLine?.CssSelect("td")
                            .Select(x => x.InnerText?.Trim(new[] { '\t', '\n', '\r', ' ' }))
                            .FirstOrDefault();

                        var subResultTable = subDoc.CssSelect("th")
                            .Select(
                                x =>
                                {
                                    return new
                                    {
                                        Key =
                                            x.InnerText.Trim(new[]
                                            {
                                                ':', '\t', '\n', '\r', ' '
                                            }).ToLower(),
                                        Value =
                                            x.GetNextSibling("td")?.InnerText?.Trim(new[] {'\t', '\n', '\r', ' '})
                                    };
                                }).ToDictionary(x => x.Key, x => x.Value);

                        // Only tables that have a registro label are presentations. A missing
                        // 'princípio ativo' label, or a missing label in the product table, throws
                        // KeyNotFoundException.
                        if (subResultTable.ContainsKey("registro"))
                        {
                            var medInfo = new MedicineInfo();
                            // The name joins the trade name and the presentation with whitespace
                            // runs collapsed. A null presentation adds only a trailing space.
                            medInfo.Name = NormalizeSpaces(resultTable["nome comercial"]+ " "+ presentation);
                            medInfo.Manufacturer = NormalizeSpaces(resultTable["nome da empresa"]);
                            medInfo.TherapeuticClass = NormalizeSpaces(resultTable["classe terapêutica"]);
                            medInfo.RegisterMs = CleanDots(subResultTable["registro"]);
                            medInfo.Chemistry = NormalizeSpaces(subResultTable["princípio ativo"]);
                            // Case-insensitive substring test, so any class text that contains
                            // 'antibiótico' or another listed word counts.
                            var anyAntibioticWord =
                                AntibioticWords.Any(
                                    x => medInfo.TherapeuticClass.ToLower().Contains(x.ToLower()));
                            medInfo.ProductClass = anyAntibioticWord ? 1 : 0;
                            // Both sides are compared as digits only, so punctuation differences
                            // in the register do not matter.
                            if (CleanDots(medInfo.RegisterMs) == CleanDots(registerMS))
                            {
                                if (anyAntibioticWord)
                                {
                                    Trace.WriteLine("");
                                    Trace.WriteLine(">> Antibiotico Identificado [" + medInfo.TherapeuticClass + "]");
                                }
                                else
                                {
                                    Trace.WriteLine("");
                                    Trace.WriteLine(">> Controlado Identificado [" + medInfo.TherapeuticClass + "] ");
                                }

                                return medInfo;
                            }
                        }
                    }


                }
            }

            throw new WebAnvisaException(
                string.Format("Não foi encontrado nenhum medicamento com o registro '{0}' na ANVISA.", registerMS));
        }

        /// <summary>
        /// Substrings searched for in the therapeutic class, ignoring case. The test is a plain
        /// substring match, so accented and unaccented spellings are listed as separate entries.
        /// </summary>
        private readonly string[] AntibioticWords = new string[]
        {
            "antibiotico"
            ,"amplo espectro"
            , "antibiótico"
            , "cefalosporinas"
            , "amebicidas"
            , "antibacteriano"
            , "antiinfecc"
            , "antinfecc"
            , "antissepticos"
            , "benzilpenicilinas"
            , "cloranfenicol"
            , "fenoxipenicilinas"
            , "giardicidas"
            , "macrolideos"
            , "nitratos"
            , "nitritos"
            , "nitrofuranicos"
            , "penicilina"
            , "rifampicinas"
            , "sulfas"
            , "tetraciclinas"
            , "tricomonicidas"
            , "trimetoprima"
            , "antimicotico"
            , "anti-acne"
            , "glicocorticoides topicos"
        };

        /// <summary>
        /// Walks months from the current one back to the start given by RetrieveDates, posting the
        /// receipt form for each month through Retries. Each receipt block becomes a
        /// MessageValidation. The walk stops after the first month that contains a validated,
        /// accepted inventory message. A month's failure is remembered, the walk goes on, and at
        /// the end the last failure is wrapped in InvalidOperationException. The result is sorted
        /// by start date and keeps the first message for each trimmed hash.
        /// </summary>
        public MessageValidation[] GetMessageValidations()
        {

            var validations = new List<MessageValidation>();
            var dates = RetrieveDates().ToArray();
            Exception exception = null;
            foreach (var date in dates)
            {
                bool exitLoop = false;
                try
                {
                    var getAttr = new NameValueCollection();
                    getAttr["hidAno"] = date.Year.ToString();
                    getAttr["hidMes"] = date.Month.ToString();
                    getAttr["txtCnpj"] = string.Empty;

                    var validationUri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmRecibo.asp");
                    var response = Retries(() => Post(validationUri, getAttr));

                    var messageValidations = VALIDATION_REGEX.Matches(response).Cast<Match>().Select(
                        valMatch =>
                        {
                            var valMatchValue = valMatch.Value;


                            // The second row holds the data cells and the third the error table.
                            // Cell 0 may wrap the hash in a link to the message XML, which is
                            // resolved against the receipt page address.
                            var match = ROW_REGEX.Matches(valMatchValue);
                            var firstTr = match[1].Groups["inner"].Value;
                            var tds = DATA_REGEX.Matches(firstTr);
                            var rawHashText = tds[0].Groups["inner"].Value
                                .Trim(new[] {' ', '\t', '\r', '\n'});
                            var hash = rawHashText;
                            var aMatch = aRegex.Match(rawHashText);
                            Uri xmlUri = null;
                            if (aMatch.Success)
                            {
                                var amatchContent = aMatch.Groups["attributes"].Value;
                                var vals = hrefRegex.Match(amatchContent);
                                var val = vals.Groups["value"].Value;

                                xmlUri = new Uri(validationUri, val);

                                hash = CleanupHtml(aMatch.Groups["content"].Value);

                            }

                            Trace.WriteLine("----------------------------------------");
                            for (int i = 0; i < tds.Count; i++)
                            {
                                Trace.WriteLine(i + " - " + tds[i].Groups["inner"].Value);
                            }
                            Trace.WriteLine("----------------------------------------");
                            // Cells 2 to 7 are read by position: start, end, send and validation
                            // text, then the validated and accepted flags, compared with 'SIM'.
                            // Fewer than eight cells throw, and the whole month fails.
                            var startDate = CleanupHtml(tds[2].Groups["inner"].Value);
                            var endDate = CleanupHtml(tds[3].Groups["inner"].Value);
                            var sendDate = CleanupHtml(tds[4].Groups["inner"].Value);
                            var valDate = CleanupHtml(tds[5].Groups["inner"].Value);
                            var hasValidated = CleanupHtml(tds[6].Groups["inner"].Value);
                            var hasAccepted = CleanupHtml(tds[7].Groups["inner"].Value);
                            
                            // The error text is the inner table of the third row, lower-cased by
                            // CleanupHtml, with <br> turned into spaces and <hr> into line breaks.
                            var errorData = match[2].Groups["inner"].Value;

                            var htmlErrors = CleanupHtml(TABLE_REGEX.Match(errorData).Groups["inner"].Value);
                            htmlErrors = htmlErrors.Replace("<HR>", "\r\n");
                            htmlErrors = htmlErrors.Replace("<hr>", "\r\n");
                            htmlErrors = htmlErrors.Trim(new[] {' ', '\r', '\n'});
                            var validation = new MessageValidation
                            {
                                Hash = hash,
                                HasValidated = (hasValidated.ToUpper() == "SIM"),
                                HasAccepted = (hasAccepted.ToUpper() == "SIM"),
                                Errors = htmlErrors,
                                XmlUri = xmlUri
                            };

                            // A cell that is too short keeps the constructor's DateTime.MinValue.
                            // A ten-character prefix that does not parse throws and fails the
                            // month.
                            validation.ValidationDate = ExtractDate(valDate) ?? validation.ValidationDate;
                            validation.SendDate = ExtractDate(sendDate) ?? validation.SendDate;
                            validation.StartDate = ExtractDate(startDate) ?? validation.StartDate;
                            validation.EndDate = ExtractDate(endDate) ?? validation.EndDate;
                            return validation;
                        }
                        ).ToArray();

                    // Runs GetXmlForMessage on this month's messages in parallel. Each call writes
                    // only to its own MessageValidation, and all of them share the session's HTTP
                    // object.
                    Parallel.ForEach(messageValidations, msgVal =>
                    {
                        if (msgVal.HasValidated && msgVal.HasAccepted)
                        {
                            GetXmlForMessage(msgVal);
                        }
                    });
                    foreach (var messageValidation in messageValidations)
                    {
                        lock (validations)
                            validations.Add(messageValidation);
                        // Only validated and accepted messages are parsed. Months are visited
                        // newest first, so finding an inventory message means that earlier months
                        // are not requested.
                        if (messageValidation.HasValidated && 
                            messageValidation.HasAccepted && 
                            messageValidation.GetMessageType() == MessageTypes.Inventory)
                        {
                            exitLoop = true;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Keeps only the latest failure and moves on to the next month; the messages
                    // gathered so far stay.
                    exception = e;
                }
                if (exitLoop)
                    break;
            }
            if (exception != null)
                throw new InvalidOperationException("Erro ao tentar recuperar os envios anteriores.", exception);

            // ToLookup keeps the source order inside each group, so after sorting by StartDate the
            // earliest message wins for each hash.
            return validations
                .OrderBy(x=> x.StartDate)
                .ToLookup(x => x.Hash.Trim())
                .Select(x => x.First())
                .ToArray();
        }

        /// <summary>
        /// Yields the first day of each month, from the current month back to the start month,
        /// newest first. The start is the later of April of FIRST_YEAR_FOR_VALIDATION and the month
        /// of TopMessage.GetFirstDate(). When TopMessage.CheckIfHasFragmentedDates() is true, the
        /// April bound is always used. Example: a first date two months back gives this month, last
        /// month and the month before.
        /// </summary>
        IEnumerable<DateTime> RetrieveDates()
        {
            var endDate = StartOfMonth(DateTime.Now.Date);

            // Both bounds are cut to the first of the month, so the loop's >= test lines up with
            // the yielded dates.
            var ruleBaseStart = StartOfMonth(new DateTime(FIRST_YEAR_FOR_VALIDATION, 4, 1));
            var ruleDateBasedStart = StartOfMonth(TopMessage.GetFirstDate());
            var startDate = new[] {ruleBaseStart, ruleDateBasedStart}.Max();

            // Checked after the maximum is taken, so it can move the start earlier, never later.
            if (TopMessage.CheckIfHasFragmentedDates())
                startDate = ruleBaseStart;

            for (var date = endDate; date >= startDate; date = date.AddMonths(-1))
            {
                yield return date;
            }
        }

        /// <summary>
        /// Keeps digits, slashes, colons and spaces, trims the result, then parses its first ten
        /// characters with the current culture. Example: 'sent dd/mm/yyyy hh:mm' keeps the date and
        /// time and parses only the date part. Shorter input gives null. The catch only rethrows,
        /// so a parse failure reaches the caller.
        /// </summary>
        private DateTime? ExtractDate(string input)
        {
            try
            {
                var rawDate = new String(input.Where(x=> char.IsNumber(x) || "/: ".Contains(x)).ToArray()).Trim();
                DateTime? valDate = null;
                if (rawDate.Length >= "00/00/0000".Length)
                    valDate = DateTime.Parse(rawDate.Substring(0, "00/00/0000".Length));
                return valDate;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Trims whitespace, lower-cases the text and turns &lt;br&gt; into a space. Null passes
        /// through as null.
        /// </summary>
        private string CleanupHtml(string input)
        {
            return input?.Trim(new[] {' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
        }

        /// <summary>
        /// Fills XmlContent only once. The locally stored XML for the hash is used first; otherwise
        /// the linked file is downloaded and decoded as ISO-8859-1. Messages without XmlUri, or
        /// with content already present, are left as they are.
        /// </summary>
        public void GetXmlForMessage(MessageValidation messageValidation)
        {
            if (messageValidation.XmlUri != null &&
                messageValidation.XmlContent.IsEmpty())
            {
                messageValidation.XmlContent = GetLocalXml(messageValidation.Hash) ??
                    Get(messageValidation.XmlUri, null, WebAnvisa._ISO_ENCODING);
            }
        }

        private string GetLocalXml(string hash)
        {
            return TopMessage.SelectXmlByHash(hash);
        }

        #region ImportInventory

        /// <summary>
        /// Inverse of the login flag, which is true when the menu shows 'Finalizar Inventário'. So
        /// a visible finish link means the inventory is not finalized yet.
        /// </summary>
        public bool IsInventoryFinalized()
        {
            return ! _isInventoryConfirmed;
        }

        public void ImportInventoryEx()
        {
            lock (this)
            {
                var invInforesult = PostRecoverInventoryInfo();
                var recInv = new HtmlAgilityPack.HtmlDocument();
            
            }    
        }

        /// <summary>
        /// Same flow as ImportInventoryProducts, but only for rows whose DCB is in dcbList or whose
        /// register is in regMsList. When the batch lists are not empty, only those batches are
        /// read. Medicine workers get false for the chemistry lookup, so GetMedicineInfo is not
        /// called.
        /// </summary>
        public void ImportInventoryForValidation(List<String> medicineManGroupList, List<String> chemistryManGroupList, List<string> regMsList, List<string> dcbList,
            out DateTime dtInventoryDate, out ChemistryInfo[] chemistryInfos, out MedicineInfo[] medicineInfos)
        {
            // Holds the instance lock for the whole import. Every fan-out on this instance takes
            // the same lock, so none of them shares downloadCounter, asyncException or the result
            // lists with this one.
            lock (this)
            {
                asyncException = null;
                medicineList.Clear();
                chemistryList.Clear();

                var invInforesult = PostRecoverInventoryInfo();
                dtInventoryDate = DateTime.Now.Date;
                foreach (Match tdMatch in tdRegex.Matches(invInforesult))
                {
                    var tdContent = tdMatch.Groups["content"].Value;
                    tdContent = HttpUtility.HtmlDecode(tdContent).Trim();
                    if (tdContent.ToLower().IndexOf("confirmação do inventário") != -1)
                    {
                        try
                        {
                            var rawDate =
                                tdContent.Substring(tdContent.Length - "00/00/0000".Length);
                            dtInventoryDate = DateTime.Parse(rawDate);
                        }
                        catch
                        {
                            // Inventario ainda nao confirmado.
                            throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
                        }
                    }
                    else if (tdContent.ToLower().IndexOf("último período informado") != -1)
                    {
                        try
                        {
                            var dateTime =
                                DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                            dtInventoryDate = dateTime;
                            break;
                        }
                        catch
                        {
                            break;
                        }
                    }
                }

                // The first pass counts only the rows that the second pass will queue, so the
                // progress maximum matches the work.
                var unitCount = 0;
                var medCount = 0;
                var resultContent = invInforesult;
                var matches = trRegex.Matches(resultContent);

                foreach (Match match in matches)
                {
                    var matchTest = match;
                    var oMouseMatch = onMouseOverRegex.Match(matchTest.Groups["attributes"].Value);
                    if (oMouseMatch.Success)
                    {
                        var mouseData = oMouseMatch.Groups["value"].Value;
                        var documents = new List<string>();
                        foreach (Match docMatch in regSepRegex.Matches(mouseData))
                        {
                            var doc = docMatch.Groups["value"].Value;
                            documents.Add(doc);
                        }


                        if (mouseData.ToLower().IndexOf("abrepopupinsumo") > -1)
                        {
                            var content = matchTest.Groups["content"].Value;
                            var tdMatch = tdRegex.Match(content);
                            if (tdMatch.Success)
                            {
                                var tdContent = tdMatch.Groups["content"].Value;
                                if (dcbList.Contains(tdContent))
                                    unitCount++;
                            }
                        }
                        else if (mouseData.ToLower().IndexOf("abrepopupmedicamento") > -1)
                        {
                            // Popup argument 3 is the register, which GetMedicineInformationAsync
                            // later stores as RegisterMs. Fewer than four arguments throw.
                            if (regMsList.Contains(documents[3]))
                            {
                                medCount ++;
                            }
                               
                        }
                    }
                }

                var progressControl = new CustomProgressControl();
                progressControl.MaxProgress = medCount + unitCount;
                if (mobjImportInventoryController != null)
                {
                    mobjImportInventoryController.InitiateControl(progressControl);
                }
                try
                {
                    foreach (Match match in matches)
                    {


                        var matchTest = match;
                        var oMouseMatch = onMouseOverRegex.Match(matchTest.Groups["attributes"].Value);
                        if (oMouseMatch.Success)
                        {
                            var mouseData = oMouseMatch.Groups["value"].Value;
                            var documents = new List<string>();
                            foreach (Match docMatch in regSepRegex.Matches(mouseData))
                            {
                                var doc = docMatch.Groups["value"].Value;
                                documents.Add(doc);
                            }


                            if (mouseData.ToLower().IndexOf("abrepopupinsumo") > -1)
                            {
                                var content = matchTest.Groups["content"].Value;
                                // Waits while more than CONNECTION_COUNT callbacks are pending.
                                // Each callback that finishes sets the event, and the loop checks
                                // again.
                                while (downloadCounter > CONNECTION_COUNT)
                                {
                                    downloadEvent.WaitOne();
                                }

                                // Stops queuing after a worker has failed. The break leaves the
                                // row loop, and the wait below still lets queued work finish
                                // before the failure is rethrown.
                                if (asyncException != null) break;
                                var tdMatch = tdRegex.Match(content);
                                if (tdMatch.Success)
                                {
                                    var tdContent = tdMatch.Groups["content"].Value;
                                    if (dcbList.Contains(tdContent))
                                    {
                                        Interlocked.Increment(ref downloadCounter);
                                        // The row's cell HTML, the popup arguments, the progress
                                        // control and the batch filter are passed as an object
                                        // array, which the callback reads by position.
                                        ThreadPool.QueueUserWorkItem(GetChemistryInformationAsync,
                                            new object[] {content, documents, progressControl, chemistryManGroupList});
                                    }
                                }
                            }
                            else if (mouseData.ToLower().IndexOf("abrepopupmedicamento") > -1)
                            {
                                var content = matchTest.Groups["content"].Value;
                                while (downloadCounter > CONNECTION_COUNT)
                                {
                                    downloadEvent.WaitOne();
                                }

                                if (asyncException != null) break;
                                if (regMsList.Contains(documents[3]))
                                {

                                    Interlocked.Increment(ref downloadCounter);
                                    ThreadPool.QueueUserWorkItem(GetMedicineInformationAsync,
                                        new object[] { content, documents, progressControl, false, medicineManGroupList });
                                }
                            }
                            else
                                throw new WebAnvisaException("Formatação inválida.\nPor favor, entre em contato com o suporte.");
                        }
                    }

                    // Waits until every queued callback has brought the counter back to zero.
                    while (downloadCounter > 0)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null)
                        throw asyncException;
                }
                finally
                {
                    if (mobjImportInventoryController != null)
                    {
                        mobjImportInventoryController.TerminateControl(progressControl);
                    }
                }

                chemistryInfos = chemistryList.ToArray();
                medicineInfos = medicineList.ToArray();
            }
        }

        /// <summary>
        /// Reads the whole inventory page. It takes the inventory date by the same rule as
        /// GetInventoryDate. Each row whose onmouseover opens a chemistry or medicine popup is
        /// passed to a thread-pool callback, which downloads that row's batches. Results collect in
        /// chemistryList and medicineList and are returned once every callback has finished. A
        /// failure stops further queuing and is rethrown. A row with any other onmouseover aborts
        /// the import.
        /// </summary>
        public void ImportInventoryProducts(out DateTime dtInventoryDate, out ChemistryInfo[] chemistryInfos,
            out MedicineInfo[] medicineInfos)
        {
            lock (this)
            {
                asyncException = null;
                medicineList.Clear();
                chemistryList.Clear();

                var invInforesult = PostRecoverInventoryInfo();
                dtInventoryDate = DateTime.Now.Date;
                foreach (Match tdMatch in tdRegex.Matches(invInforesult))
                {
                    var tdContent = tdMatch.Groups["content"].Value;
                    tdContent = HttpUtility.HtmlDecode(tdContent).Trim();
                    if (tdContent.ToLower().IndexOf("confirmação do inventário") != -1)
                    {
                        try
                        {
                            var rawDate =
                                tdContent.Substring(tdContent.Length - "00/00/0000".Length);
                            dtInventoryDate = DateTime.Parse(rawDate);
                        }
                        catch
                        {
                            // Inventario ainda nao confirmado.
                            throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
                        }
                    }
                    else if (tdContent.ToLower().IndexOf("último período informado") != -1)
                    {
                        try
                        {
                            var dateTime =
                                DateTime.Parse(tdContent.Substring(tdContent.Length - "00/00/0000".Length));
                            dtInventoryDate = dateTime;
                            break;
                        }
                        catch
                        {
                            break;
                        }
                    }
                }

                // Counts chemistry and medicine rows to set the progress maximum. Each callback
                // moves progress forward once per matching link it handles.
                var unitCount = 0;
                var medCount = 0;
                var resultContent = invInforesult;
                var matches = trRegex.Matches(resultContent);

                foreach (Match match in matches)
                {
                    var matchTest = match;
                    var oMouseMatch = onMouseOverRegex.Match(matchTest.Groups["attributes"].Value);
                    if (oMouseMatch.Success)
                    {
                        var mouseData = oMouseMatch.Groups["value"].Value;
                        if (mouseData.ToLower().IndexOf("abrepopupinsumo") > -1)
                        {
                            unitCount++;
                        }

                        else if (mouseData.ToLower().IndexOf("abrepopupmedicamento") > -1)
                        {
                            medCount++;
                        }
                    }
                }

                var progressControl = new CustomProgressControl();
                progressControl.MaxProgress = medCount + unitCount;
                if (mobjImportInventoryController != null)
                {
                    mobjImportInventoryController.InitiateControl(progressControl);
                }
                try
                {
                    foreach (Match match in matches)
                    {
                        

                        var matchTest = match;
                        var oMouseMatch = onMouseOverRegex.Match(matchTest.Groups["attributes"].Value);
                        if (oMouseMatch.Success)
                        {
                            var mouseData = oMouseMatch.Groups["value"].Value;
                            var documents = new List<string>();
                            foreach (Match docMatch in regSepRegex.Matches(mouseData))
                            {
                                var doc = docMatch.Groups["value"].Value;
                                documents.Add(doc);
                            }


                            if (mouseData.ToLower().IndexOf("abrepopupinsumo") > -1)
                            {
                                var content = matchTest.Groups["content"].Value;
                                while (downloadCounter > CONNECTION_COUNT)
                                {
                                    downloadEvent.WaitOne();
                                }

                                if (asyncException != null) break;
                                Interlocked.Increment(ref downloadCounter);
                                ThreadPool.QueueUserWorkItem(GetChemistryInformationAsync,
                                    new object[] {content, documents, progressControl});
                            }
                            else if (mouseData.ToLower().IndexOf("abrepopupmedicamento") > -1)
                            {
                                var content = matchTest.Groups["content"].Value;
                                while (downloadCounter > CONNECTION_COUNT)
                                {
                                    downloadEvent.WaitOne();
                                }

                                if (asyncException != null) break;
                                // Only three arguments are passed, so the worker reads every batch
                                // and looks up each medicine's chemistry.
                                Interlocked.Increment(ref downloadCounter);
                                ThreadPool.QueueUserWorkItem(GetMedicineInformationAsync,
                                    new object[] { content, documents, progressControl });
                            }
                            else
                                throw new WebAnvisaException("Formatação inválida.\nPor favor, entre em contato com o suporte.");
                        }
                    }

                    while (downloadCounter > 0)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null)
                        throw asyncException;
                }
                finally
                {
                    if (mobjImportInventoryController != null)
                    {
                        mobjImportInventoryController.TerminateControl(progressControl);
                    }
                }

                chemistryInfos = chemistryList.ToArray();
                medicineInfos = medicineList.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Same as BeginFinishInventory: it fetches the finish page and extracts its data, or
        /// returns null.
        /// </summary>
        public FinishInventoryInfo RetrieveFinishInventoryInfo()
        {
            var response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmFinalizaInventario.asp"), null);
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(response);
            return ExtractFinishInventoryInfo(doc);
        }

        #region Verification

        /// <summary>
        /// Looks up each distinct DCB once on the entry search; distinct here is case-sensitive. A
        /// strTemDcb of 'S' stores the form values under the lower-cased, trimmed DCB. Anything
        /// else records the DCB as an error, traces it and warns. A response without strTemDcb
        /// throws.
        /// </summary>
        public void VerifyAllChemistries(ChemistryInfo[] chemistryInfos)
        {
            if (chemistryInfos != null)
            {
                var dcbList = new List<string>();
                foreach (var info in chemistryInfos)
                {
                    if (!dcbList.Contains(info.Dcb))
                        dcbList.Add(info.Dcb);
                }

                var codInv = GetInventoryInfo();
                foreach (var dcb in dcbList)
                {
                    var result = new NameValueCollection();
                    var response = PostRecoverChemistryDetails(dcb, codInv["hidCodInvent"]);
                    MountQuery(response, result);
                    if (result["strTemDcb"].ToUpper().Trim() == "S")
                        mobjChemistryInfoByDcb[dcb.ToLower().Trim()] = result;
                    else
                    {
                        if (!mobjChemistryErrorList.Contains(dcb.ToLower().Trim()))
                            mobjChemistryErrorList.Add(dcb.ToLower().Trim());
                        WriteTrace(string.Format("Atenção: DCB não encontrado ({0})", dcb));
                        if (OnWarning != null)
                            OnWarning.Invoke(string.Format("DCB não encontrado ({0})",dcb), string.Format("O DCB '{0}' não foi encontrado nos registros da ANVISA. Verifique se o DCB está cadastrado corretamente.",dcb));
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the inventory form values and checks every register. Null input does nothing.
        /// </summary>
        public void VerifyAllMedicines(MedicineInfo[] medicineInfos)
        {
            if (medicineInfos != null)
            {
                var inventoryInputs = GetInventoryInfo();
                VerifyMedicines(medicineInfos, inventoryInputs);
            }
        }

        /// <summary>
        /// Runs one enterprise search per distinct CNPJ string. A strTemEmpre starting with 'S'
        /// stores the search's form values under the CNPJ's digits. Anything else records the
        /// lower-cased, trimmed CNPJ as an error and warns.
        /// </summary>
        public void VerifyAllSuppliers(ChemistryInfo[] chemistryInfos)
        {
            if (chemistryInfos != null)
            {
                var cnpjList = new List<string>();
                foreach (var info in chemistryInfos)
                {
                    if (!cnpjList.Contains(info.Cnpj))
                        cnpjList.Add(info.Cnpj);
                }

                var inventoryInput = GetInventoryInfo();
                foreach (var cnpj in cnpjList)
                {
                    var result = PostRecoverEnterprise(cnpj, inventoryInput["hidCodInvent"]);
                    // A missing strTemEmpre field makes this throw and ends the check.
                    if (result["strTemEmpre"].ToUpper().Trim().StartsWith("S"))
                        mobjSupplierInfoByCnpj[CleanDots(cnpj)] = result;
                    else
                    {
                        if (!mobjSupplierErrorList.Contains(cnpj.ToLower().Trim()))
                            mobjSupplierErrorList.Add(cnpj.ToLower().Trim());
                        WriteTrace(
                            string.Format(
                                "Atenção: A empresa com o CNPJ '{0}' não está cadastrada na ANVISA.",cnpj));
                        if (OnWarning != null)
                            OnWarning.Invoke(string.Format("A empresa com o CNPJ '{0}' não está cadastrada na ANVISA.", cnpj), string.Format("A empresa com o CNPJ '{0}' não está cadastrada na ANVISA. Verifique se o CNPJ desta empresa está cadastrado corretamente.", cnpj));
                    }
                }

                ToString();
            }
        }

        #endregion

        #endregion

        #region Protected Members

        internal string GetCacheReleaseCode()
        {
            return DateTime.Now.ToString().NumbersOnly();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Stores a duration in the ring, overwriting the oldest slot. TimeSpan.MaxValue empties
        /// the whole ring instead. Example: with 25 slots, the 26th sample overwrites slot 0.
        /// OnTransactionRate is raised under the lock, and handlers that read TransactionRate
        /// re-enter the lock on the same thread, which Monitor allows.
        /// </summary>
        private static void AddSample(TimeSpan newInterval, WebAnvisa instance)
        {
            lock (mobjSampleSync)
            {
                if (newInterval == TimeSpan.MaxValue)
                {
                    ClearSamples();
                }
                else
                {
                    mtsIntervalSamples[miIntervalSamplesCursor++] = newInterval;
                    if (miIntervalSamplesCursor >= mtsIntervalSamples.Length)
                        miIntervalSamplesCursor = 0;
                }

                if (OnTransactionRate != null)
                    OnTransactionRate(instance, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when the menu page has an a.menu link whose decoded, trimmed text is exactly
        /// 'Finalizar Inventário'. The result goes both to the static flag and to the cached
        /// session.
        /// </summary>
        private void CheckIfInventoryIsFinished(LoginInfo loginInfo)
        {
            var menuContent = Get(new Uri("http://sngpc.anvisa.gov.br/includes/menu.asp"), null);
            var doc = new HtmlDocument();
            doc.LoadHtml(menuContent);
            var result = 
                doc.DocumentNode
                    .CssSelect("a.menu")
                    .Any(x => WebUtility.HtmlDecode(x.InnerText).Trim() == "Finalizar Inventário");
            loginInfo.IsInventoryConfirmed = 
                _isInventoryConfirmed = result;
        }

        /// <summary>
        /// Averages the slots that do not hold TimeSpan.MaxValue. Example: 1 s and 3 s, with every
        /// other slot cleared, give 2 s. With no usable slot it returns TimeSpan.MaxValue.
        /// </summary>
        private static TimeSpan CalcInterval()
        {
            lock (mobjSampleSync)
            {
                long ticks = 0;
                var cnt = 0;
                foreach (var smp in mtsIntervalSamples)
                {
                    if (smp != TimeSpan.MaxValue)
                    {
                        ticks += smp.Ticks;
                        cnt++;
                    }
                }

                if (cnt == 0)
                    return TimeSpan.MaxValue;

                ticks /= cnt;
                var total = TimeSpan.FromTicks(ticks);
                return total;
            }
        }

        /// <summary>
        /// Copies every key into a new collection, so each worker can change its form values
        /// without touching the shared inventory inputs. A key with several values is copied as
        /// their comma-joined text.
        /// </summary>
        private NameValueCollection CloneCollection(NameValueCollection input)
        {
            var result = new NameValueCollection();
            foreach (var key in input.AllKeys) result[key] = input[key];
            return result;
        }

        /// <summary>
        /// Marks every slot empty. Called from AddSample it takes the lock a second time, which
        /// Monitor allows.
        /// </summary>
        private static void ClearSamples()
        {
            lock (mobjSampleSync)
            {
                for (var i = 0; i < mtsIntervalSamples.Length; i++)
                    mtsIntervalSamples[i] = TimeSpan.MaxValue;
            }
        }

        /// <summary>
        /// Tries up to MAX_RETRIES times and ignores every failure. It returns the first stream
        /// that decodes as an image, and after the last try throws the lost-connection error. It
        /// skips TransactionHelper, so there is no timing sample and no block-page check.
        /// </summary>
        private Image DownloadImage(Uri uri)
        {
            uri = OnSite(uri);
            for (var i = 0; i < MAX_RETRIES; i++)
                try
                {
                    var contentType = null as string;
                    return Image.FromStream(webMethods.Get(ref uri, ref contentType, null));
                }
                catch (Exception)
                {
                }

            throw new WebAnvisaException("A conexão com a ANVISA foi perdida.\nPor favor, tente novamente mais tarde.");
        }

        /// <summary>
        /// Returns one EnterpriseInfo per option of the IDPESSOAREPRESENTADA select, with the raw
        /// option text as the name. It returns an empty array when the select is missing. An option
        /// without a value attribute throws.
        /// </summary>
        private EnterpriseInfo[] ExtractCompanyId(string content)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(content);
            var selectNode = doc.DocumentNode
                .CssSelect("select[name='IDPESSOAREPRESENTADA']")
                .FirstOrDefault();

            if (selectNode == null)
            {
                return new EnterpriseInfo[] { };
            }

            return selectNode.CssSelect("option")
                .Select(node => new EnterpriseInfo {Id = node.Attributes["value"].Value, Name = node.InnerText})
                .ToArray();
        }

        /// <summary>
        /// Finds the td that holds the coInventario input and reads the inventory and confirmation
        /// codes from it. It also reads the reasons from the cboMotivoFinalizacao select and
        /// downloads every image inside that cell. Returns null when the cell is missing.
        /// </summary>
        private FinishInventoryInfo ExtractFinishInventoryInfo(HtmlDocument doc)
        {
            var parent = doc.DocumentNode.CssSelect("td")
                .FirstOrDefault(x => x.CssSelect("input[name=coInventario]").Any());
            if (parent != null)
            {
                var info = new FinishInventoryInfo();
                var inventoryCode =
                    parent.CssSelect("input[name=coInventario]")
                    .Select(x => x.Attributes["value"].Value).FirstOrDefault();
                var confirmationCode =
                    parent.CssSelect("input[name=codigoConfirmacao]")
                        .Select(x => x.Attributes["value"].Value).FirstOrDefault();
                // Options are read from the whole document, not only from the cell. Options with
                // an empty value are dropped further down.
                var options = doc.DocumentNode.CssSelect("select[name=cboMotivoFinalizacao] option")
                    .Select(x => new
                    {
                        Option = x.Attributes["value"].Value,
                        Text = x.InnerText
                    })
                    .ToArray();
                // Each src is resolved against the site root and downloaded through DownloadImage,
                // which OnSite re-roots.
                var images =
                    parent.CssSelect("img")
                        .Select(x => x.Attributes["src"].Value)
                        .Select(x => new Uri(new Uri("http://sngpc.anvisa.gov.br"), x))
                        .Select(DownloadImage)
                        .ToArray();
                // The images are drawn side by side into one bitmap whose width is their sum and
                // whose height is the largest height. Example: three 20x30 images give a 60x30
                // bitmap. A cell with no images makes Max throw.
                var totalWidth = images.Sum(x => x.Width);
                var maxHeight = images.Max(x => x.Height);
                var captcha = new Bitmap(totalWidth, maxHeight);
                var graphics = Graphics.FromImage(captcha);
                var width = 0;
                foreach (var image in images)
                {
                    graphics.DrawImageUnscaled(image, width, 0);
                    width += image.Width;
                }

                graphics.Flush();
                info.CapthaImage = captcha;
                info.InventoryCode = inventoryCode;
                info.ConfirmationCode = confirmationCode;
                info.FinishUri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmFinalizaInventario.asp?lsAcao=FINALIZAR");
                info.Options = options
                    .Where(x => !x.Option.IsEmpty())
                    .Select(x => new FinishInventoryOption {Option = x.Option.To<int>(), Text = x.Text}).ToArray();
                return info;
            }
            return null;
        }

        /// <summary>
        /// Sends a GET through TransactionHelper with keyValues as the query. The response is
        /// decoded with the given encoding, or with the helper's default when none is given.
        /// </summary>
        private String Get(Uri uri, NameValueCollection keyValues, Encoding encoding = null)
        {
            return TransactionHelper(uri, keyValues, (uriToDownload, query) =>
            {
                var contentType = string.Empty;
                return webMethods.Get(ref uriToDownload, ref contentType, query);
            }, encoding);
        }

        /// <summary>
        /// Thread-pool worker for one chemistry row. For each cell whose link opens
        /// visualizaloteinsumo, it lists the batches. Then for each allowed batch it reads the
        /// current stock, found two cells after its label. Each positive quantity becomes a
        /// ChemistryInfo with suppliers and a measure type, added to chemistryList under lock. A
        /// cell without a link is appended to the argument list, so later positions shift. Failures
        /// go to asyncException, and the finally always frees a slot.
        /// </summary>
        void GetChemistryInformationAsync(object state)
        {
            string content = null;
            try
            {
                var args = (object[]) state;
                var tdContent = (String) args[0];
                var documentNames = (List<String>) args[1];
                var manGroupList = new List<string>();

                IProgressControl importController = null;
                if (args.Length > 2)
                    importController = (IProgressControl) args[2];
                if (args.Length > 3)
                    manGroupList = (List<String>)args[3];

                foreach (Match match in tdRegex.Matches(tdContent))
                {
                    content = match.Groups["content"].Value;
                    var aTag = aRegex.Match(content);
                    if (aTag.Success)
                    {
                        var tdClick = onClickRegex.Match(aTag.Groups["attributes"].Value);
                        if (tdClick.Success)
                        {
                            var clickVal = tdClick.Groups["value"].Value;
                            if (clickVal.ToLower().IndexOf("visualizaloteinsumo") > -1)
                            {
                                var argsMatch = new List<string>();
                                foreach (Match regMatch in regSepRegex.Matches(clickVal))
                                {
                                    var result = regMatch.Groups["value"].Value;
                                    argsMatch.Add(result);
                                }

                                var inputQuery = new NameValueCollection();
                                // The onclick's quoted arguments 0 to 2 give the inventory code,
                                // the substance id and the input type. Fewer than three throw.
                                var invcode = argsMatch[0];
                                var subsCode = argsMatch[1];
                                var tpInsumo = argsMatch[2];
                                inputQuery["tpVisualizacao"] = "I";
                                inputQuery["ID_SUBSTANCIA_INSUMO"] = subsCode;
                                inputQuery["CO_INVENTARIO"] = invcode;
                                inputQuery["TP_INSUMO"] = tpInsumo;
                                // Stops early once another worker has failed. The rethrown
                                // exception is stored back into the same field unchanged.
                                if (asyncException != null)
                                    throw asyncException;
                                var lotResult = Get(
                                    new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"),
                                    inputQuery);

                                var selectMatch = selectRegex.Match(lotResult);
                                if (selectMatch.Success)
                                {
                                    foreach (
                                        Match optionMatch in optionRegex.Matches(selectMatch.Groups["content"].Value)
                                        )
                                    {
                                        var groupName =
                                            valueRegex.Match(optionMatch.Groups["attributes"].Value)
                                                .Groups["value"]
                                                .Value;
                                        if (groupName != string.Empty)
                                        {
                                            if (manGroupList.Count <= 0 || manGroupList.Contains(groupName))
                                            {
                                                // The same query is reused for the batch request:
                                                // the batch number is added and the presentation
                                                // field is left blank.
                                                inputQuery["CO_APRESENTACAO_PRODUTO"] = string.Empty;
                                                inputQuery["NU_LOTE"] = groupName;
                                                if (asyncException != null)
                                                    throw asyncException;
                                                lotResult = Get(
                                                    new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"),
                                                    inputQuery);
                                                // count is -1 until the label cell, 0 on it, and the
                                                // cell where it reaches 2 is the value, the second
                                                // cell after the label. Later cells push count past
                                                // 2, so only a repeated label produces another
                                                // value.
                                                int count = -1;
                                                foreach (Match matched in tdRegex.Matches(lotResult))
                                                {
                                                    var resultContent = matched.Groups["content"].Value;
                                                    if (resultContent.ToLower().IndexOf("quantidade estoque atual") !=
                                                        -1)
                                                        count = 0;

                                                    if (count == 2)
                                                    {
                                                        var chemInfo = new ChemistryInfo();
                                                        chemInfo.Name = HttpUtility.HtmlDecode(documentNames[0]);
                                                        chemInfo.Dcb = HttpUtility.HtmlDecode(documentNames[3]);
                                                        // Convert.ToDecimal uses the current culture. Text
                                                        // that is not a number throws, and the rest of the
                                                        // row is lost.
                                                        chemInfo.Length = Convert.ToDecimal(resultContent);

                                                        // Argument 1 holds comma-separated supplier names.
                                                        // Each name's CNPJs are cached, so FindCnpj runs
                                                        // once per name, and a CNPJ already on this
                                                        // chemistry is not added again.
                                                        foreach (var supplier in
                                                            documentNames[1].Split(','))
                                                        {
                                                            var spp = supplier.Trim();
                                                            if (!string.IsNullOrEmpty(spp))
                                                            {
                                                                string[] cnpjArray = null;

                                                                // FindCnpj runs while the cache lock is held, so
                                                                // other workers that need any supplier wait for this
                                                                // request.
                                                                lock (mobjSupplierCnpjSet)
                                                                {
                                                                    if (!mobjSupplierCnpjSet.ContainsKey(spp))
                                                                    {
                                                                        cnpjArray = FindCnpj(spp);
                                                                        mobjSupplierCnpjSet[spp] = cnpjArray;
                                                                    }
                                                                    cnpjArray = mobjSupplierCnpjSet[spp];
                                                                }
                                                                if (cnpjArray.Length > 0)
                                                                {
                                                                    foreach (var cnpj in cnpjArray)
                                                                    {
                                                                        var exists = false;
                                                                        foreach (var info in
                                                                            chemInfo.Suppliers)
                                                                        {
                                                                            if (info.Cnpj == cnpj)
                                                                            {
                                                                                exists = true;
                                                                                break;
                                                                            }
                                                                        }

                                                                        if (!exists)
                                                                        {
                                                                            chemInfo.Suppliers.Add(
                                                                                new SupplierInfo(
                                                                                    spp, cnpj));
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        chemInfo.ManufactureGroup = groupName;
                                                        // Picks the measure type from how argument 5 ends:
                                                        // 'ml' gives Mililitro, 'g' gives Grama, 'u' gives
                                                        // Unidade. Any other ending keeps the default.
                                                        if (documentNames[5].ToLower().EndsWith("ml"))
                                                            chemInfo.MeasureType = ChemistryMeasureType.Mililitro;
                                                        else if (documentNames[5].ToLower().EndsWith("g"))
                                                            chemInfo.MeasureType = ChemistryMeasureType.Grama;
                                                        else if (documentNames[5].ToLower().EndsWith("u"))
                                                            chemInfo.MeasureType = ChemistryMeasureType.Unidade;

                                                        // Batches with zero or negative stock are not
                                                        // imported.
                                                        if (chemInfo.Length > 0)
                                                        {
                                                            WriteTrace(
                                                                string.Format(
                                                                    "Insumo: {0} DCB: {1} Lote: {2} Quantidade: {3}",
                                                                    chemInfo.Name, chemInfo.Dcb,
                                                                    chemInfo.ManufactureGroup,
                                                                    chemInfo.Length));
                                                            lock (chemistryList)
                                                            {
                                                                this.chemistryList.Add(chemInfo);
                                                            }
                                                        }
                                                    }

                                                    if (count != -1)
                                                        count++;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Progress moves forward once per lot link, whether or not any
                                // batch was imported.
                                if (importController != null)
                                    ((CustomProgressControl) importController).Progress++;
                            }
                        }
                    }
                    else
                    {
                        // A cell without an anchor adds its HTML to the row's argument list, after
                        // the popup arguments.
                        documentNames.Add(content);
                    }
                }
                return;
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// Worker for VerifyMedicines. It looks up one register on the entry search and stores the
        /// form values in mobjMedicineInfos. If the register is not found, it records the
        /// register's digits as an error and warns.
        /// </summary>
        void GetInputMedicineInfoAsync(object state)
        {
            try
            {
                var m = (object[]) state;

                var regMs = (string) m[0];
                var keyValues = (NameValueCollection) m[1];

                lock (mobjMedicineInfos)
                    if (mobjMedicineInfos.ContainsKey(regMs))
                        return;

                // Registers that do not start with '1' are rejected without any request.
                if (regMs.StartsWith("1"))
                {
                    var result = new NameValueCollection();

                    var response = PostRecoverMedicineDetails(regMs, keyValues["hidCodInvent"]);
                    MountQuery(response, result);

                    // An empty or missing strCodApres means the site has no presentation for this
                    // register.
                    if (string.IsNullOrEmpty(result["strCodApres"]))
                    {
                        lock (mobjMedicineErrorList)
                        if (!mobjMedicineErrorList.Contains(CleanDots(regMs)))
                        {
                            mobjMedicineErrorList.Add(CleanDots(regMs));
                            WriteTrace(
                                string.Format("Atenção: Registro MS não encontrado ({0})",
                                    regMs));
                            if (OnWarning != null)
                                OnWarning.Invoke(string.Format("Registro MS não encontrado ({0})", regMs), string.Format("O Registro MS '{0}' não foi encontrado nos registros da ANVISA. Verifique se o registro MS está cadastrado corretamente.", regMs));

                        }
                    }
                    else
                    {
                        lock (mobjMedicineInfos)
                            mobjMedicineInfos[regMs] = result;
                    }
                }
                else
                {
                    lock (mobjMedicineErrorList)
                        if (!mobjMedicineErrorList.Contains(CleanDots(regMs)))
                            mobjMedicineErrorList.Add(CleanDots(regMs));
                    WriteTrace(
                                string.Format("Atenção: Registro MS não encontrado ({0})",
                                    regMs));
                    if (OnWarning != null)
                        OnWarning.Invoke(string.Format("Registro MS não encontrado ({0})", regMs), string.Format("O Registro MS '{0}' não foi encontrado nos registros da ANVISA. Verifique se o registro MS está cadastrado corretamente.", regMs));
                }
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// GETs the entry page with inventario=copiado and returns its first form's inputs as
        /// name/value pairs.
        /// </summary>
        private NameValueCollection GetInventoryInfo()
        {
            var response = PostRecoverInputInventoryInfo();
            var keyValues = new NameValueCollection();
            MountQuery(response, keyValues);
            return keyValues;
        }

        /// <summary>
        /// Returns the cached session for these credentials, creating one on first use. The key
        /// joins the email, the password and the CNPJ's digits with '@'.
        /// </summary>
        private LoginInfo GetLoginInfoForLogin(string email, string password, string cnpj)
        {
            var key = email + "@" + password + "@" + CleanDots(cnpj);
            LoginInfo lInfo = null;
            if (!gobjLoginInfoMap.ContainsKey(key))
                gobjLoginInfoMap[key] = new LoginInfo();

            lInfo = (LoginInfo) gobjLoginInfoMap[key];
            // A session five minutes old or more is replaced by a fresh one. The fresh one has no
            // cookies, which forces DoLogin to run a full login.
            if (DateTime.Now - lInfo.CreationDate >= TimeSpan.FromMinutes(5))
            {
                gobjLoginInfoMap.Remove(key);
                lInfo = new LoginInfo();
                gobjLoginInfoMap[key] = lInfo;
                return lInfo;
            }

            return lInfo;
        }

        /// <summary>
        /// Worker for one medicine row. For each visualizaloteproduto link it lists the batches,
        /// and for each allowed batch it reads the integer quantity. The medicine takes its name,
        /// presentation, manufacturer and register from popup arguments 0, 2, 1 and 3. Unlike
        /// chemistries, zero quantities are kept. Failures go to asyncException, and the finally
        /// always frees a slot.
        /// </summary>
        void GetMedicineInformationAsync(object state)
        {
            string content = null;
            try
            {
                var args = (object[])state;
                var tdContent = (string)args[0];
                var documentNames = (List<string>)args[1];
                // By default, GetMedicineInfo fills in the chemistry; ImportInventoryForValidation
                // passes false to skip it.
                var checkChemistry = true;
                var filterManGroup = new List<string>();
                IProgressControl importController = null;
                if (args.Length > 2)
                    importController = (IProgressControl)args[2];
                if (args.Length > 3)
                    checkChemistry = (bool)args[3];
                if (args.Length > 4)
                    filterManGroup = (List<String>)args[4];
                foreach (Match match in tdRegex.Matches(tdContent))
                {
                    content = match.Groups["content"].Value;
                    var aTag = aRegex.Match(content);
                    if (aTag.Success)
                    {
                        var tdClick = onClickRegex.Match(aTag.Groups["attributes"].Value);
                        if (tdClick.Success)
                        {
                            var clickVal = tdClick.Groups["value"].Value;
                            if (clickVal.ToLower().IndexOf("visualizaloteproduto") > -1)
                            {
                                var argsMatch = new List<string>();
                                foreach (Match regMatch in regSepRegex.Matches(clickVal))
                                {
                                    var result = regMatch.Groups["value"].Value;
                                    argsMatch.Add(result);
                                }

                                var inputQuery = new NameValueCollection();
                                var invCode = argsMatch[0];
                                var presentationCode = argsMatch[1];
                                inputQuery["tpVisualizacao"] = "P";
                                inputQuery["CO_APRESENTACAO_PRODUTO"] = presentationCode;
                                inputQuery["CO_INVENTARIO"] = invCode;
                                if (asyncException != null)
                                    throw asyncException;
                                var lotResult = Get(
                                    new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"),
                                    inputQuery);

                                var selectMatch = selectRegex.Match(lotResult);
                                if (selectMatch.Success)
                                {
                                    foreach (
                                        Match optionMatch in optionRegex.Matches(selectMatch.Groups["content"].Value)
                                        )
                                    {
                                        var attributesGroup = optionMatch.Groups["attributes"].Value;
                                        var groupName = valueRegex.Match(attributesGroup)
                                            .Groups["value"]
                                            .Value;

                                        if (groupName != string.Empty)
                                        {
                                            if (filterManGroup.Count <= 0 || filterManGroup.Contains(groupName))
                                            {
                                                // Reuses the query for the batch request, leaving
                                                // the substance field blank.
                                                inputQuery["ID_SUBSTANCIA_INSUMO"] = string.Empty;
                                                inputQuery["NU_LOTE"] = groupName;
                                                if (asyncException != null)
                                                    throw asyncException;
                                                lotResult = Get(
                                                    new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"),
                                                    inputQuery);
                                                // count becomes 3 on the label and drops to 2 on
                                                // that same cell. Example: label at 2, next cell at
                                                // 1, the cell after that at 0, and that one is the
                                                // quantity. It then goes back to -1 until the next
                                                // label.
                                                int count = -1;
                                                var tdMatches = tdRegex.Matches(lotResult);
                                                foreach (Match matched in tdMatches)
                                                {
                                                    var matchContent = matched.Groups["content"].Value;
                                                    if (
                                                            matchContent.ToLower().IndexOf("quantidade estoque atual") !=
                                                            -1)
                                                        count = 3;
                                                    if (count > 0)
                                                        count--;

                                                    if (count == 0)
                                                    {
                                                        count = -1;
                                                        var medInfo = new MedicineInfo();

                                                        medInfo.Name =
                                                            HttpUtility.HtmlDecode(documentNames[0] + " " +
                                                                                   documentNames[2]);
                                                        medInfo.Manufacturer =
                                                            HttpUtility.HtmlDecode(documentNames[1]);
                                                        medInfo.RegisterMs = HttpUtility.HtmlDecode(documentNames[3]);
                                                        medInfo.ManufactureGroup = groupName;
                                                        // Convert.ToInt32 throws on text that is not an
                                                        // integer, and the rest of the row is lost.
                                                        medInfo.Length = Convert.ToInt32(matchContent);
                                                        medInfo.Chemistry = string.Empty;

                                                        // Any failure of the public lookup is swallowed,
                                                        // leaving Chemistry empty.
                                                        if (checkChemistry)
                                                        {
                                                            try
                                                            {
                                                                var medicine = GetMedicineInfo(medInfo.RegisterMs);
                                                                medInfo.Chemistry = medicine.Chemistry;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }

                                                        WriteTrace(
                                                            string.Format(
                                                                "Med.: {0} Reg. MS: {1} Lote: {2}", medInfo.Name, medInfo.RegisterMs,
                                                                medInfo.ManufactureGroup));
                                                        lock (medicineList)
                                                        {
                                                            medicineList.Add(medInfo);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (importController != null)
                                    ((CustomProgressControl) importController).Progress++;
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        private bool IsUserLocked()
        {
            var locked = _userLockedTester?.IsLocked();
            return locked.Value;
        }

        /// <summary>
        /// Copies the static event into a local before the null check, so a handler removed in
        /// between cannot cause a call on null. The sender is null because the event is static.
        /// </summary>
        private static void InvokeOnLoginTryoutsExceeded(EventArgs e)
        {
            var handler = OnLoginTryoutsExceeded;
            if (handler != null) handler(null, e);
        }

        /// <summary>
        /// Adds every input of the first form to col under its name attribute, with its value,
        /// overwriting keys already there. A missing name or value becomes an empty string, so
        /// unnamed inputs share the empty key. A response without a form adds nothing. Every pair
        /// is also written to the trace.
        /// </summary>
        private void MountQuery(String response, NameValueCollection col)
        {
            var formMatch = formRegex.Match(response);
            var formContent = formMatch.Groups["content"].Value;
            foreach (Match inputMatch in inputRegex.Matches(formContent))
            {
                var name = string.Empty;
                var value = string.Empty;
                var nameMatch = nameRegex.Match(inputMatch.Value);
                var valueMatch = valueRegex.Match(inputMatch.Value);
                if (nameMatch.Success)
                    name = nameMatch.Groups["value"].Value;
                if (valueMatch.Success)
                    value = valueMatch.Groups["value"].Value;
                col[name] = value;
                Trace.Write(name);
                Trace.Write(" = ");
                Trace.Write(value);
                Trace.Write("\n"); 
            }
        }

        private static readonly Regex _spacesRegex = new Regex("\\s+", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Turns each run of whitespace into one space without trimming the ends. Null input
        /// throws.
        /// </summary>
        private string NormalizeSpaces(string input)
        {
            return _spacesRegex.Replace(input," ");
        }

        private string Post(Int32 maxRetries, Uri uri, NameValueCollection keyValues)
        {
            var sw = new Stopwatch();
            sw.Start();
            return TransactionHelper(uri, keyValues, (uriToDownload, query) =>
            {
                var contentType = string.Empty;
                return webMethods.Post(ref uriToDownload, ref contentType, keyValues);
            });
        }
        /// <summary>
        /// Posts the form values through TransactionHelper and returns the decoded response body.
        /// </summary>
        private string Post(Uri uri, NameValueCollection keyValues)
        {
            return Post(MAX_RETRIES, uri, keyValues);
        }

        /// <summary>
        /// Adds the fixed fields of the F-tab insert (SALVAR). It blanks the product fields that
        /// SendMedicineAsync fills, overwriting whatever the caller put there.
        /// </summary>
        private string PostInsertChemistry(NameValueCollection postQuery)
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            postQuery["hidAba"] = "F";
            postQuery["hidCodApres"] = "";
            postQuery["hidSequencia"] = "";
            postQuery["hidOpcao"] = "SALVAR";
            postQuery["inventario"] = "";
            postQuery["noComercialPr"] = "";
            postQuery["noEmpresa"] = "";
            postQuery["noApresCome"] = "";
            postQuery["noFormaFarm"] = "";
            postQuery["ProdutoNao"] = "";
            postQuery["txtRegProd"] = "";
            postQuery["txtLote"] = "";
            postQuery["txtQuantidade"] = "";
            return Post(uri, postQuery);
        }

        /// <summary>
        /// The medicine counterpart: tab D with SALVAR. It blanks the supplier and DCB fields that
        /// SendChemistry fills and sets cboTpInsumo back to 1.
        /// </summary>
        private string PostInsertMedicine(NameValueCollection postQuery)
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            postQuery["hidAba"] = "D";
            postQuery["hidEmpresa"] = "";
            postQuery["hidSubstancia"] = "";
            postQuery["hidSequencia"] = "";
            postQuery["hidOpcao"] = "SALVAR";
            postQuery["inventario"] = "";
            postQuery["noFantasia"] = "";
            postQuery["RazaoSocial"] = "";
            postQuery["noAFE"] = "";
            postQuery["EmpresaNao"] = "";
            postQuery["noAE"] = "";
            postQuery["txtCodDCB"] = "";
            postQuery["txtCNPJ"] = "";
            postQuery["txtLoteFarmacia"] = "";
            postQuery["txtQtdInsumo"] = "";
            postQuery["cboTpInsumo"] = "1";
            return Post(1, uri, postQuery);
        }

        /// <summary>
        /// Runs the entry search with hidTpCons DCB. The caller reads the result with MountQuery.
        /// </summary>
        private string PostRecoverChemistryDetails(string dcb, string codInv)
        {
            var url = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
            var keyValues = new NameValueCollection();
            keyValues["hidCodigo"] = dcb;
            keyValues["hidCodInv"] = "";
            keyValues["hidLote"] = "";
            keyValues["hidTpCons"] = "DCB";
            keyValues["hidEmpresa"] = "";
            return Post(url, keyValues);
        }

        /// <summary>
        /// Runs the entry search by CNPJ and merges the response form into the same collection that
        /// held the request. The result therefore still has hidCodigo and the other request keys,
        /// unless the form overwrote them.
        /// </summary>
        private NameValueCollection PostRecoverEnterprise(String cnpj, string codInv)
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
            var keyValues = new NameValueCollection();
            keyValues["hidCodigo"] = cnpj;
            keyValues["hidCodInv"] = codInv;
            keyValues["hidLote"] = "";
            keyValues["hidTpCons"] = "EMPRESA";
            var response = Post(uri, keyValues);
            MountQuery(response, keyValues);
            return keyValues;
        }

        /// <summary>
        /// A GET, so inventario=copiado travels in the query string.
        /// </summary>
        private String PostRecoverInputInventoryInfo()
        {
            var url = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            var keyValues = new NameValueCollection();
            keyValues["inventario"] = "copiado";
            return Get(url, keyValues, null);
        }

        /// <summary>
        /// Fetches the inventory view page, whose rows and cells the import methods and date
        /// readers scan.
        /// </summary>
        private String PostRecoverInventoryInfo()
        {
            var cacheCode = GetCacheReleaseCode();
            var url = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaInventario.asp");
            return Get(url, null, null);
        }

        /// <summary>
        /// Entry search with hidTpCons PRODUTO for one register, tied to the given inventory code.
        /// </summary>
        private string PostRecoverMedicineDetails(string registerMS, string codInv)
        {
            var url = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
            var keyValues = new NameValueCollection();
            keyValues["hidCodigo"] = registerMS;
            keyValues["hidCodInv"] = codInv;
            keyValues["hidLote"] = "";
            keyValues["hidTpCons"] = "PRODUTO";
            return Post(url, keyValues);
        }

        /// <summary>
        /// Fills only the fields the caller left unset. Callers can therefore choose hidAba and
        /// hidOpcao themselves; the defaults are tab D and EXCLUIR.
        /// </summary>
        private string PostRemove(NameValueCollection postQuery)
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            SetIfNotExists(postQuery, "hidAba", "D");
            SetIfNotExists(postQuery, "hidEmpresa", "");
            SetIfNotExists(postQuery, "hidSubstancia", "");
            SetIfNotExists(postQuery, "hidOpcao", "EXCLUIR");
            SetIfNotExists(postQuery, "inventario", "");
            SetIfNotExists(postQuery, "noFantasia", "");
            SetIfNotExists(postQuery, "RazaoSocial", "");
            SetIfNotExists(postQuery, "noAFE", "");
            SetIfNotExists(postQuery, "EmpresaNao", "");
            SetIfNotExists(postQuery, "noAE", "");
            SetIfNotExists(postQuery, "txtCodDCB", "");
            SetIfNotExists(postQuery, "txtCNPJ", "");
            SetIfNotExists(postQuery, "txtLoteFarmacia", "");
            SetIfNotExists(postQuery, "txtQtdInsumo", "");
            SetIfNotExists(postQuery, "cboTpInsumo", "1");

            return Post(uri, postQuery);
        }

        /// <summary>
        /// Lists every chemistry on the F tab and reads each row whose onmouseover opens the
        /// chemistry popup.
        /// </summary>
        private ChemistryInfo[] RecoverInputChemistries(NameValueCollection inventoryInputs)
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            var keyValues = new NameValueCollection();
            keyValues["hidAba"] = "F";
            keyValues["hidCodInvent"] = inventoryInputs["hidCodInvent"];
            keyValues["cboTpInsumo"] = "1";
            keyValues["hidtipoDeConsulta2"] = "todas";
            var response = Post(uri, keyValues);
            // This text means the site has no inventory open for editing. The export cannot
            // continue, so it throws.
            if (response.ToLower().IndexOf("inventário não disponível para edição") != -1)
            {
                throw new WebAnvisaException(
                    "Crie um novo inventário no site do SNGPC (http://sngpc.anvisa.gov.br) antes de envia-lo para a ANVISA.");
            }

            // The site offers to replace an existing inventory. The export goes on only if a
            // handler sets Yes.
            if (response.ToLower().IndexOf("deseja cadastrar um novo inventário ou permanecer com o existente?") != -1)
            {
                var e = new ChoiceArgs();
                if (OnOverwriteInventoryChoice != null)
                    OnOverwriteInventoryChoice(this, e);
                if (!e.Yes)
                {
                    throw new WebAnvisaException("Processo de envio do inventário cancelado pelo usuário.");
                }
            }

            List<ChemistryInfo> result = new List<ChemistryInfo>();
            foreach (Match match in trRegex.Matches(response))
            {
                var mouse = onMouseOverRegex.Match(match.Groups["attributes"].Value);
                if (mouse.Success)
                {
                    var mouseData = mouse.Groups["value"].Value;
                    var documents = new List<string>();
                    foreach (Match docMatch in regSepRegex.Matches(mouseData))
                    {
                        var doc = docMatch.Groups["value"].Value;
                        documents.Add(doc);
                    }


                    if (mouseData.ToLower().IndexOf("abrepopupinsumo") > -1)
                    {
                        var contentMatch = match.Groups["content"].Value;

                        foreach (Match tdMatch in tdRegex.Matches(contentMatch))
                        {
                            var match1 = tdMatch.Groups["content"].Value;
                            // The list starts with the quoted popup arguments. Each cell then adds
                            // either the first argument of its onclick or its trimmed text. A cell
                            // whose onclick has no such argument adds nothing, which shifts the
                            // later positions.
                            var onClickMatch = onClickRegex.Match(match1);
                            if (onClickMatch.Success)
                            {
                                var onClickValue = onClickMatch.Groups["value"].Value;
                                var sequenceMatch = hidSeqSepRegex.Match(onClickValue);
                                if (sequenceMatch.Success)
                                {
                                    var sequenceValue = sequenceMatch.Groups["value"].Value;
                                    documents.Add(sequenceValue);
                                }
                            }
                            else
                                documents.Add(match1.Trim());
                        }

                        {
                            // Positions 0, 1, 4, 5, 7 and 8 give the name, the supplier name (with
                            // no CNPJ), the sequence, the DCB, the batch and the quantity. Fewer
                            // than nine entries throw.
                            var chemInfo = new ChemistryInfo();
                            chemInfo.Name = documents[0];
                            chemInfo.Suppliers.Add(new SupplierInfo(documents[1], string.Empty));
                            chemInfo.Dcb = documents[5];
                            chemInfo.ManufactureGroup = documents[7];
                            chemInfo.Sequence = Convert.ToInt64(documents[4]);
                            chemInfo.ParseLength(documents[8]);
                            result.Add(chemInfo);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Lists every medicine in the inventory with a GET and reads each row whose onmouseover
        /// opens the medicine popup. The list is built the same way as in RecoverInputChemistries.
        /// </summary>
        private MedicineInfo[] RecoverInputMedicines()
        {
            var uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
            var keyValues = new NameValueCollection();
            keyValues["hidTipoDeConsulta"] = "todas";
            var response = Get(uri, keyValues, null);
            if (response.ToLower().IndexOf("inventário não disponível para edição") != -1)
            {
                throw new WebAnvisaException(
                    "Crie um novo inventário no site do SNGPC (http://sngpc.anvisa.gov.br) antes de envia-lo para a ANVISA.");
            }

            if (response.ToLower().IndexOf("deseja cadastrar um novo inventário ou permanecer com o existente?") != -1)
            {
                var e = new ChoiceArgs();
                if (OnOverwriteInventoryChoice != null)
                    OnOverwriteInventoryChoice(this, e);
                if (!e.Yes)
                {
                    throw new WebAnvisaException("Processo de envio do inventário cancelado pelo usuário.");
                }
            }

            List<MedicineInfo> result = new List<MedicineInfo>();
            foreach (Match match in trRegex.Matches(response))
            {
                Match mouse = onMouseOverRegex.Match(match.Groups["attributes"].Value);
                if (mouse.Success)
                {
                    string mouseData = mouse.Groups["value"].Value;
                    var documents = new List<string>();
                    foreach (Match docMatch in regSepRegex.Matches(mouseData))
                    {
                        var doc = docMatch.Groups["value"].Value;
                        documents.Add(doc);
                    }


                    if (mouseData.ToLower().IndexOf("abrepopupmedicamento") > -1)
                    {
                        var contentMatch = match.Groups["content"].Value;
                        foreach (Match tdMatch in tdRegex.Matches(contentMatch))
                        {
                            var match1 = tdMatch.Groups["content"].Value;
                            var onClickMatch = onClickRegex.Match(match1);
                            if (onClickMatch.Success)
                            {
                                var onClickValue = onClickMatch.Groups["value"].Value;
                                var sequenceMatch = hidSeqSepRegex.Match(onClickValue);
                                if (sequenceMatch.Success)
                                {
                                    var sequenceValue = sequenceMatch.Groups["value"].Value;
                                    documents.Add(sequenceValue);
                                }
                            }
                            else
                                documents.Add(match1.Trim());
                        }

                        {
                            // Positions 0 and 2 form the name, 1 is the manufacturer, 4 the batch,
                            // 5 the sequence, 6 the register and 9 the quantity. Fewer than ten
                            // entries, or a value that is not a number, throw.
                            var medInfo = new MedicineInfo();
                            medInfo.Length = Convert.ToInt32(documents[9]);
                            medInfo.ManufactureGroup = documents[4];
                            medInfo.Manufacturer = documents[1];
                            medInfo.Name = documents[0].Trim() + " " + documents[2].Trim();
                            medInfo.RegisterMs = documents[6];
                            medInfo.Sequence = Convert.ToInt64(documents[5]);
                            result.Add(medInfo);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Deletes each chemistry in a worker that gets its own copy of the inventory form values.
        /// It uses the same limit, wait and rethrow pattern as the import.
        /// </summary>
        private void RemoveChemistries(ChemistryInfo[] chemistries, NameValueCollection inventoryInputs)
        {
            lock (this)
            {
                asyncException = null;
                foreach (var chemistry in chemistries)
                {
                    while (downloadCounter > CONNECTION_COUNT)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null) break;
                    var clonedCollection = CloneCollection(inventoryInputs);
                    Interlocked.Increment(ref downloadCounter);
                    ThreadPool.QueueUserWorkItem(RemoveChemistryAsync, new object[] {chemistry, clonedCollection});
                }

                while (downloadCounter > 0)
                {
                    downloadEvent.WaitOne();
                }

                if (asyncException != null) throw asyncException;
            }
        }

        /// <summary>
        /// Overwrites the copied inventory values with the F-tab delete request: EXCLUIR, the row's
        /// Sequence as hidSequencia, and every entry field blank. It then posts through PostRemove,
        /// which does not overwrite these values.
        /// </summary>
        private void RemoveChemistryAsync(object state)
        {
            try
            {
                var m = (object[]) state;

                var medInfo = (ChemistryInfo) m[0];
                var keyValues = (NameValueCollection) m[1];


                keyValues["hidAba"] = "F";
                keyValues["hidOpcao"] = "EXCLUIR";
                keyValues["cboTpInsumo"] = "1";
                keyValues["hidtipoDeConsulta2"] = "primeiraPagina";
                keyValues["hidCodApres"] = "";
                keyValues["ProdutoNao"] = "";
                keyValues["noComercialPr"] = "";
                keyValues["noEmpresa"] = "";
                keyValues["strAprComer"] = "";
                keyValues["noFormaFarm"] = "";
                keyValues["txtRegProd"] = "";
                keyValues["txtLote"] = "";
                keyValues["txtQuantidade"] = "";
                keyValues["hidSequencia"] = medInfo.Sequence.ToString();
                keyValues["hidCodApres"] = "";
                keyValues["hidEmpresa"] = "";
                keyValues["hidSubstancia"] = "";
                keyValues["inventario"] = "";
                keyValues["noComercialPr"] = "";
                keyValues["noEmpresa"] = "";
                keyValues["noApresCome"] = "";
                keyValues["noFormaFarm"] = "";
                keyValues["ProdutoNao"] = "";
                keyValues["noFantasia"] = "";
                keyValues["RazaoSocial"] = "";
                keyValues["noAFE"] = "";
                keyValues["EmpresaNao"] = "";
                keyValues["noAE"] = "";
                keyValues["txtRegProd"] = "";
                keyValues["txtLote"] = "";
                keyValues["txtQuantidade"] = "";
                keyValues["txtCodDCB"] = "";
                keyValues["txtCNPJ"] = "";
                keyValues["txtLoteFarmacia"] = "";
                keyValues["txtQtdInsumo"] = "";
                keyValues["txtNumPagina2"] = "";
                keyValues["hidAcao2"] = "";
                keyValues["hidPaginaAnterior2"] = "";
                keyValues["hidProximaPagina2"] = "";
                keyValues["hidpaginaSelecionada2"] = "";

                PostRemove(keyValues);
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// Blanks the product fields and sets the row's Sequence. PostRemove adds the rest,
        /// including tab D and EXCLUIR, unless the copied form already has them.
        /// </summary>
        private void RemoveMedicineAsync(object state)
        {
            try
            {
                var m = (object[]) state;

                var medInfo = (MedicineInfo) m[0];
                var keyValues = (NameValueCollection) m[1];

                keyValues["hidCodApres"] = "";
                keyValues["ProdutoNao"] = "";
                keyValues["noComercialPr"] = "";
                keyValues["noEmpresa"] = "";
                keyValues["strAprComer"] = "";
                keyValues["noFormaFarm"] = "";
                keyValues["txtRegProd"] = "";
                keyValues["txtLote"] = "";
                keyValues["txtQuantidade"] = "";
                keyValues["hidSequencia"] = medInfo.Sequence.ToString();

                PostRemove(keyValues);
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// Deletes each medicine in a worker that gets its own copy of the inventory form values,
        /// with the usual limit, wait and rethrow.
        /// </summary>
        private void RemoveMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
        {
            lock (this)
            {
                asyncException = null;
                foreach (var medInfo in medicines)
                {
                    while (downloadCounter > CONNECTION_COUNT)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null) break;
                    var clonedCollection = CloneCollection(inventoryInputs);
                    Interlocked.Increment(ref downloadCounter);
                    ThreadPool.QueueUserWorkItem(RemoveMedicineAsync, new object[] {medInfo, clonedCollection});
                }

                while (downloadCounter > 0)
                {
                    downloadEvent.WaitOne();
                }

                if (asyncException != null) throw asyncException;
            }
        }

        private string RemoveTags(string input)
        {
            string result = input;
            while (tagRegex.IsMatch(result))
            {
                var match = tagRegex.Match(result);

                result = result.Remove(match.Index, match.Length);
            }

            return result;
        }

        /// <summary>
        /// Drops the day and time, so any moment in a month maps to the first day of that month at
        /// midnight.
        /// </summary>
        DateTime StartOfMonth(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, 1);
        }

        /// <summary>
        /// Inserts each chemistry in a worker that gets its own copy of the inventory form values,
        /// with the usual limit, wait and rethrow.
        /// </summary>
        private void SendChemistries(ChemistryInfo[] chemistries, NameValueCollection inventoryInputs)
        {
            lock (this)
            {
                asyncException = null;
                foreach (var chemistry in chemistries)
                {
                    while (downloadCounter > CONNECTION_COUNT)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null) break;
                    var clonedCollection = CloneCollection(inventoryInputs);
                    Interlocked.Increment(ref downloadCounter);
                    ThreadPool.QueueUserWorkItem(SendChemistryAsync,
                        new object[] {chemistry, clonedCollection});
                }

                while (downloadCounter > 0)
                {
                    downloadEvent.WaitOne();
                }

                if (asyncException != null) throw asyncException;
            }
        }

        /// <summary>
        /// Builds the insert from the lookups made while checking. The DCB entry gives strIdSubsta
        /// and the supplier entry gives the company fields; a missing entry in either throws
        /// KeyNotFoundException. Success is recognised only by the confirmation text, and anything
        /// else throws.
        /// </summary>
        private void SendChemistry(string dcb, String manGroup, ChemistryMeasureType measureType, decimal length, string cnpj, NameValueCollection inventoryInputs)
        {
            var output = mobjChemistryInfoByDcb[dcb.ToLower().Trim()];

            inventoryInputs["hidSubstancia"] = output["strIdSubsta"];
            // The measure type's numeric value is posted as the input type.
            inventoryInputs["cboTpInsumo"] = Convert.ToInt32(measureType).ToString();
            var supplierInfo = mobjSupplierInfoByCnpj[CleanDots(cnpj)];

            inventoryInputs["noFantasia"] = supplierInfo["strNomFanta"];
            inventoryInputs["RazaoSocial"] = supplierInfo["strRazSocia"];
            inventoryInputs["noAFE"] = supplierInfo["strNumerAFE"];
            inventoryInputs["noAE"] = supplierInfo["strNumeroAE"];
            inventoryInputs["hidEmpresa"] = supplierInfo["strIdeEmpre"];
            inventoryInputs["EmpresaNao"] = supplierInfo["strTemEmpre"];
            inventoryInputs["txtCodDCB"] = dcb;
            inventoryInputs["txtCNPJ"] = cnpj;
            inventoryInputs["txtLoteFarmacia"] = manGroup;
            // Writes at least one and at most four decimals in the current culture. Example: 2
            // becomes '2.0' or '2,0', and 2.5 becomes '2.5' or '2,5'.
            var ni = CultureInfo.CurrentCulture.NumberFormat;
            inventoryInputs["txtQtdInsumo"] = length.ToString( "0.0###", ni);
            var result = PostInsertChemistry(inventoryInputs);
            if (result.ToLower().IndexOf("item incluído no inventário com sucesso") == -1)
            {
                throw new WebAnvisaException("Erro ao tentar inserir insumo.");
            }
        }

        /// <summary>
        /// Worker around SendChemistry. It reads the chemistry and the copied form values, and
        /// stores any failure in asyncException.
        /// </summary>
        private void SendChemistryAsync(object state)
        {
            try
            {
                var m = (object[]) state;

                var chemInfo = (ChemistryInfo) m[0];
                var keyValues = (NameValueCollection) m[1];

                SendChemistry(chemInfo.Dcb, chemInfo.ManufactureGroup, chemInfo.MeasureType, chemInfo.Length, chemInfo.Cnpj, keyValues);
                // The trace uses the invariant culture's number format, while the posted value
                // uses the current culture.
                var ni = CultureInfo.GetCultureInfo("").NumberFormat;
                WriteTrace(string.Format("Inserindo Insumo: {0} Qtde.: {1} ({2}).", chemInfo.Name, chemInfo.Length.ToString("0.0###", ni), chemInfo.MeasureType));
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// Skips medicines whose register has no stored search result. Those are the ones
        /// VerifyMedicines could not find. Medicines that are not inserted are picked up again by
        /// the resend loop in ExportInventoryProducts.
        /// </summary>
        private void SendMedicineAsync(object state)
        {
            try
            {
                var m = (object[]) state;

                var medInfo = (MedicineInfo) m[0];
                var keyValues = (NameValueCollection) m[1];

                // Reads mobjMedicineInfos without its lock. At this point no worker is writing to
                // it.
                if (!mobjMedicineInfos.ContainsKey(medInfo.RegisterMs))
                    return;

                var output = mobjMedicineInfos[medInfo.RegisterMs];

                keyValues["hidCodApres"] = output["strCodApres"];
                keyValues["ProdutoNao"] = output["strTemProdu"];
                keyValues["noComercialPr"] = output["strNomProdu"];
                keyValues["noEmpresa"] = output["strNomEmpre"];
                keyValues["strAprComer"] = output["strAprComer"];
                keyValues["noFormaFarm"] = output["strForFarma"];
                keyValues["txtRegProd"] = medInfo.RegisterMs.ToUpper().Trim();
                keyValues["txtLote"] = medInfo.ManufactureGroup.Trim();
                keyValues["txtQuantidade"] = medInfo.Length.ToString();

                PostInsertMedicine(keyValues);
                WriteTrace(string.Format("Inserindo Med.: {0} Qtde.: {1} Lote: {2}.",output["strNomProdu"],medInfo.Length,medInfo.ManufactureGroup));
            }
            catch(WebException)
            {
            }
            catch (Exception e)
            {
                asyncException = e;
            }
            finally
            {
                Interlocked.Decrement(ref downloadCounter);
                downloadEvent.Set();
            }
        }

        /// <summary>
        /// Unlike the other fan-outs, this calls SendMedicineAsync directly on the current thread,
        /// so medicines are sent one at a time. The counter and event are still updated, so the
        /// wait loops pass straight through. The event may be left set for the next fan-out.
        /// </summary>
        private void SendMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
        {
            lock (this)
            {
                asyncException = null;
                foreach (var medInfo in medicines)
                {
                    while (downloadCounter > CONNECTION_COUNT)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null) break;
                    var clonedCollection = CloneCollection(inventoryInputs);
                    // A plain increment is enough here, because the matching decrement happens on
                    // this same thread.
                    downloadCounter++;
                    SendMedicineAsync(new object[] {medInfo, clonedCollection});
                }

                while (downloadCounter > 0)
                {
                    downloadEvent.WaitOne();
                }

                if (asyncException != null) throw asyncException;
            }
        }

        /// <summary>
        /// A key that is present but holds null counts as unset.
        /// </summary>
        private void SetIfNotExists(NameValueCollection dictionary, String key, String value)
        {
            if (dictionary == null) throw new ArgumentNullException("dictionary");
            if (dictionary[key] == null) dictionary[key] = value;
        }

        private void SleepRandomized(Int32 fixedMiliseconds, Int32 varMiliseconds)
        {
            const string url = "http://www.google.com.br";
            var webClient = new WebClient();
            webClient.DownloadString(url);
            var generator = new Random();
            Thread.Sleep(fixedMiliseconds + generator.Next(varMiliseconds));
        }

        /// <summary>
        /// The SNGPC site's pages are reached at the address of the "Caldazo.Sngpc.App.Anvisa.WebAnvisa"
        /// setting, which stands for http://sngpc.anvisa.gov.br/.
        /// </summary>
        private static Uri OnSite(Uri uri)
        {
            // Only requests to the SNGPC host are re-rooted. Path and query are kept, and scheme,
            // host and port come from the setting. A missing setting makes the Uri constructor
            // throw.
            if (uri.Host != "sngpc.anvisa.gov.br")
                return uri;
            return new Uri(new Uri(ConfigurationManager.AppSettings["Caldazo.Sngpc.App.Anvisa.WebAnvisa"]), uri.PathAndQuery);
        }

        /// <summary>
        /// Every Get and Post passes through here. The URI is re-rooted by OnSite, func is called
        /// up to MAX_RETRIES times with no pause, and the first response stream is read in full
        /// with the given encoding. After the last try it throws the lost-connection error. The
        /// finally reports the elapsed time of all tries to the status service and to the sample
        /// ring, even when the request failed.
        /// </summary>
        private String TransactionHelper(Uri uri, NameValueCollection keyValues,
            Func<Uri, NameValueCollection, Stream> func, Encoding encoding = null)
        {
            uri = OnSite(uri);
            // Responses are decoded as UTF-7 unless the caller passes an encoding.
            encoding = encoding ?? Encoding.UTF7;
            var sw = new Stopwatch();
            sw.Start();
            try
            {
                for (var i = 0; i < MAX_RETRIES; i++)
                {
                    var uri2Report = new Uri(uri.AbsoluteUri);

                    try
                    {
                        Trace.WriteLine("-> "+ uri2Report);
                        var st = func(uri, keyValues);
                        // The stopwatch stops at the first response. The sample therefore covers
                        // the failed tries plus the successful request, but not the reading of the
                        // body.
                        sw.Stop();
                        using (var sr = new StreamReader(st, encoding))
                        {
                            Trace.WriteLine(sw.Elapsed +" - " + uri2Report);
                            var result = sr.ReadToEnd();
                            // The whole body is checked for the block-page and no-profile texts
                            // before it is returned.
                            if (ATTACK_DETECTED_REGEX.IsMatch(result))
                            {
                                _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.AttackDetected);
                                throw new WebAnvisaAttackDetectedException();
                            }
                            if (NO_PROFILE_DETECTED_REGEX.IsMatch(result))
                            {
                                throw new WebAnvisaLoginCorruptedException();
                            }
                            Trace.WriteLine(sw.Elapsed +" - " + uri2Report);
                            return result;
                        }
                    }
                    catch (Exception e) when (e is AttackDetectedOnAnvisaException || e is WebAnvisaAttackDetectedException || e is WebAnvisaLoginCorruptedException)
                    {
                        // These errors are shown and rethrown at once, because retrying the same
                        // request would hit the same block or session state.
                        MessageProvider.Instance.ShowMessage(MessageIcon.Error,e.Message, null, 
                            MessageProvider.MessageStreamTypes.RegistryInput);
                        throw;
                    }
                    catch (WebAnvisaWrongLoginException e)
                    {
                        MessageProvider.Instance.ShowMessage(MessageIcon.Error, e.Message, null,
                            MessageProvider.MessageStreamTypes.RegistryInput);
                        throw;
                    }
                    catch (WebException e)
                    {
                        // For an HTTP error with a response, its body is traced before the next
                        // try.
                        if (e.Response == null)
                        {
                            Trace.WriteLine(e.ToString());
                        }
                        else
                        {
                            using (var tr2 = new StreamReader(e.Response.GetResponseStream()))
                            {
                                var result = tr2.ReadToEnd();
                                Trace.WriteLine(e.Message + "\r\n\r\n" + result);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.ToString());
                    }
                }


                // Reached only when all MAX_RETRIES tries failed with errors that can be retried.
                throw
                    new WebAnvisaException(
                        "A conexão com a ANVISA foi perdida.\nPor favor, tente novamente mais tarde.");
            }
            finally
            {
                // Runs on every path, so a failed request still adds its time, including the time
                // spent on all retries.
                _connectionStatusService.PutTransactionInterval(sw.Elapsed);
                AddSample(sw.Elapsed, this);
            }
        }

        /// <summary>
        /// Rebuilds the pending list. It keeps only the medicines with no IsSimilarSimple match
        /// among the registered ones and whose register digits are not in the error list. The ref
        /// parameter receives the new list. Example: pending A, B and C, with A registered and C's
        /// register unknown, leaves only B.
        /// </summary>
        private void VerifyExportAndMerge(MedicineInfo[] registeredMedicines, ref List<MedicineInfo> medicinesToInsertList)
        {
            var ret = new List<MedicineInfo>();

            while (medicinesToInsertList.Count > 0)
            {
                var valid = false;
                foreach (var medicineInfo1 in registeredMedicines)
                {
                    if (medicinesToInsertList[0].IsSimilarSimple(medicineInfo1))
                    {
                        valid = true;
                        break;
                    }
                }
                // Unknown registers count as done, so the resend loop does not keep trying
                // medicines the site will never accept.
                if (mobjMedicineErrorList.Contains(CleanDots(medicinesToInsertList[0].RegisterMs)))
                {
                    valid = true;
                }

                if (!valid)
                {
                    ret.Add(medicinesToInsertList[0]);
                }
                medicinesToInsertList.RemoveAt(0);
            }
            
            medicinesToInsertList = ret;
        }

        /// <summary>
        /// Clears the previous lookups and queues one GetInputMedicineInfoAsync per medicine,
        /// passing the register and a copy of the inventory values. It uses the usual limit, wait
        /// and rethrow. Duplicate registers are queued more than once.
        /// </summary>
        private void VerifyMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
        {
            try
            {
                lock (this)
                {
                    mobjMedicineInfos.Clear();
                    asyncException = null;
                    foreach (var medInfo in medicines)
                    {
                        while (downloadCounter > CONNECTION_COUNT)
                        {
                            downloadEvent.WaitOne();
                        }

                        if (asyncException != null) break;
                        Interlocked.Increment(ref this.downloadCounter);
                        var clonedCollection = CloneCollection(inventoryInputs);
                        ThreadPool.QueueUserWorkItem(GetInputMedicineInfoAsync,
                            new object[] {medInfo.RegisterMs, clonedCollection});
                    }

                    while (downloadCounter > 0)
                    {
                        downloadEvent.WaitOne();
                    }

                    if (asyncException != null) throw asyncException;
                }
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Raises OnTrace when a handler is attached. Worker threads call this, so handlers can run
        /// on those threads.
        /// </summary>
        private void WriteTrace(string trace)
        {
            if (OnTrace != null)
                OnTrace(trace);
        }

        /// <summary>
        /// Time of the last MAX_LOGIN_TRYOUT breach, set in the login failure handler.
        /// </summary>
        private static DateTime _lastLoginExceeded = DateTime.MinValue;

        #endregion
    }
}
