/*
 * Replaces the dialog's inventory load by reading two semicolon-separated files, psychotropics
 * first and then antibiotics, and turning them into models for LoadModels. Each file's lines are
 * split into fields, grouped into product header rows, each followed by its "Lote:" batch rows,
 * and each batch becomes one ProductModel. Products are found by their formatted registration
 * number, and any missing product and manufacturer are inserted while the file is read. All models
 * follow a single leading InventoryModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using static Caldazo.Psicotropicos.Lib.Utils.Constants;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Timeline.Dialogs;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App
{
    class ImportFix1 : DlgInsertInventory
    {
        /// <summary>
        /// Returns the chosen path, or null when the dialog is closed without OK.
        /// </summary>
        string SelectFilename(string title) {
            using (var dlg = new OpenFileDialog()) {
                dlg.Title = title;
                dlg.Filter = "Csv Files (*.csv)|*.csv|All Files (*.*)|*.*";
                if (dlg.ShowDialog() == DialogResult.OK) {
                    return dlg.FileName;
                }
            }
            return null;
        }

        protected override void LoadCurrentInventory() {
            // Both dialogs are shown before checking, so cancelling either one aborts the whole
            // load with no models.
            var psi = SelectFilename("Abrir arquivo de Psicotrópicos");
            var abt = SelectFilename("Abrir arquivo de Antibióticos");
            if (psi == null || abt == null) {
                return;
            }
            var inventoryModels = new List<object>();
            // The inventory header goes first, dated with the current time, and both files'
            // product models are appended after it.
            inventoryModels.Add(new InventoryModel(ModelRoles.Update) { Date = DateTime.Now });
            ProcessFile(psi, inventoryModels, ProductClassTypes.Psychotropic);
            ProcessFile(abt, inventoryModels, ProductClassTypes.Antibiotics);
            LoadModels(inventoryModels.ToArray());
        }

        void ProcessFile(string filename, List<object> inventoryModels, short productClass) {
            using (var stream = File.OpenText(filename)) {
                // RemoveEmptyEntries drops empty columns, so field positions depend on which
                // columns hold data; a blank line yields an empty array, which is skipped.
                var fields = ReadLines(stream)
                    .Select(line => line.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries)
                            .Select(s => s.Trim()).ToArray())
                    .ToArray();
                // Groups come back as anonymous-type objects, so dynamic is used to read Root and
                // ManGroups. ToArray finishes grouping before any database work starts.
                foreach (dynamic el in ProcessFields(fields).ToArray()) {
                    string[] root = (string[]) el.Root;
                    List<string[]> nodes = (List<string[]>) el.ManGroups;
                    // In a 5-field header the fields are name, manufacturer and registration at
                    // indexes 1, 2 and 3. In other headers the registration sits at index 2 and
                    // the manufacturer stays null.
                    string name = root[1];
                    string manufacturer = root.Length == 5 ? root[2] : null;
                    string regMs = root.Length == 5 ? root[3] : root[2];
                    // This may insert a new product. The stored product's name then replaces the
                    // name read from the file.
                    Product product = CreateProductByRegMs(regMs.ToRegMsFormat(), manufacturer, name, productClass);
                    if (product != null) {
                        name = product.Name;
                    }
                    foreach (string[] node in nodes) {
                        // In a batch row, index 1 holds the batch number and index 3 the quantity,
                        // converted to decimal.
                        var righNode = node[1];
                        var Quantity = node[3].To<decimal>();
                        var productModel = new ProductModel();
                        productModel.Role = ModelRoles.Update;
                        productModel.Type = ProductTypes.Medicine;
                        productModel.ProductName = name;
                        productModel.ProductId = product.IfNotNull(x => (long?) x.Id);
                        productModel.ManGroupNumber = righNode;
                        productModel.ManGroupId = null;
                        // Every batch gets the same fixed units, with no supplier or batch id set.
                        productModel.MedicineMeasureUnit = MedicineMeasureUnit.Pill;
                        productModel.ChemistryMeasureUnit = ChemistryMeasureUnit.Micrograms;
                        productModel.SupplierId = null;
                        productModel.Count = Quantity;
                        productModel.ManufactureName = manufacturer;
                        productModel.MedicineRegMs = regMs.ToRegMsFormat();
                        productModel.ChemistryDcb = null;
                        productModel.SupplierName = null;
                        inventoryModels.Add(productModel);
                    }
                }
            }
        }

        IEnumerable<object> ProcessFields(string[][] fields) {
            // This seed group has no header. Batch rows before the first header collect here but
            // are never yielded once a header arrives.
            var root = new { Root = (string[]) null, ManGroups = new List<string[]>() };
            if (!fields.Any()) {
                yield break;
            }
            foreach (var field in fields) {
                if (field.Length == 0) {
                    continue;
                }
                // Fields are already trimmed, so only an exact "Lote:" first field marks a batch
                // row. Any other row closes the current group and starts a new one.
                if (field[0] == "Lote:") {
                    root.ManGroups.Add(field);
                } else {
                    if (root.Root != null) {
                        yield return root;
                    }
                    root = new { Root = field, ManGroups = new List<string[]>() };
                }
            }
            // Emits the last group, which no following header would flush.
            yield return root;
        }

        /// <summary>
        /// Reads lazily, so the caller must consume the lines while the reader is still open.
        /// </summary>
        IEnumerable<string> ReadLines(TextReader reader) {
            string line;
            while ((line = reader.ReadLine()) != null) {
                yield return line;
            }
        }

        Product CreateProductByRegMs(string regMs, string manufacturer, string name, short productClass) {
            if (regMs == null) throw new ArgumentNullException("regMs");
            var product = Product.SelectByRegisterMs(regMs);
            if (product == null) {
                product = new Product();
                // The manufacturer is inserted first so its Id exists when the product row is
                // written.
                var manu = Manufacture.SelectByName(manufacturer);
                if (manu == null) {
                    manu = new Manufacture {Name = manufacturer};
                    manu.Insert();
                }
                // A new product takes the class of the file being read and product type 0. Insert
                // makes it available to later lookups by registration.
                product.ProductClass = productClass;
                product.ProductType = 0L;
                product.Name = name;
                product.RegisterMS = regMs;
                product.ManufactureId = manu.Id;
                product.Insert();
            }
            return product;
        }
    }
}
