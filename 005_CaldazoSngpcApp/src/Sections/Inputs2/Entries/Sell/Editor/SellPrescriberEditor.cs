/*
 * Binds the prescriber card to the Prescription of a SellModel and links the sale to a Doctor
 * record. The name, concil, register number and UF are loaded, checked and saved through the
 * binder. The UF save then calls Register, which looks up a Doctor by those documents and inserts
 * one when none matches.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    /// <summary>
    /// Edita o cartão do prescritor de uma venda: nome, conselho, número e UF do conselho. Um
    /// prescritor ainda não cadastrado é cadastrado com eles.
    /// </summary>
    public partial class SellPrescriberEditor : DynamicInteractionEditor
    {
        public SellPrescriberEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<SellModel>().BindHelper;

            binder.Bind(txtName)
                .OnLoad((control, model) => control.Text = model.Prescription.DoctorName)
                .OnSave((control, model) => model.Prescription.DoctorName = control.Text.Trim())
                .Required(control => control.Text.Trim(), "Informe o nome do prescritor.");

            // The concil is stored in the model as a string, and loading selects the item whose
            // text equals it. FindStringExact gives -1 when no item matches, which clears the
            // selection and leaves the Validate message to ask for one.
            binder.Bind(cmbConcil)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(Concil)))
                .OnLoad((control, model) => control.SelectedIndex = control.FindStringExact(model.Prescription.DoctorConcil))
                .OnSave((control, model) => model.Prescription.DoctorConcil = control.SelectedItem.ToString())
                .Validate(control => control.SelectedItem != null, "Selecione o conselho do prescritor.");

            // Receives the number parsed in the Validate lambda for its > 0 test: "123" passes,
            // while "0", "-5" or "12a" fail with the message.
            int register;
            // A stored register of 0 loads as an empty box, so a prescription without a number
            // shows nothing rather than 0.
            binder.Bind(txtRegister)
                .OnLoad((control, model) => control.Text = model.Prescription.DoctorRegister == 0 ? string.Empty : model.Prescription.DoctorRegister.ToString())
                .OnSave((control, model) => model.Prescription.DoctorRegister = int.Parse(control.Text))
                .Validate(control => int.TryParse(control.Text, out register) && register > 0, "Informe o número do prescritor no conselho.");

            binder.Bind(cmbState)
                .OnInitialize((control, model) => control.DataSource = Enum.GetValues(typeof(UF)))
                .OnLoad((control, model) => control.SelectedIndex = control.FindStringExact(model.Prescription.DoctorConcilState))
                .OnSave((control, model) =>
                {
                    model.Prescription.DoctorConcilState = control.SelectedItem.ToString();
                    // Register also reads DoctorName, DoctorConcil and DoctorRegister, so those
                    // must already be saved into the model when this runs.
                    Register(model.Prescription);
                })
                .Validate(control => control.SelectedItem != null, "Selecione a UF do conselho.");
        }

        /// <summary>
        /// O prescritor cadastrado com o conselho, a UF e o número; sem ele, um novo é cadastrado
        /// com os dados da receita.
        /// </summary>
        internal static void Register(PrescriptionModel prescription)
        {
            // GetFromDocuments gives null when no Doctor matches, and ?? then inserts one built
            // from the prescription. Either way, the Id of the Doctor found or created becomes
            // DoctorId.
            prescription.DoctorId = (Doctor.GetFromDocuments(prescription.DoctorConcil, prescription.DoctorConcilState, prescription.DoctorRegister) ??
                                     Doctor.Insert(new Doctor
                                     {
                                         Name = prescription.DoctorName,
                                         ProfessionalConcil = prescription.DoctorConcil,
                                         ConcilState = prescription.DoctorConcilState,
                                         ProfessionalRegister = prescription.DoctorRegister
                                     })).Id;
        }
    }
}
