/*
 * Repairs and consolidates data already stored in the database through one-off update routines.
 * GroupProducts is the largest: it merges duplicate products, manufacture groups, suppliers and
 * chemistry groups in sequence, repointing relation rows to one kept record before deleting the
 * others. UpdateTylexError calls it after correcting a register number, so that the corrected
 * product can then merge with any product already holding that number. Other routines recompute
 * message hashes and flags, seed an inventory row, export product data to a text file and import
 * doctor registrations from a text file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using TalnoZa;
using IoC.Attributes;
using IoC;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Data
{
    partial class DatabaseUpdates
    {
        [Inject]
        private IAnvisaService _anvisaService;
        [Inject]
        private IFileSystemService _fileSystemService;

        public DatabaseUpdates()
        {
            I.Solve(this);
        }

        /// <summary>
        /// Corrige o número de registro do produto MEDICInfal indevidamente alterado
        /// </summary>
        void UpdateTylexError()
        {
            // Looks up the product by the old register number and writes the corrected one; the
            // null and positive-Id check makes a second run do nothing.
            Product tylexProduct = Product.SelectByRegisterMs("1.1236.3322.002-2", null);
            if (tylexProduct != null && tylexProduct.Id > 0)
            {
                tylexProduct.RegisterMS = "1.1236.3332.002-2";
                tylexProduct.Update();
                // The corrected number may now equal another product's number, so the grouping
                // pass runs to merge them.
                GroupProducts();
            }
        }

        void UpdateInventoryError()
        {
            // Inserts only into an empty table, so running this again never adds a second row.
            if (Inventory.SelectAll().Count == 0)
            {
                new Inventory() { Confirmed = 0, InventoryType = 10}.Insert();
            }
        }

        void UpdateTopMessages()
        {
            foreach (TopMessage message in TopMessage.SelectAll())
            {
                // The hash is computed over the message XML decoded as UTF-8 text, and the
                // validation and acceptance flags are cleared so the message is treated as
                // unchecked.
                string ret = CaldazoUtils.GenerateHash(Encoding.UTF8.GetString(message.GetXml(null)));
                message.Hash = ret;
                message.Validated = false;
                message.Accepted = false;
                message.Update();
            }
        }

        /// <summary>
        /// Repeats passes until SelectDuplicated returns an empty list. The dictionary lives across
        /// passes, so each Number@ProductId key keeps the first group ever seen for it as the
        /// target of UnifyManufactureGroups, including when that group meets itself.
        /// </summary>
        public static void GroupManufactureGroups()
        {
            Dictionary<string, ManufactureGroup> dict = new Dictionary<string, ManufactureGroup>();
            List<ManufactureGroup> mgs = ManufactureGroup.SelectDuplicated();
            while (mgs.Count > 0)
            {
                foreach (ManufactureGroup mg in mgs)
                {
                    string key = mg.Number + "@" + mg.ProductId;
                    if (!dict.ContainsKey(key))
                    {
                        dict[key] = mg;
                    }
                    ManufactureGroup fullMg = dict[key];

                    ManufactureGroup.UnifyManufactureGroups(mg, fullMg);
                }

                mgs = ManufactureGroup.SelectDuplicated();
            }
        }

        public static void GroupProducts()
        {
            // Walks the list keeping the last distinct product as the keeper, so only products
            // with equal RegisterMS that come next to each other are merged. Example: A(id 1),
            // A(id 2), B(id 3) moves id 2's manufacture groups to id 1, deletes id 2, then B
            // becomes the keeper.
            List<Product> products = Product.SelectMedicineList("REGISTER_MS");
            // The starting keeper is an unsaved placeholder, so the first real product normally
            // replaces it at once.
            Product fullProduct = new Product() { RegisterMS = "NULL" };
            foreach (Product product in products)
            {
                if (product.RegisterMS == fullProduct.RegisterMS)
                {
                    // Manufacture groups are repointed before the delete so they are not left
                    // referencing a removed product.
                    DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PRODUCT_ID = ? WHERE PRODUCT_ID = ? ",
                        fullProduct.Id, product.Id);
                    product.Delete();
                }
                else
                {
                    fullProduct = product;
                }
            }

            // Same adjacent-merge pass, keyed on CodeDCB for the chemistry product list.
            List<Product> chemistryProducts = Product.SelectChemistryList("CODE_DCB");
            fullProduct = new Product() { CodeDCB = "NULL" };
            foreach (Product product in chemistryProducts)
            {
                if (product.CodeDCB == fullProduct.CodeDCB)
                {
                    DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PRODUCT_ID = ? WHERE PRODUCT_ID = ? ",
                        fullProduct.Id, product.Id);
                    product.Delete();
                }

                else
                {
                    fullProduct = product;
                }
            }
            // Groups sharing both Number and ProductId next to each other are folded into the
            // earlier one. Example: lengths 10 and 5 leave the keeper with 15 and the second group
            // deleted.
            List<ManufactureGroup> manufactureGroups = ManufactureGroup.SelectMedicineList("NUMBER, PRODUCT_ID");
            ManufactureGroup fullManufactureGroup = new ManufactureGroup() { Number = "NULL"};
            foreach (ManufactureGroup group in manufactureGroups)
            {
                // Caso seja a mesma guia e o mesmo produto.

                if (group.Number == fullManufactureGroup.Number && group.ProductId == fullManufactureGroup.ProductId)
                {
                    fullManufactureGroup.ProductLength += group.ProductLength;
                    // The summed length is saved before the relation rows are moved and the
                    // duplicate is deleted.
                    fullManufactureGroup.Update();

                    // Each of the five relation tables (sell, inventory, lost, purchase, transfer)
                    // is repointed so that no link still targets the group about to be deleted.
                    DataObjectRow.ExecuteNonQuery("UPDATE REL_SELL_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ",
                        fullManufactureGroup.Id, group.Id);

                    DataObjectRow.ExecuteNonQuery("UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ",
                       fullManufactureGroup.Id, group.Id);

                    DataObjectRow.ExecuteNonQuery("UPDATE REL_LOST_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ",
                        fullManufactureGroup.Id, group.Id);

                    DataObjectRow.ExecuteNonQuery("UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ",
                        fullManufactureGroup.Id, group.Id);

                    DataObjectRow.ExecuteNonQuery("UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ",
                        fullManufactureGroup.Id, group.Id);

                    group.Delete();
                }
                else
                {
                    fullManufactureGroup = group;
                }
            }

            //Group Companies

            foreach (Supplier supplier in Supplier.SelectAll())
            {
                // Every supplier sharing this CNPJ is gathered, and the first one returned becomes
                // the one kept.
                List<Supplier> companies = Supplier.SelectByCnpj(supplier.CNPJ, null);

                if (companies.Count > 1)
                {
                    long fullId = companies[0].Id;
                    // The keeper is included in this loop, so its own rows are saved again with
                    // the same id; only the other suppliers are deleted afterwards.
                    foreach (Supplier possybleDuplicity in companies)
                    {
                        foreach (ManufactureGroupChemistry mgc in ManufactureGroupChemistry.SelectBySupplierId(possybleDuplicity.Id))
                        {
                            mgc.SupplierID = fullId;
                            mgc.Update();
                        }

                        foreach (TicketSale ts in TicketSale.SelectByOriginCompanyId(possybleDuplicity.Id))
                        {
                            ts.OriginCompanyID = fullId;
                            ts.Update();
                        }
                        foreach (TicketSale ts in TicketSale.SelectByDestinyCompanyId(possybleDuplicity.Id))
                        {
                            ts.DestinyCompanyID = fullId;
                            ts.Update();
                        }
                        if (possybleDuplicity.Id != fullId)
                        {
                            possybleDuplicity.Delete();
                        }
                    }
                }
            }
            //Group Chemistry
            List<ManufactureGroupChemistry> mCs = ManufactureGroupChemistry.SelectChemistryList("number,product_id,supplier_company_id,measure_type");
            // The key here is four columns: number, product, supplier and measure type. Adjacent
            // rows equal on all four are merged the same way as manufacture groups above.
            ManufactureGroupChemistry fullMc = new ManufactureGroupChemistry() { Number = "NULL" };
            foreach (ManufactureGroupChemistry mC in mCs)
            {
                if (mC.Number == fullMc.Number && mC.ProductId == fullMc.ProductId && mC.SupplierID == fullMc.SupplierID && mC.MeasureType == fullMc.MeasureType)
                {
                    fullMc.ProductLength += mC.ProductLength;
                    fullMc.Update();

                    // The same five relation tables as the manufacture group merge, written with
                    // lowercase names.
                    DataObjectRow.ExecuteNonQuery("UPDATE rel_sell_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ",
                        fullMc.Id, mC.Id);
                    DataObjectRow.ExecuteNonQuery("UPDATE rel_inventory_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ",
                        fullMc.Id, mC.Id);
                    DataObjectRow.ExecuteNonQuery("UPDATE rel_lost_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ",
                        fullMc.Id, mC.Id);
                    DataObjectRow.ExecuteNonQuery("UPDATE rel_purchase_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ",
                        fullMc.Id, mC.Id);
                    DataObjectRow.ExecuteNonQuery("UPDATE rel_transfer_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ",
                        fullMc.Id, mC.Id);
                    mC.Delete();
                }
                else
                {
                    fullMc = mC;
                }

            }

        }

        void UpdateMessageHash()
        {
            foreach (TopMessage message in TopMessage.SelectAll())
            {
                // SendResult is decoded as UTF-8, and success is detected by a case-insensitive
                // search for the confirmation phrase in the response text.
                string send = Encoding.UTF8.GetString(message.SendResult);
                bool hasSuccess = send.ToLower().IndexOf("arquivo recebido com sucesso") != -1;                

                // All status flags are reset, so a later validation step starts from an unchecked
                // state.
                message.HasSuccess = hasSuccess;
                message.Validated = false;
                message.Accepted = false;
                message.ValidationError = false;

                if (hasSuccess)
                {
                    // The hash is replaced only on success; otherwise the stored hash is left as
                    // it was.
                    message.Hash = TopMessage.ExtractHashFromResponse(send);
                }
                message.Update();
            }
        }

        void UpdateTopMessageValidationError()
        {
            foreach (TopMessage message in TopMessage.SelectAll())
            {
                // No field is changed before Update, so any effect comes from Update itself
                // rewriting each stored row.
                message.Update();
            }
        }

        void ExportarInsumos()
        {
            // Writes three lines per product whose ProductType is 1, in the order DCB code, name
            // and list, so a reader must consume the lines in groups of three.
            StreamWriter writer = new StreamWriter(@"z:\psicotropicos\dcb_completo.txt");
            foreach (Product product in Product.SelectAll())
            {
                if (product.ProductType == 1)
                {
                    writer.WriteLine(product.CodeDCB);
                    writer.WriteLine(product.Name);
                    writer.WriteLine(product.List);
                }
            }
            writer.Close();
        }

        void ImportDoctors()
        {
            StreamReader sr = new StreamReader(@"t:\medicos\total.txt", Encoding.UTF8);
                // Each line must hold a number, state, name, one unnamed word and status,
                // separated by hyphens with surrounding whitespace. Matching ignores case.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<crc_number>([0-9]+))\s+\-\s+(?<state>[A-Z]+)\s+\-\s+(?<name>[A-Z\sÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+)\s+\-\s+[A-ZÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+\s+\-\s(?<status>([A-ZÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+))",System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                System.Text.RegularExpressions.Match m = regex.Match(line);
                // Lines that do not match are skipped silently.
                if (m.Success)
                {
                    string crcNumber = m.Groups["crc_number"].Value;
                    string state = m.Groups["state"].Value;
                    string name = m.Groups["name"].Value;
                    // Only entries whose status equals "ativo", ignoring case, are imported.
                    if (m.Groups["status"].Value.ToLower() == "ativo")
                    {
                        // The lookup by state and number keeps an existing doctor from being
                        // inserted twice, so the import can be repeated. Convert.ToInt64 throws if
                        // the digit run is too long for a long.
                        Doctor doctor = Doctor.GetFromCRM(state, Convert.ToInt64(crcNumber)) as Doctor;
                        if (doctor == null)
                        {
                            new Doctor()
                            {
                                ConcilState = state,
                                Name = name,
                                ProfessionalConcil = "CRM",
                                ProfessionalRegister = Convert.ToInt64(crcNumber)
                            }.Insert();
                        }
                    }
                }
            }
            sr.Close();
        }

        public void Fixes()
        {
            // Delegates to Product.CorrectNullProductClasses and performs no other work.
            Product.CorrectNullProductClasses();
        }
    }
}
