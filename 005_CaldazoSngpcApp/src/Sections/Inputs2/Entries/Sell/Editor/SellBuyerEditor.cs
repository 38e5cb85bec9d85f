/*
 * Binds the buyer card's controls to a SellModel. Each control is registered with the binder with
 * an OnLoad lambda and an OnSave lambda. OnLoad copies a Customer or Patient field into the
 * control, and OnSave copies the edited value back. Enum lists are filled by OnInitialize and
 * shown through their descriptions. Texts are trimmed on save, and an empty selection is stored as
 * null through a nullable cast. No binding here adds a check of its own.
 */
using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    /// <summary>
    /// Edita o cartão do comprador de uma venda: o comprador e o seu documento, e o paciente. Quais
    /// dados são exigidos depende do tipo da receita; quem os confere é SellCommit.
    /// </summary>
    public partial class SellBuyerEditor : DynamicInteractionEditor
    {
        public SellBuyerEditor()
        {
            InitializeComponent();

            // Os tipos aparecem pela sua descrição.
            cmbDocumentType.Format += (sender, e) => e.Value = ((Enum)e.ListItem).GetDescription();
            cmbGender.Format += (sender, e) => e.Value = ((Enum)e.ListItem).GetDescription();
            cmbAgeUnit.Format += (sender, e) => e.Value = ((Enum)e.ListItem).GetDescription();

            // One binder serves the whole card, and every Bind below adds a control to it together
            // with the lambdas for that control.
            var binder = CreateBinder<SellModel>().BindHelper;

            binder.Bind(txtCustomerName)
                .OnLoad((control, model) => control.Text = model.Customer.Name)
                .OnSave((control, model) => model.Customer.Name = control.Text.Trim());

            // With no item selected, SelectedItem is null and the nullable cast stores null, so an
            // untouched combo leaves DocumentType empty. The dispatcher, UF, gender and age unit
            // combos behave the same way.
            binder.Bind(cmbDocumentType)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(DocumentTypes)))
                .OnLoad((control, model) => control.SelectedItem = model.Customer.DocumentType)
                .OnSave((control, model) => model.Customer.DocumentType = (DocumentTypes?)control.SelectedItem);

            binder.Bind(txtDocumentNumber)
                .OnLoad((control, model) => control.Text = model.Customer.DocumentNumber)
                .OnSave((control, model) => model.Customer.DocumentNumber = control.Text.Trim());

            binder.Bind(cmbDispatcher)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(DocumentDispatchers)))
                .OnLoad((control, model) => control.SelectedItem = model.Customer.DocumentDispatcher)
                .OnSave((control, model) => model.Customer.DocumentDispatcher = (DocumentDispatchers?)control.SelectedItem);

            binder.Bind(cmbDocumentState)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(UF)))
                .OnLoad((control, model) => control.SelectedItem = model.Customer.DocumentState)
                .OnSave((control, model) => model.Customer.DocumentState = (UF?)control.SelectedItem);

            binder.Bind(txtCustomerAddress)
                .OnLoad((control, model) => control.Text = model.Customer.Address)
                .OnSave((control, model) => model.Customer.Address = control.Text.Trim());

            binder.Bind(txtPatientName)
                .OnLoad((control, model) => control.Text = model.Patient.Name)
                .OnSave((control, model) => model.Patient.Name = control.Text.Trim());

            binder.Bind(cmbGender)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(Gender)))
                .OnLoad((control, model) => control.SelectedItem = model.Patient.Gender)
                .OnSave((control, model) => model.Patient.Gender = (Gender?)control.SelectedItem);

            // Idade 0: não informada.
            binder.Bind(nudAge)
                .OnLoad((control, model) => control.Value = model.Patient.Age ?? 0)
                .OnSave((control, model) => model.Patient.Age = control.Value > 0 ? (int)control.Value : (int?)null);

            // The unit is saved apart from the age. A null Age loads into nudAge as 0 and is saved
            // back as null, while a value of 5 is saved as 5, so a chosen unit can sit beside an
            // age that was never given.
            binder.Bind(cmbAgeUnit)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(AgeUnit)))
                .OnLoad((control, model) => control.SelectedItem = model.Patient.AgeUnit)
                .OnSave((control, model) => model.Patient.AgeUnit = (AgeUnit?)control.SelectedItem);

            // Like the other texts, the address is trimmed, so an entry of only spaces is saved as
            // an empty string.
            binder.Bind(txtPatientAddress)
                .OnLoad((control, model) => control.Text = model.Patient.Address)
                .OnSave((control, model) => model.Patient.Address = control.Text.Trim());
        }
    }
}
