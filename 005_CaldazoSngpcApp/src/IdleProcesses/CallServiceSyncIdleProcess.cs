/*
 * Polls a remote call service for this license's support calls and compares each call's status
 * with the statuses saved in the application registry at the previous poll. When a call is new or
 * has changed, and its status is 2, it shows a notification with a link to the call list. The
 * saved statuses are a string of "id,status;" pairs, parsed by regex and rewritten after every
 * poll. DoProcess does nothing until _nextVerifyDate has passed. SendProductSync only enqueues
 * items under a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Notification;
using Caldazo.Psicotropicos.Lib.Entities;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.CallService;
using Caldazo.Sngpc.App.Validation;
using IoC;
using IoC.Attributes;
using SoftwareERP.Lib.Security;
using Convert = SoftwareERP.Lib.Util.Convert;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class CallServiceSyncIdleProcess : SingletonPattern<CallServiceSyncIdleProcess>, IIdleProcess
    {
        public const string Name = "CallServiceSyncIdleProcess";
        /// <summary>
        /// For example, "12,1;34,2;" parses to 12 → 1 and 34 → 2. A pair without its trailing ';'
        /// is not matched.
        /// </summary>
        private static readonly Regex _CALL_ID_REGEX = new Regex(@"(?<callId>[0-9]+)\,(?<status>[0-9]+);");

        private readonly Queue<ProductSync> _queue = new Queue<ProductSync>();

        [InjectAttribute]
        private INotificationService _notificationService;

        /// <summary>
        /// Set to the construction time, so the first DoProcess call afterwards passes the check
        /// and polls at once.
        /// </summary>
        private DateTime _nextVerifyDate = DateTime.Now;

        public CallServiceSyncIdleProcess()
        {
            IoC.I.Solve(this);
        }

        #region IIdleProcess Members

        public void DoProcess()
        {
            if (_nextVerifyDate < DateTime.Now)
            {
                var callService = new CallService.CallService();
                DataSet customerCalls = callService.GetCustomerCalls(Validator.Instance.Email, Validator.Instance.LicenseID);

                // Status dos chamados na ultima verificacao
                String registryList = AppRegistry.Instance.CallServiceList;
                Dictionary<String, String> cachedList = _CALL_ID_REGEX.Matches(registryList)
                                                                    .Cast<Match>()
                                                                    .ToDictionary(match => match.Groups["callId"].Value, match => match.Groups["status"].Value);

                foreach (DataRow callRow in customerCalls.Tables[0].Rows)
                {
                    var callId = callRow["id"].To<String>();
                    var status = callRow["status"].To<Int32>();

                    // Se a chave nao existe (novo chamado) ou se houve mudancas de status
                    if (!cachedList.ContainsKey(callId) || status != cachedList[callId].To<Int32>())
                    {
                        // Se o chamado ganhou uma resposta
                        if (status == 2)
                        {
                            // Email and license ID are encrypted with RijnDaelEncryption under a
                            // key constant and URL-encoded, and the result becomes the link's key
                            // parameter. The link action opens it in a browser.
                            var queryString = HttpUtility.UrlEncode(RijnDaelEncryption.Encrypt(Convert.CollectionToString(new NameValueCollection
                            {
                                {"Email", Validator.Instance.Email},
                                {"LicenseID", Validator.Instance.LicenseID.ToString()}
                            }, false), SoftwareERP.Lib.Constants.PUBLIC_KEY));
                            var url = "http://www.callservice.example/Ore/Customer/CallService/Default.aspx?key=" + queryString;

                            _notificationService.ShowGeneric($"O seu chamado n. {callId} foi respondido.", new GenericNotificationOptions { State = url, LinkText = "Visualizar Chamados", LinkAction = o =>
                            {
                                var link = o.ToString();
                                new IoC.D<IExternalAppsService>(false).Ref.StartOnBrowser(link);
                            } });
                        }
                    }

                    // Every returned call is written back to the cache. Calls the service no
                    // longer returns stay in the cache, because entries are never removed.
                    cachedList[callId] = status.To<String>();
                }

                // Sobrescreve a configuracao
                registryList = String.Empty;
                // Aggregate without a seed throws on an empty sequence, which is why it only runs
                // when the cache has entries.
                if (cachedList.Any()) registryList = cachedList.Select(pair => String.Format("{0},{1};", (object)pair.Key, (object)pair.Value)).Aggregate((a, b) => a + b);

                AppRegistry.Instance.CallServiceList = registryList;

                // Se tem algo novo, entao espera 1/3 horas de novo. Caso contrario 2 horas.
                _nextVerifyDate = customerCalls.Tables[0].Rows.Count > 0 ? DateTime.Now.AddMinutes(20) : DateTime.Now.AddHours(2);
            }
        }

        public bool CanAbort
        {
            get { return true; }
        }

        #endregion

        public void SendProductSync(ProductSync productSync)
        {
            lock (_queue)
            {
                _queue.Enqueue(productSync);
            }
        }
    }
}
