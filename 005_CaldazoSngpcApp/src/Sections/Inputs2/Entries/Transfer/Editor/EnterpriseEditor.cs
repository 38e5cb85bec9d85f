using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;
using Caldazo.Text.Validators;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Editor
{
    /// <summary>
    /// Edita o cartão de uma das empresas da transferência (a de origem ou a de destino, conforme
    /// o papel): o CNPJ e o nome. Uma empresa ainda não cadastrada é cadastrada com eles.
    /// </summary>
    public partial class EnterpriseEditor : DynamicInteractionEditor
    {
        public EnterpriseEditor(EnterpriseEditorRoles role)
        {
            InitializeComponent();

            lblEnterprise.Text = role.GetDescription();

            Func<TransferModel, EnterpriseModel> enterprise = model =>
                role == EnterpriseEditorRoles.Origin ? model.OriginEnterprise : model.DestinyEnterprise;

            var binder = CreateBinder<TransferModel>().BindHelper;

            binder.Bind(txtCnpj)
                .OnLoad((control, model) => control.Text = FormatCnpj(enterprise(model).Cnpj))
                .OnSave((control, model) => enterprise(model).Cnpj = control.Text.NumbersOnly())
                .Validate(control => CNPJ.IsValid(control.Text), "CNPJ inválido. Informe no formato 99.999.999/9999-99.");

            binder.Bind(txtName)
                .OnLoad((control, model) => control.Text = enterprise(model).Name)
                .OnSave((control, model) =>
                {
                    var side = enterprise(model);
                    side.Name = control.Text.Trim();

                    var company = Company.Select(side.Cnpj);
                    if (company == null)
                    {
                        company = new Company { CNPJ = side.Cnpj, Name = side.Name };
                        company.Insert();
                    }

                    side.Id = company.Id;
                })
                .Required(control => control.Text.Trim(), "Informe o nome da empresa.");
        }

        /// <summary>
        /// O CNPJ guardado só com os dígitos volta ao formato 99.999.999/9999-99.
        /// </summary>
        private static string FormatCnpj(string cnpj)
        {
            var digits = cnpj.NumbersOnly();
            return digits != null && digits.Length == 14 ? long.Parse(digits).ToString(@"00\.000\.000\/0000\-00") : cnpj;
        }
    }
}
