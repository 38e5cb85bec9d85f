/*
 * Binds the prescription card to a SellModel: the prescription's type, number, date, use type and
 * state, plus the sale date kept on the model itself. Each control is loaded from the model,
 * checked by its Validate or Required rule, and written back on save. The state is required only
 * when the MainConfig singleton says so. The sale date is checked against the prescription date
 * shown on screen.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    /// <summary>
    /// Edita o cartão da receita de uma venda: tipo, número, data, tipo de uso e estado da receita,
    /// e a data da venda.
    /// </summary>
    public partial class SellPrescriptionEditor : DynamicInteractionEditor
    {
        public SellPrescriptionEditor()
        {
            InitializeComponent();

            // Os tipos aparecem pela sua descrição.
            cmbType.Format += (sender, e) => e.Value = ((Enum)e.ListItem).GetDescription();
            // Only the type and use type combos show descriptions. cmbState shows the enum names,
            // and those names are what FindStringExact compares with the stored State string.
            cmbUseType.Format += (sender, e) => e.Value = ((Enum)e.ListItem).GetDescription();

            var binder = CreateBinder<SellModel>().BindHelper;

            binder.Bind(cmbType)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(RecipeType)))
                .OnLoad((control, model) => control.SelectedItem = model.Prescription.Type)
                .OnSave((control, model) => model.Prescription.Type = (RecipeType)control.SelectedItem)
                .Validate(control => control.SelectedItem != null, "Selecione o tipo da receita.");

            binder.Bind(txtNumber)
                .OnLoad((control, model) => control.Text = model.Prescription.Number)
                .OnSave((control, model) => model.Prescription.Number = control.Text.Trim())
                .Required(control => control.Text.Trim(), "Informe o número da receita.");

            // A prescription with no date loads as today, and the save keeps only the date part,
            // dropping any time of day.
            binder.Bind(dtpDate)
                .OnLoad((control, model) => control.Value = model.Prescription.Date ?? DateTime.Today)
                .OnSave((control, model) => model.Prescription.Date = control.Value.Date);

            binder.Bind(cmbUseType)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(UseType)))
                .OnLoad((control, model) => control.SelectedItem = model.Prescription.UseType)
                .OnSave((control, model) => model.Prescription.UseType = (UseType)control.SelectedItem)
                .Validate(control => control.SelectedItem != null, "Selecione o tipo de uso.");

            // When nothing is selected, the state is saved as null. ValidateIf reads
            // RequiredStateRecipe through its lambda at check time, so while that setting is off
            // an empty state passes.
            binder.Bind(cmbState)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(UF)))
                .OnLoad((control, model) => control.SelectedIndex = control.FindStringExact(model.Prescription.State))
                .OnSave((control, model) => model.Prescription.State = control.SelectedItem == null ? null : control.SelectedItem.ToString())
                .ValidateIf(() => SingletonPattern<MainConfig>.Instance.RequiredStateRecipe,
                    control => control.SelectedItem != null, "Selecione o estado da receita.");

            // Compares with dtpDate's current value, not the saved model, so an edited
            // prescription date counts before any save. A sale one day before the prescription
            // date is rejected, while the same day passes.
            binder.Bind(dtpSellDate)
                .OnLoad((control, model) => control.Value = model.SellDate ?? DateTime.Today)
                .OnSave((control, model) => model.SellDate = control.Value.Date)
                .Validate(control => control.Value.Date >= dtpDate.Value.Date,
                    "A data da venda não pode ser anterior à data da receita.");
        }
    }
}
