/*
 * Builds the data that a movements validation run works on: the medicine and chemical movements
 * within the interval, and one stock state object per inventory batch. The stock states are seeded
 * from the inventory returned by the sync service. Medicine states are keyed by register and
 * batch, and chemical states by DCB, batch and supplier CNPJ. Initialize must run before any
 * property is read, because until then every list and dictionary is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations
{
    /// <summary>
    /// Validador de movimentações.
    /// </summary>
    public class MovimentationsContext
        : ContextBase
    {
        /// <summary>
        /// Inicializa a classe de validação de movimentações.
        /// </summary>
        public MovimentationsContext(DateTime startDate, DateTime endDate, IWriteableView writeableView)
            :  base(startDate, endDate, writeableView)
        {
            // The sync service field starts as null and nothing in this class assigns it, so this
            // Solve call has to fill it before Initialize reaches LoadStock.
            IoC.I.Solve(this);
        }

        [Inject]
        private ISngpcSyncService _syncService = null;

        /// <summary>
        /// These lists stay null until LoadProducts runs.
        /// </summary>
        private List<ViewMedicine> _medicines;
        private List<ViewChemistry> _chemistries;

        /// <summary>
        /// Each key is a (DCB, batch, supplier CNPJ) tuple. Tuples compare by value, so an equal
        /// key built elsewhere finds the same handle.
        /// </summary>
        private Dictionary<Tuple<string, string, string>, ChemistryStockHandle> _chemistryStockStates;
        /// <summary>
        /// Each key is a (register, batch) tuple. A movement can only be matched to its handle by
        /// rebuilding the tuple with those same two strings.
        /// </summary>
        private Dictionary<Tuple<string, string>, MedicineStockHandle> _medicineStockStates;

        /// <summary>
        /// Recupera as movimentações de medicamentos.
        /// </summary>
        public IEnumerable<ViewMedicine> Medicines { get { return _medicines; } }

        /// <summary>
        /// Recupera as movimentações de quimicos.
        /// </summary>
        public IEnumerable<ViewChemistry> Chemistries { get { return _chemistries; } }

        /// <summary>
        /// Recupera os estados dos quimicos.
        /// A chave primaria é formada pela dcb da chemistry, numero do lote de fabrição e cnpj do fornecedor. 
        /// </summary>
        public Dictionary<Tuple<string, string, string>, ChemistryStockHandle> ChemistryStockStates { get { return _chemistryStockStates; } }

        /// <summary>
        /// Recupera os estados dos medicamentos.
        /// A chave primaria é formada pelo registro na anvisa, numero do lote de fabrição.
        /// </summary> 
        public Dictionary<Tuple<string, string>, MedicineStockHandle> MedicineStockStates { get { return _medicineStockStates; } }
        
        /// <summary>
        /// Inicializa o contexto.
        /// </summary>
        public void Initialize()
        {
            // Both dictionaries are rebuilt on every call, so calling Initialize again discards
            // any state already applied to the handles.
            LoadStock();
            LoadProducts(StartDate, EndDate);
        }

        private void LoadProducts(DateTime startDate, DateTime endDate)
        {
            // Movements whose OperationType is 10 or more are dropped; for example, a row with 12
            // is removed and a row with 3 is kept.
            _medicines = ViewMedicine.SelectByInterval(startDate, endDate).Where(x => x.OperationType < 10).ToList();
            _chemistries = ViewChemistry.SelectByInterval(startDate, endDate).Where(x => x.OperationType < 10).ToList();

            // Builds one Product per movement to read its status, so the number of product loads
            // grows with the number of rows. Movements of inactive products are excluded.
            _medicines = _medicines.Where(x => { 
                Product p = new Product(x.ProductId);
                return p.Status == ProductStatus.Active.To<short>(); 
            }).ToList();

            _chemistries = _chemistries.Where(x =>
            {
                // Chemical rows carry no product id of their own, so the product is reached
                // through the row's manufacture group.
                ManufactureGroup man = new ManufactureGroup(x.ManufactureGroupID);
                Product p = new Product(man.ProductId);
                return p.Status == ProductStatus.Active.To<short>();
            }).ToList();

            
        }

        private void LoadStock()
        {
            _medicineStockStates = new Dictionary<Tuple<string, string>, MedicineStockHandle>();
            _chemistryStockStates = new Dictionary<Tuple<string, string, string>, ChemistryStockHandle>();

            var stock = _syncService.GetInventory();
            // The indexer assignment means a later item with the same register and batch replaces
            // the earlier handle instead of throwing.
            foreach (var item in stock.Body.Medicines.Items)
            {
                var handler = new Tuple<string, string>(item.Item.RegMs, item.Item.ManufactureGroupNumber);
                // The handle constructor throws ArgumentNullException when the register or batch
                // is null. A count of 0 marks the handle as not being on the inventory.
                MedicineStockStates[handler] = new MedicineStockHandle(item.Item.RegMs, item.Item.ManufactureGroupNumber, item.Item.Count);
            }

            foreach (var item in stock.Body.Chemistries.Items)
            {
                var handler = new Tuple<string, string, string>(item.Item.Dcb, item.Item.ManGroupNumber, item.Item.SupplierCnpj);
                // Duplicate (DCB, batch, CNPJ) keys also overwrite the earlier handle, so the last
                // item wins.
                ChemistryStockStates[handler] = new ChemistryStockHandle(item.Item.Dcb
                                                                            , item.Item.ManGroupNumber
                                                                            , item.Item.SupplierCnpj
                                                                            , item.Item.Count);
            }
        }

    }
}
