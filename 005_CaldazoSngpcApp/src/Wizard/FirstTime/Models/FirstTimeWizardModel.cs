using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Models
{
    /// <summary>
    /// O que as páginas do assistente de cadastro inicial preenchem: o login na ANVISA, as empresas
    /// que ela devolve para esse login, a escolhida e o modo de operação (FirstTimeWizard.OM_*).
    /// </summary>
    public class FirstTimeWizardModel : IAnvisaLoginModel
    {
        public FirstTimeWizardModel()
        {
            OperationMode = FirstTimeWizard.OM_DRUGS_AND_CHEMISTRIES;
        }

        public string Email { get; set; }

        public string Password { get; set; }

        public WebAnvisa.EnterpriseStruct[] Enterprises { get; set; }

        public WebAnvisa.EnterpriseStruct SelectedEnterprise { get; set; }

        public int OperationMode { get; set; }

        /// <summary>
        /// Grava a empresa escolhida e o login como a drogaria atual; o modo de operação é o tipo do
        /// remetente (os mesmos valores de SENDER_TYPES_CONST).
        /// </summary>
        public void Save()
        {
            var drugstore = CurrentDrugstore.Instance;
            drugstore.CompanyCNPJ = SelectedEnterprise.CNPJ;
            drugstore.CompanyName = SelectedEnterprise.Name;
            drugstore.EmployeeEmail = Email;
            drugstore.EmployeePassword = Password;
            drugstore.Type = OperationMode;
            drugstore.IsFormFilled = true;
            drugstore.Save();
        }
    }
}
