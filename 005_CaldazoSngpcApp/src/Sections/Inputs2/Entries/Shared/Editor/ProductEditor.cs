/*
 * Edits a product line: a product chosen from the active products, a typed lot with an optional
 * maturity date, a count and, when the editor asks for it, a supplier registered by CNPJ for
 * chemistry products. The static helpers are shared with other editors: SelectProducts loads the
 * product list, CopyProduct moves the product fields into a line's model, and BindSupplier adds
 * the supplier fields to another editor's binder. In the ProductsInStock role the list holds only
 * products with stock. In that role the lot number must also match a registered lot of the chosen
 * product, and that lot's id is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;
using Caldazo.Text.Validators;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor
{
    /// <summary>
    /// Edita um cartão de produto: o produto cadastrado, o lote com a sua validade e a quantidade.
    /// </summary>
    public partial class ProductEditor : DynamicInteractionEditor
    {
        /// <summary>
        /// Os produtos ativos que um cartão pode escolher (só os com estoque, quando pedido).
        /// </summary>
        internal static List<ProductModel> SelectProducts(bool inStockOnly)
        {
            // The LEFT JOIN keeps products that have no manufacturer, leaving their
            // MANUFACTURE_NAME column null. The optional EXISTS clause keeps only products with at
            // least one lot whose PROD_LENGTH is above zero. Only rows with PRODUCT_ACTIVE = 1 are
            // read, sorted by name.
            return DataObjectRow.Select(
                    "SELECT P.ID, P.NAME, P.REGISTER_MS, P.CODE_DCB, P.PRODUCT_TYPE, P.PRODUCT_CLASS, M.NAME AS MANUFACTURE_NAME " +
                    "FROM PRODUCT P LEFT JOIN MANUFACTURE M ON M.ID = P.MANUFACTURE_ID WHERE P.PRODUCT_ACTIVE = 1 " +
                    (inStockOnly ? "AND EXISTS (SELECT 1 FROM MANUFACTURE_GROUP MG WHERE MG.PRODUCT_ID = P.ID AND MG.PROD_LENGTH > 0) " : string.Empty) +
                    "ORDER BY P.NAME")
                .Select(x => new ProductModel
                {
                    ProductId = x["ID"].To<long>(),
                    ProductName = x["NAME"].To<string>(),
                    MedicineRegMs = x["REGISTER_MS"].To<string>(),
                    ChemistryDcb = x["CODE_DCB"].To<string>(),
                    ManufactureName = x["MANUFACTURE_NAME"].To<string>(),
                    Type = (ProductTypes)x["PRODUCT_TYPE"].To<int>(),
                    TherapeuticUse = (TherapeuticUse)x["PRODUCT_CLASS"].To<int>()
                })
                .ToList();
        }

        /// <summary>
        /// Leva para o modelo do cartão o produto escolhido.
        /// </summary>
        internal static void CopyProduct(ProductModel product, ProductModel model)
        {
            // Copies only the product's own fields; the lot, count and supplier fields of the
            // target model keep their values.
            model.ProductId = product.ProductId;
            model.ProductName = product.ProductName;
            model.MedicineRegMs = product.MedicineRegMs;
            model.ChemistryDcb = product.ChemistryDcb;
            model.ManufactureName = product.ManufactureName;
            model.Type = product.Type;
            model.TherapeuticUse = product.TherapeuticUse;
        }

        /// <summary>
        /// Lists all active products and takes the lot as free text, with no lookup.
        /// </summary>
        public ProductEditor() : this(EditorRoles.AllProducts)
        {
        }

        /// <summary>
        /// ProductsInStock (as saídas: perda, transferência): só os produtos com estoque, e o lote
        /// é um dos lotes cadastrados do produto. withSupplier (o inventário, que não tem nota fiscal):
        /// um insumo informa o seu fornecedor, cadastrado pelo CNPJ como o da compra.
        /// </summary>
        public ProductEditor(EditorRoles role, bool withSupplier = false)
        {
            InitializeComponent();

            // Without a supplier the panel is hidden and the editor shrinks by the panel's height
            // (152 minus 47 gives 105), so no blank band is left below the count row.
            pnlSupplier.Visible = withSupplier;
            if (!withSupplier)
                Height -= pnlSupplier.Height;

            var binder = CreateBinder<ProductModel>().BindHelper;

            binder.Bind(cmbProduct)
                .OnInitialize((control, model) =>
                {
                    control.DataSource = SelectProducts(role == EditorRoles.ProductsInStock);
                    control.DisplayMember = "ProductName";
                })
                .OnLoad((control, model) => control.SelectedItem = ((List<ProductModel>)control.DataSource)
                    .FirstOrDefault(x => x.ProductId == model.ProductId))
                .OnSave((control, model) =>
                {
                    CopyProduct((ProductModel)control.SelectedItem, model);
                })
                .Validate(control => control.SelectedItem != null, "Selecione o medicamento.");

            // In ProductsInStock the validator skips the lookup while no product is selected,
            // leaving that case to the product combo's own message.
            binder.Bind(txtManGroup)
                .OnLoad((control, model) => control.Text = model.ManGroupNumber)
                .OnSave((control, model) =>
                {
                    // The textbox already forces upper case. Trimming and ToUpper keep the saved
                    // number in the same form the lookup uses. Outside ProductsInStock, ManGroupId
                    // is not touched.
                    model.ManGroupNumber = control.Text.Trim().ToUpper();
                    if (role == EditorRoles.ProductsInStock)
                        model.ManGroupId = FindManGroup(model.ProductId, model.ManGroupNumber);
                })
                .Required(control => control.Text.Trim(), "Informe o lote.")
                .ValidateIf(() => role == EditorRoles.ProductsInStock,
                    control => cmbProduct.SelectedItem == null ||
                               FindManGroup(((ProductModel)cmbProduct.SelectedItem).ProductId, control.Text.Trim().ToUpper()) != null,
                    "Lote não encontrado no estoque deste medicamento.");

            binder.Bind(dtpMaturity)
                .OnLoad((control, model) =>
                {
                    // The loaders give DateTime.MinValue for a batch without a maturity date.
                    control.Checked = model.ManGroupMaturityDate.HasValue && model.ManGroupMaturityDate != DateTime.MinValue;
                    // An unchecked picker still needs a value, so it shows today's date. On save
                    // an unchecked picker gives null, and a checked one keeps only the date part.
                    control.Value = control.Checked ? model.ManGroupMaturityDate.Value : DateTime.Today;
                })
                .OnSave((control, model) => model.ManGroupMaturityDate = control.Checked ? control.Value.Date : (DateTime?)null);

            // The designer bounds this field to 0–100000, and zero is rejected.
            binder.Bind(nudCount)
                .OnLoad((control, model) => control.Value = model.Count)
                .OnSave((control, model) => model.Count = control.Value)
                .Validate(control => control.Value > 0, "Informe a quantidade.");

            // Called in both modes. With withSupplier false, isChemistry is always false, so the
            // supplier fields are neither validated nor saved, though they still load.
            BindSupplier(binder, cmbProduct, txtSupplierCnpj, txtSupplierName, withSupplier);
        }

        /// <summary>
        /// O fornecedor de um insumo nos cartões sem nota fiscal (o inventário e os seus ajustes):
        /// o CNPJ e o nome, cadastrado pelo CNPJ como o da compra; a linha mostra o nome cadastrado.
        /// </summary>
        internal static void BindSupplier<TModel>(BindHelper<TModel> binder, ComboBox cmbProduct, TextBox txtSupplierCnpj, TextBox txtSupplierName, bool withSupplier)
            where TModel : ProductModel, new()
        {
            // Evaluated at each validation and save, so it follows the product selected at that
            // moment rather than the one loaded.
            Func<bool> isChemistry = () => withSupplier && (cmbProduct.SelectedItem as ProductModel)?.Type == ProductTypes.Chemistry;

            // The CNPJ box has no OnSave of its own; the name box's OnSave reads its text and
            // passes it through NumbersOnly.
            binder.Bind(txtSupplierCnpj)
                .OnLoad((control, model) => control.Text = model.SupplierId == null ? string.Empty : Supplier.SelectById(model.SupplierId.Value).CNPJ.ToCnpjFormat())
                .ValidateIf(isChemistry, control => CNPJ.IsValid(control.Text), "CNPJ inválido. Informe no formato 99.999.999/9999-99.");

            binder.Bind(txtSupplierName)
                .OnLoad((control, model) => control.Text = model.SupplierName)
                .OnSave((control, model) =>
                {
                    // For anything but a chemistry product with the supplier panel on, the model's
                    // existing SupplierId and SupplierName are kept.
                    if (!isChemistry()) return;
                    var supplier = new SupplierModel { Cnpj = txtSupplierCnpj.Text.NumbersOnly(), Name = control.Text.Trim() };
                    // The lines after this read supplier.Id.Value, so they rely on Register
                    // setting the Id. The name is then read back from the registered record, so
                    // the line holds the stored name rather than the typed one.
                    PurchaseSupplierEditor.Register(supplier);
                    model.SupplierId = supplier.Id;
                    model.SupplierName = Supplier.SelectById(supplier.Id.Value).Name;
                })
                .ValidateIf(isChemistry, control => control.Text.Trim() != string.Empty, "Informe o nome do fornecedor.");
        }

        /// <summary>
        /// The stored number is upper-cased to match, and callers pass an upper-case number. FIRST
        /// 1 returns a single id even when several lots share a number, and the validator treats a
        /// null result as not found.
        /// </summary>
        private static long? FindManGroup(long? productId, string number)
        {
            return DataObjectRow.ExecuteScalar("SELECT FIRST 1 ID FROM MANUFACTURE_GROUP WHERE PRODUCT_ID = ? AND UPPER(NUMBER) = ?",
                productId, number).To<long?>();
        }
    }
}
