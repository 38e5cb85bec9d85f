/*
 * Maps an adjustment card's model onto its controls through a typed binder. Each binding can pair
 * an initialize step that fills a combo, a load step that copies the model into the control, a
 * save step that copies it back, and a rule that rejects bad input. All the wiring happens in the
 * constructor, after InitializeComponent has created the controls that the bindings reference. The
 * product and kind combos need their DataSource set in the initialize step before any load step
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Editor
{
    /// <summary>
    /// Edita um cartão de ajuste: o produto, o lote, a quantidade, a natureza (a compra entra no
    /// estoque, as outras saem), o fornecedor de um insumo e a justificativa.
    /// </summary>
    public partial class AdjustProductEditor : DynamicInteractionEditor
    {
        public AdjustProductEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<AdjustProductModel>().BindHelper;

            binder.Bind(cmbProduct)
                .OnInitialize((control, model) =>
                {
                    // The load step below casts DataSource to List<ProductModel>, so this source
                    // must be such a list and must be set before loading. A null source would make
                    // FirstOrDefault throw.
                    control.DataSource = ProductEditor.SelectProducts(false);
                    control.DisplayMember = "ProductName";
                })
                .OnLoad((control, model) => control.SelectedItem = ((List<ProductModel>)control.DataSource)
                    .FirstOrDefault(x => x.ProductId == model.ProductId))
                .OnSave((control, model) => ProductEditor.CopyProduct((ProductModel)control.SelectedItem, model))
                .Validate(control => control.SelectedItem != null, "Selecione o medicamento.");

            // Saving trims and uppercases the text, so " ab12 " is stored as "AB12". The required
            // rule also trims, so a box holding only spaces fails.
            binder.Bind(txtManGroup)
                .OnLoad((control, model) => control.Text = model.ManGroupNumber)
                .OnSave((control, model) => model.ManGroupNumber = control.Text.Trim().ToUpper())
                .Required(control => control.Text.Trim(), "Informe o lote.");

            // Load shows the absolute value and save writes the control value back unchanged. A
            // model Count of -5 therefore appears as 5 and is saved as 5. Zero fails validation.
            binder.Bind(nudCount)
                .OnLoad((control, model) => control.Value = Math.Abs(model.Count))
                .OnSave((control, model) => model.Count = control.Value)
                .Validate(control => control.Value > 0, "Informe a quantidade.");

            // The supplier fields are bound through the shared ProductEditor helper, which also
            // receives the product combo.
            ProductEditor.BindSupplier(binder, cmbProduct, txtSupplierCnpj, txtSupplierName, true);

            binder.Bind(cmbKind)
                .OnInitialize((control, model) =>
                {
                    // Each entry pairs an enum value with its description. DisplayMember shows the
                    // description, and ValueMember makes SelectedValue the enum value itself,
                    // which the save step casts.
                    control.DataSource = Enum.GetValues(typeof(CorrectionKinds)).Cast<CorrectionKinds>()
                        .Select(x => new KeyValuePair<CorrectionKinds, string>(x, x.GetDescription()))
                        .ToList();
                    control.DisplayMember = "Value";
                    control.ValueMember = "Key";
                })
                .OnLoad((control, model) =>
                {
                    // With no kind set, the index becomes -1 and nothing is selected, so
                    // validation fails until the user picks one.
                    if (model.Kind.HasValue)
                        control.SelectedValue = model.Kind.Value;
                    else
                        control.SelectedIndex = -1;
                })
                .OnSave((control, model) =>
                {
                    model.Kind = (CorrectionKinds)control.SelectedValue;
                    // An AdjustOperation that is already set is kept; only a null one becomes
                    // Inventory.
                    model.AdjustOperation = model.AdjustOperation ?? AdjustOperations.Inventory;
                })
                .Validate(control => control.SelectedIndex >= 0, "Selecione a natureza do ajuste.");

            binder.Bind(txtJustification)
                .OnLoad((control, model) => control.Text = model.Justification)
                .OnSave((control, model) => model.Justification = control.Text.Trim());
        }
    }
}
