using System;
using System.Collections.Generic;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    /// <summary>
    /// Edita o cartão do prescritor de uma venda: um prescritor cadastrado.
    /// </summary>
    public partial class SellPrescriberEditor : DynamicInteractionEditor
    {
        public SellPrescriberEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<SellModel>().BindHelper;

            binder.Bind(cmbDoctor)
                .OnInitialize((control, model) =>
                {
                    control.DataSource = DataObjectRow.Select(
                            "SELECT ID, NAME, PROFESSIONAL_CONCIL, PROFESSIONAL_REGISTER FROM DOCTOR ORDER BY NAME")
                        .Select(x => new PrescriptionModel
                        {
                            DoctorId = x["ID"].To<long>(),
                            DoctorName = x["NAME"].To<string>(),
                            DoctorConcil = x["PROFESSIONAL_CONCIL"].To<string>(),
                            DoctorRegister = x["PROFESSIONAL_REGISTER"].To<long>()
                        })
                        .ToList();
                    control.DisplayMember = "DoctorName";
                })
                .OnLoad((control, model) => control.SelectedItem = ((List<PrescriptionModel>)control.DataSource)
                    .FirstOrDefault(x => x.DoctorId == model.Prescription.DoctorId))
                .OnSave((control, model) =>
                {
                    var doctor = (PrescriptionModel)control.SelectedItem;
                    model.Prescription.DoctorId = doctor.DoctorId;
                    model.Prescription.DoctorName = doctor.DoctorName;
                    model.Prescription.DoctorConcil = doctor.DoctorConcil;
                    model.Prescription.DoctorRegister = doctor.DoctorRegister;
                })
                .Validate(control => control.SelectedItem != null, "Selecione o prescritor.");
        }
    }
}
