/*
 * Last data page of the first-time wizard. When shown, it lists the chosen enterprise, the e-mail
 * and the operation mode in a read-only box. Forward saves the model and moves on to the final
 * Message page, and Back returns to the operation mode page.
 */
using System;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Mostra os dados escolhidos; Avançar os grava como a drogaria atual e mostra a mensagem final.
    /// </summary>
    public partial class DataConfirmation : FirstTimePageBase
    {
        public DataConfirmation()
        {
            InitializeComponent();

            SetOnForward(page =>
            {
                // Save runs before the Message page is built, so that page is reached only after
                // the save returns without an exception.
                Controller.Model.Save();
                return new Message { Controller = Controller };
            });
            SetOnBack(page =>
            {
                Controller.ShowOperationModePage(Directions.Prior);
                return null;
            });
        }

        protected override void OnPageShown()
        {
            var model = Controller.Model;
            var enterprise = model.SelectedEnterprise;
            // SelectedEnterprise must already be set; the enterprise page stores it before opening
            // the operation mode page, which leads here.
            txtData.Text = string.Join(Environment.NewLine,
                "Empresa: " + enterprise.Name,
                "CNPJ: " + WebAnvisa.ToCnpj(enterprise.CNPJ),
                "Responsável técnico: " + enterprise.TechResponseName,
                "CRF: " + enterprise.Crf + "/" + enterprise.CrfUf,
                "E-mail: " + model.Email,
                "Modo de operação: " + Constants.SENDER_TYPES_CONST.GetNameByValue(model.OperationMode));
        }
    }
}
