using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Domain.API;
using Caldazo.Sngpc.App.Singleton;
using IoC;
using IoC.Attributes;
using CheckMedicineInfos = Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo.CheckMedicineInfos;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    /// <summary>
    /// Os serviços da Caldazo para o inventário: a finalização e a importação do inventário no site
    /// do SNGPC (WebAnvisa, entrando com os dados de acesso da drogaria), os produtos da base da
    /// Caldazo (web service de produtos) e a conferência de medicamentos (SngpcApi).
    /// </summary>
    [DependencyForSetup(typeof(ICaldazoService), "caldazo.sngpc.release")]
    public class CaldazoService : ICaldazoService
    {
        [Inject]
        private IAnvisaService _anvisaService;

        [Inject]
        private IExternalAppsService _externalAppsService;

        private readonly WebAnvisa _webAnvisa = new WebAnvisa();

        public CaldazoService()
        {
            I.Solve(this);
        }

        /// <summary>
        /// O medicamento de registro MS na base de produtos da Caldazo; null quando ela não o tem.
        /// </summary>
        public ProductInfo FindProduct(string regMs)
        {
            var service = new PsicoWebService.Psicotropicos();
            var medicines = service.GetMedicineList(0, (int)service.GetMedicineCount(), 1).Tables[0];
            var row = medicines.Rows.Cast<DataRow>().FirstOrDefault(x => Convert.ToString(x["register_ms"]).NumbersOnly() == regMs.NumbersOnly());
            if (row == null)
                return null;

            return new ProductInfo
            {
                Name = Convert.ToString(row["name"]),
                ManufactureName = Convert.ToString(row["manufacture_name"]),
                MsRegister = regMs,
                ProductType = 0
            };
        }

        public FinishInventoryInfo RetrieveFinishInventoryInfo()
        {
            Login();
            return _webAnvisa.RetrieveFinishInventoryInfo();
        }

        /// <summary>
        /// Os dados da página de finalização do inventário (imagem de confirmação, códigos,
        /// motivos); o inventário já finalizado no SNGPC não tem o que finalizar.
        /// </summary>
        public InventoryFinalizationInfo GetInventoryFinalizationInfo()
        {
            Login();
            if (_webAnvisa.IsInventoryFinalized())
                throw new InventoryAlreadyFinalizedException();

            var info = _webAnvisa.BeginFinishInventory();
            if (info == null)
                throw new InventoryAlreadyFinalizedException();

            return new InventoryFinalizationInfo
            {
                CapthaImage = info.CapthaImage,
                InventoryCode = info.InventoryCode,
                ConfirmationCode = info.ConfirmationCode,
                FinishUri = info.FinishUri,
                Options = info.Options
            };
        }

        public void FinalizeInventory(InventoryFinalizationInfo invFinInfo)
        {
            try
            {
                _webAnvisa.EndFinishInventory(invFinInfo);
            }
            catch (WebAnvisaFinishInventoryException e)
            {
                throw new InventoryFinalizationException(e.Message);
            }
        }

        /// <summary>
        /// O inventário que o SNGPC tem da drogaria, do XML que o site gera.
        /// </summary>
        public InventoryPack GetInventory()
        {
            Login();
            try
            {
                return _anvisaService.DeserializeInventory(_webAnvisa.GetFinalizedInventoryXml());
            }
            catch (InvalidOperationException e)
            {
                throw new InventoryServiceException("O SNGPC não devolveu um inventário: " + (e.InnerException ?? e).Message);
            }
        }

        public void OpenBrowser(string url)
        {
            _externalAppsService.StartOnBrowser(url);
        }

        public CheckMedicineInfos.Result CheckMedicineInfos(IEnumerable<CheckMedicineInfos.MedicineInfo> medicines)
        {
            return SngpcApi.Products.CheckMedicineInfos(medicines);
        }

        public void SendCallService(string message)
        {
            throw new NotSupportedException("O chamado é aberto pela tela de suporte.");
        }

        /// <summary>
        /// Entra no site do SNGPC com os dados de acesso da drogaria; a recusa vira a mensagem de
        /// validação que a tela mostra.
        /// </summary>
        private void Login()
        {
            var drugstore = CurrentDrugstore.Instance;
            try
            {
                _webAnvisa.DoLogin(drugstore.Email, drugstore.Password, drugstore.Cnpj);
            }
            catch (WebAnvisaLoginException e)
            {
                throw new InventoryServiceValidationException(e.Message);
            }
        }
    }
}
