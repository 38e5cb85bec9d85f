/*
 * Checks that the therapeutic use recorded for each medicine and chemistry movement's product
 * matches the therapeutic use that the SNGPC inventory gives for the same product and lot.
 * InitializeTherapeuticUseMaps loads the inventory from the sync service into two dictionaries.
 * Medicines are keyed by registration number and lot, and chemistries by DCB code, lot and
 * supplier CNPJ. The two Validate…Movimentations methods query the database for each movement,
 * build the matching key, and raise an error when the stored use differs. The maps must be filled
 * before those methods run, because a key absent from a map never raises an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    /// <summary>
    /// Objeto responsável por validar o uso terapéutico de um produto. 
    /// </summary>
    public partial class InvalidTherapeuticUseValidator : MovimentationsValidatorBase
    {
        /// <summary>
        /// Source of the SNGPC inventory read by InitializeTherapeuticUseMaps; nothing in this
        /// class assigns it except the constructor's Solve call.
        /// </summary>
        [Inject] private ISngpcSyncService _sngpcSyncService;

        /// <summary>
        /// Mapa que indica o uso terapaêutico de cada produto (de um lote de fabricação + fornecedor).
        /// </summary>
        private readonly Dictionary<Tuple<string, string, string>, TherapeuticUse> _chemistryTherapeuticUseMap = new Dictionary<Tuple<string, string, string>, TherapeuticUse>();

        /// <summary>
        /// Mapa que indica o uso terapaêutico de cada produto (de um lote de fabricação).
        /// </summary>
        private readonly Dictionary<Tuple<string, string>, TherapeuticUse> _medicineTherapeuticUseMap = new Dictionary<Tuple<string, string>, TherapeuticUse>();
                        
        public InvalidTherapeuticUseValidator()
        {
            // Hands this instance to the container so the [Inject] field is filled before any map
            // is built.
            IoC.I.Solve(this);
        }
        
        /// <summary>
        /// Realiza a validação das movimentações
        /// </summary>
        /// <param name="context">Contexto com a lista de movimentações a serem validadas</param>
        public override void Validate(MovimentationsContext context)
        {
        }

        /// <summary>
        /// Raises a medicine error for each movement whose product class differs from the
        /// inventory's therapeutic use for the same registration number and lot.
        /// </summary>
        private void ValidateMedicineMovimentations(MovimentationsContext context)
        {
            foreach (var viewMedicine in context.Medicines)
            {
                // Reads one row per movement; the uppercase column aliases are read back through
                // the dynamic object as lowercase members (reg_ms, man_group, therapeutic_use).
                dynamic productInfo = DataObjectUtils.ExpandoQuery("SELECT MANUFACTURE_GROUP_NUMBER AS MAN_GROUP, PRODUCT.REGISTER_MS AS REG_MS, PRODUCT.PRODUCT_CLASS AS THERAPEUTIC_USE FROM VW_MEDICINE " +
                                                                    "INNER JOIN PRODUCT ON PRODUCT.ID = VW_MEDICINE.PRODUCT_ID " +
                            "WHERE VW_MEDICINE.ID = ?", viewMedicine.Id).FirstOrDefault();
                string regMs = productInfo.reg_ms;
                string manGroup = productInfo.man_group;
                var therapeuticUse = (TherapeuticUse)productInfo.therapeutic_use;

                // The registration number is reduced with NumbersOnly and the lot is trimmed
                // before they form the lookup key.
                regMs = regMs.NumbersOnly();
                manGroup = manGroup.Trim();

                var key = new Tuple<string, string>(regMs, manGroup);

                // A movement with no inventory entry for its key passes silently; only a known key
                // with a different use is flagged.
                if(_medicineTherapeuticUseMap.ContainsKey(key))
                {
                    var validTherapeuticUse = _medicineTherapeuticUseMap[key];

                    if(therapeuticUse != validTherapeuticUse)
                        CreateErrorOfMedicine(viewMedicine);
                }
            }
        }

        /// <summary>
        /// Does the same check as the medicine pass, but for chemistries, with the supplier CNPJ as
        /// a third key part. The supplier is reached through the manufacture group's supplier
        /// company.
        /// </summary>
        private void ValidateChemistryMovimentations(MovimentationsContext context)
        {
            foreach (var viewChemistry in context.Chemistries)
            {
                dynamic productInfo = DataObjectUtils.ExpandoQuery ("SELECT MANUFACTURE_GROUP_NUMBER AS MAN_GROUP, PRODUCT.CODE_DCB AS DCB, COMPANY.CNPJ AS SUPPLIER_CNPJ, PRODUCT.PRODUCT_CLASS AS THERAPEUTIC_USE FROM VW_CHEMISTRY " +
                                                                        "INNER JOIN PRODUCT ON PRODUCT.ID = VW_CHEMISTRY.PRODUCT_ID " +
                                                                        "INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = VW_CHEMISTRY.MANUFACTURE_GROUP_ID " +
                                                                        "INNER JOIN COMPANY ON COMPANY.ID = MAN_GROUP_CHEM.SUPPLIER_COMPANY_ID " +
                            "WHERE VW_CHEMISTRY.ID = ?", viewChemistry.Id).FirstOrDefault();

                string dcb = productInfo.dcb;
                string manGroup = productInfo.man_group;
                string supplierCnpj = productInfo.supplier_cnpj;
                var therapeuticUse = (TherapeuticUse)productInfo.therapeutic_use;

                dcb = dcb.NumbersOnly();
                manGroup = manGroup.Trim();
                // The CNPJ gets the same NumbersOnly reduction as the DCB, while the lot is only
                // trimmed.
                supplierCnpj = supplierCnpj.NumbersOnly();

                var key = new Tuple<string, string, string>(dcb, manGroup, supplierCnpj);

                if (_chemistryTherapeuticUseMap.ContainsKey(key))
                {
                    var validTherapeuticUse = _chemistryTherapeuticUseMap[key];

                    if (therapeuticUse != validTherapeuticUse)
                        CreateErrorOfChemistry(viewChemistry);
                }
            }
        }

        /// <summary>
        /// Fills both maps from the current inventory and returns true. It returns false, leaving
        /// the maps unchanged, when the service returns no inventory. An entry with a repeated key
        /// overwrites the earlier one.
        /// </summary>
        private bool InitializeTherapeuticUseMaps()
        {
            var sngpcInventory = _sngpcSyncService.GetInventory();

            if (sngpcInventory == null)
                return false;

            // A null item list becomes an empty array, so that kind adds no entries instead of
            // failing in the loop.
            var medicines = sngpcInventory.Body.Medicines.Items ?? new InventoryMedicine[0];
            var chemistries = sngpcInventory.Body.Chemistries.Items ?? new InventoryChemistry[0];


            foreach (var inventoryMedicine in medicines)
            {
                 // Inventory keys are stored exactly as received, without the NumbersOnly or Trim
                 // applied to the movement-side keys.
                 var key = new Tuple<string, string>(inventoryMedicine.Item.RegMs, inventoryMedicine.Item.ManufactureGroupNumber);
                 _medicineTherapeuticUseMap[key] = inventoryMedicine.Item.Therapeutic.Value;
            }

            foreach (var inventoryChemistry in chemistries)
            {
                var key = new Tuple<string, string, string>(inventoryChemistry.Item.Dcb, inventoryChemistry.Item.ManGroupNumber, inventoryChemistry.Item.SupplierCnpj);
                // The chemistry use is stored directly, while the medicine use above is taken
                // through .Value.
                _chemistryTherapeuticUseMap[key] = (inventoryChemistry.Item.Therapeutic);
            }

            return true;
        }
    }
}
