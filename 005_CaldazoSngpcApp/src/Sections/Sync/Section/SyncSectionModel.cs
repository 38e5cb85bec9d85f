using System.Collections.Generic;
using System.Linq;
using Caldazo.Sngpc.App.Sections.Sync.Items;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Utils.DataRows;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
    /// <summary>
    /// Esta classe representa a Section Sync Model
    /// </summary>
    internal class SyncSectionModel : ISyncSectionModel
    {
        /// <summary>
        /// Configuracoes gerais
        /// </summary>
        [Inject]
        private IGeneralConfigService _generalConfigService;

        /// <summary>
        /// Construtor para resolver a injeção de dependência.
        /// </summary>
        public SyncSectionModel()
        {
            // Fills the injected fields such as _generalConfigService, which SelectMessages needs.
            IoC.I.Solve(this);
        }

        /// <summary>
        /// Este método faz a busca das mensagens
        /// </summary>
        public IEnumerable<TopMessageItem> SelectMessages()
        {
            // Only the first table of the returned DataSet is read, and each row is mapped to a
            // TopMessageItemModel; an empty table yields an empty list.
            IEnumerable<TopMessageItemModel> topMessages = TopMessage.SelectAllToGridView().Tables[0].Rows.Cast<System.Data.DataRow>()
                .To<TopMessageItemModel>();
            if (_generalConfigService.Config.ImportTopMessagesFromThisCompanyOnly)
            {
                var thisCompanyCnpj = CurrentDrugstore.Instance.Cnpj;
                // Exact string equality on Cnpj, so messages whose tax number differs in
                // formatting are dropped. ToArray forces the filter to run now.
                topMessages = topMessages.Where(model => model.Cnpj == thisCompanyCnpj).ToArray();
            }
            return topMessages.Select(x => new TopMessageItem(x)).ToArray();
        }
    }
}
