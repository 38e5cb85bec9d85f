/*
 * Binds a loss card's model to three controls: a motive combo filled from the LostMotive values, a
 * date picker and a free-text justification box. Only the motive has a validation rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Editor
{
    /// <summary>
    /// Edita o cartão da perda: o motivo, a data da perda e a justificativa.
    /// </summary>
    public partial class LostMotiveEditor : DynamicInteractionEditor
    {
        public LostMotiveEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<LostModel>().BindHelper;

            binder.Bind(cmbMotive)
                .OnInitialize((control, model) =>
                {
                    // Key holds the enum value that the save cast reads, and Value holds the
                    // description shown to the user.
                    control.DataSource = Enum.GetValues(typeof(LostMotive)).Cast<LostMotive>()
                        .Select(x => new KeyValuePair<LostMotive, string>(x, x.GetDescription()))
                        .ToList();
                    control.DisplayMember = "Value";
                    control.ValueMember = "Key";
                })
                .OnLoad((control, model) =>
                {
                    // With no motive set, the combo is left unselected at -1, which the rule below
                    // reports as an error.
                    if (model.Motive.HasValue)
                        control.SelectedValue = model.Motive.Value;
                    else
                        control.SelectedIndex = -1;
                })
                .OnSave((control, model) => model.Motive = (LostMotive)control.SelectedValue)
                .Validate(control => control.SelectedIndex >= 0, "Selecione o motivo da perda.");

            // A missing date shows today's date. Saving keeps only the date part and drops the
            // time of day.
            binder.Bind(dtpLostDate)
                .OnLoad((control, model) => control.Value = model.LostDate ?? DateTime.Today)
                .OnSave((control, model) => model.LostDate = control.Value.Date);

            // The justification is trimmed and never required, so it can be saved empty.
            binder.Bind(txtJustification)
                .OnLoad((control, model) => control.Text = model.Justification)
                .OnSave((control, model) => model.Justification = control.Text.Trim());
        }
    }
}
