using System.Configuration;
using System.Data;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Cloud;
using Caldazo.Psicotropicos.Lib.Data.Entities;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC;
using IoC.Attributes;
using RestSharp;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    /// <summary>
    /// Envia ao servidor do fabricante (endereço na configuração "Caldazo.Sngpc.App.SngpcCloud") os
    /// dados desta drogaria para o acesso pela nuvem: o estado do servidor e os perfis de acesso
    /// (ACCESS_PROFILE). True quando o servidor os guardou.
    /// </summary>
    [DependencyForSetup(typeof(ISngpcCloudService), "caldazo.sngpc.release")]
    public class SngpcCloudService : ISngpcCloudService
    {
        [Inject]
        private ICurrentConfig _currentConfig;

        public SngpcCloudService()
        {
            I.Solve(this);
        }

        public bool SyncCloudInfo()
        {
            var serverData = new ServerData
            {
                Status = ServerStatus.OnLine,
                AccessProfiles = DataObjectRow.DataSource("SELECT ID, DESCRIPTION, PREFIX_WORD FROM ACCESS_PROFILE").Tables[0].Rows.Cast<DataRow>()
                    .Select(row => new AccessProfile
                    {
                        Id = System.Convert.ToInt64(row["ID"]),
                        Description = row["DESCRIPTION"] as string,
                        PrefixWord = row["PREFIX_WORD"] as string
                    }).ToList()
            };

            var client = new RestClient(ConfigurationManager.AppSettings["Caldazo.Sngpc.App.SngpcCloud"]);
            var request = new RestRequest("servers/{customer}", Method.POST);
            request.AddUrlSegment("customer", _currentConfig.CustomerId.ToString());
            request.AddJsonBody(serverData);

            return client.Execute(request).IsSuccessful;
        }
    }
}
