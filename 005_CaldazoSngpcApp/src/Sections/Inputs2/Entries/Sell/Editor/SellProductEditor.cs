/*
 * Edits one product line of a sale. The product combo lists every active product, and choosing one
 * refills the lot combo with that product's registered lots. The count fields and the extended-use
 * box map onto the same ProductModel. A binder built for ProductModel ties each control to load,
 * save and validation callbacks. The lot combo's items are ProductModel instances that carry only
 * lot fields. Saving copies the product data through ProductEditor.CopyProduct and the lot data
 * field by field, so both combos need a selection, which their validators require.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    /// <summary>
    /// Edita um cartão de produto de uma venda: o produto cadastrado, um dos seus lotes, a
    /// quantidade vendida, a prescrita e o uso prolongado.
    /// </summary>
    public partial class SellProductEditor : DynamicInteractionEditor
    {
        public SellProductEditor()
        {
            InitializeComponent();

            // Os lotes são os do produto escolhido.
            cmbProduct.SelectedIndexChanged += (sender, e) => FillManGroups();

            // Each Bind below registers callbacks against ProductModel: OnLoad copies the model
            // into the control, OnSave copies the control back, and Validate pairs a condition
            // with its error message.
            var binder = CreateBinder<ProductModel>().BindHelper;

            // Setting SelectedItem in OnLoad raises SelectedIndexChanged, which runs
            // FillManGroups, so the lot list follows the loaded product. A ProductId with no
            // matching active product leaves the selection null, which fails validation.
            binder.Bind(cmbProduct)
                .OnInitialize((control, model) =>
                {
                    // Passing false lists every active product, whether or not any of its lots has
                    // stock.
                    control.DataSource = ProductEditor.SelectProducts(false);
                    control.DisplayMember = "ProductName";
                })
                .OnLoad((control, model) => control.SelectedItem = ((List<ProductModel>)control.DataSource)
                    .FirstOrDefault(x => x.ProductId == model.ProductId))
                .OnSave((control, model) =>
                {
                    ProductEditor.CopyProduct((ProductModel)control.SelectedItem, model);
                })
                .Validate(control => control.SelectedItem != null, "Selecione o medicamento.");

            // The lot combo has no OnInitialize. Its DataSource comes only from FillManGroups and
            // is null until a product is selected, which is why OnLoad falls back to an empty
            // list. Lots are matched by ManGroupId.
            binder.Bind(cmbManGroup)
                .OnLoad((control, model) => control.SelectedItem = ((List<ProductModel>)control.DataSource ?? new List<ProductModel>())
                    .FirstOrDefault(x => x.ManGroupId == model.ManGroupId))
                .OnSave((control, model) =>
                {
                    // Only the three lot fields are copied here; the product fields come from the
                    // product combo's OnSave.
                    var manGroup = (ProductModel)control.SelectedItem;
                    model.ManGroupId = manGroup.ManGroupId;
                    model.ManGroupNumber = manGroup.ManGroupNumber;
                    model.ManGroupMaturityDate = manGroup.ManGroupMaturityDate;
                })
                .Validate(control => control.SelectedItem != null, "Selecione o lote.");

            // The designer bounds this field to 0–99999 and the validator rejects 0, so a saved
            // count is 1 to 99999.
            binder.Bind(nudCount)
                .OnLoad((control, model) => control.Value = model.Count)
                .OnSave((control, model) =>
                {
                    // The same value is kept as the line count and as the chemistry quantity. For
                    // example, 30 sold gives Count 30, CountPerPharmacoUnit 30 and
                    // PharmacoUnitCount 1.
                    model.Count = control.Value;
                    // Um insumo é vendido numa só unidade farmacotécnica com a quantidade informada.
                    model.ChemistrySell.CountPerPharmacoUnit = control.Value;
                    model.ChemistrySell.PharmacoUnitCount = 1;
                })
                .Validate(control => control.Value > 0, "Informe a quantidade.");

            // Uses the same range and rule as the sold count; the two counts are not compared with
            // each other.
            binder.Bind(nudPrescriptionCount)
                .OnLoad((control, model) => control.Value = model.PrescriptionCount)
                .OnSave((control, model) => model.PrescriptionCount = control.Value)
                .Validate(control => control.Value > 0, "Informe a quantidade prescrita.");

            // Only AnvisaBoolNull.Yes loads as checked. Any other value loads unchecked and is
            // saved back as No, because saving writes only Yes or No. There is no validator, so
            // either state is accepted.
            binder.Bind(chkExtendedUse)
                .OnLoad((control, model) => control.Checked = model.IsExtendedUse == AnvisaBoolNull.Yes)
                .OnSave((control, model) => model.IsExtendedUse = control.Checked ? AnvisaBoolNull.Yes : AnvisaBoolNull.No);
        }

        /// <summary>
        /// Rebuilds the lot list for the selected product, ordered by lot number. Each
        /// MANUFACTURE_GROUP row becomes a ProductModel holding only its id, number and maturity
        /// date, and the product id is passed as a query parameter. With no product selected the
        /// list is empty.
        /// </summary>
        private void FillManGroups()
        {
            var product = (ProductModel)cmbProduct.SelectedItem;

            cmbManGroup.DataSource = product == null
                ? new List<ProductModel>()
                : DataObjectRow.Select(
                        "SELECT ID, NUMBER, MATURITY_DATE FROM MANUFACTURE_GROUP WHERE PRODUCT_ID = ? ORDER BY NUMBER", product.ProductId)
                    .Select(x => new ProductModel
                    {
                        ManGroupId = x["ID"].To<long>(),
                        ManGroupNumber = x["NUMBER"].To<string>(),
                        ManGroupMaturityDate = x["MATURITY_DATE"].To<DateTime?>()
                    })
                    .ToList();
            // Each lot is shown by its number.
            cmbManGroup.DisplayMember = "ManGroupNumber";
        }
    }
}
