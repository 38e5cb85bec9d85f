using System;

using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations
{
    /// <summary>
    /// Manipula o estado de um produto e suas movimentações.
    /// </summary>
    public class MedicineStockHandle
        : ProductStateBase
    {
        private readonly bool _isNotOnInventory;
        private readonly string _manGroup;
        private readonly string _regMs;
        private int _count;

        private DateTime _countErrorDate = DateTime.MinValue;
        private ViewMedicine _errorMedicine = null;
        private bool _hasNoCount = false;

        private string _error = string.Empty;
        
        /// <summary>
        /// Inicializa a classe de stok handler.
        /// <param name="regMs">Registro do medicamento na Anvisa.</param>
        /// <param name="manGroup">Grupo de fabricação do medicamento.</param>
        /// <param name="count">Quantidade do medicamento segundo o inventário.</param>
        /// </summary>
        public MedicineStockHandle(string regMs, string manGroup, int count)
        {
            if (regMs == null)
                throw new ArgumentNullException("regMs");
            if (manGroup == null)
                throw new ArgumentNullException("manGroup");

            _regMs = regMs;
            _manGroup = manGroup;
            _count = count;
            
            // A batch whose regulator inventory count is zero is treated as absent from the
            // inventory, which changes the wording of any later shortage message.
            _isNotOnInventory = Count == 0;
        }

        /// <summary>
        /// Recupera o texto do último erro ocorrido.
        /// Só deve ser recuperado o erro caso algum erro tenha ocorrido durante alguma movimentação.
        /// </summary>
        public string Error { get { return _error; } }

        /// <summary>
        /// Recupera o medicamento que ocasionou algum erro.
        /// Só deve ser recuperado o medicamente caso algum tenha ocorrido durante alguma movimentação.
        /// </summary>
        public ViewMedicine ErrorMedicine { get { return _errorMedicine; } }

        /// <summary>
        /// Recupera o registro do medicamento na AnvisaV.
        /// </summary>
        public string RegMs { get { return _regMs; } }

        /// <summary>
        /// Recupera o grupo de fabricação do medicamento.
        /// </summary>
        public string ManGroup { get { return _manGroup; } }

        /// <summary>
        /// Recupera a quantidade do medicamento na ANVISA.
        /// </summary>
        public int Count { get { return _count; } }
        
        /// <summary>
        /// Envia uma movimentação para ser processada e alterada o estado do produto.
        /// <param name="vwMedicine">Movimentação do medicamento.</param>
        /// </summary>
        public void SendMovimentation(ViewMedicine vwMedicine)
        {
            
            // ProductLength is the quantity moved; it is converted to int, so the running count
            // works in whole units.
            int count = Convert.ToInt32(vwMedicine.ProductLength);
            var operationType = Convert.ToInt32(vwMedicine.OperationType);
            
            switch(operationType)
            {
                case (int)DataMovimentationUtils.EnumMovimentationType.Purchase:
                    {
                        // A purchase raises the running count; once a shortage has been recorded,
                        // the first purchase that brings the count back to zero or above reports
                        // that it is dated after the earlier outgoing movements.
                        _count = Count + count;

                        // _hasNoCount is never cleared, so every later purchase that leaves the
                        // count non-negative replaces the message; _countErrorDate holds the date
                        // of the latest shortage, e.g. a sale on 03/05 then a purchase on 10/05
                        // suggests moving the purchase to 03/05 at most.
                        if (Count >= 0 && _hasNoCount)
                        {
                            _errorMedicine = vwMedicine;
                            _error = string.Format("Existe uma movimentação de entrada do medicamento '{0}' do lote '{1}' na data de {2} que irá causar erros de quantidade se não for alterada para no máximo a data de {3}, isto é, existem saidas antes de entradas de medicamentos.", 
                                                    vwMedicine.ProductName, 
                                                    vwMedicine.ManufactureGroupNumber, 
                                                    vwMedicine.OperationDate.ToString("dd/MM/yyyy"),
                                                    _countErrorDate.ToString("dd/MM/yyyy"));
                        }

                    }
                    break;
                // Sales, transfers and losses all lower the count; the count is allowed to go
                // negative so later purchases can show whether the shortage came only from
                // ordering.
                case (int)DataMovimentationUtils.EnumMovimentationType.Sell:
                case (int)DataMovimentationUtils.EnumMovimentationType.Transfer:
                case (int)DataMovimentationUtils.EnumMovimentationType.Lost:
                    {
                        // The count before this movement is kept for the message, e.g. 5 in stock
                        // and a sale of 8 reports 5, not -3.
                        int original_count = Count;
                        _count = Count - count;

                        if(Count < 0)
                        {
                            _hasNoCount = true;
                            _errorMedicine = vwMedicine;
                            // Operation types 2 to 4 index MOVIMENTATION_TEXTS at type minus one,
                            // so that table's order has to follow MovimentationType.
                            if(_isNotOnInventory)
                            {
                                _error = string.Format("O medicamento '{0}' de lote '{1}' não está cadastrado no seu inventário da ANVISA, não sendo possível efetuar a movimentação de [{2}] de {3} quantidade(s) do dia '{4}'.", 
                                                        vwMedicine.ProductName, 
                                                        vwMedicine.ManufactureGroupNumber,
                                                        MOVIMENTATION_TEXTS[Convert.ToInt32(vwMedicine.OperationType) - 1],
                                                        count,
                                                        vwMedicine.OperationDate.ToString("dd/MM/yyyy"));
                            }
                            else
                            {
                                _error = string.Format("O medicamento '{0}' de lote '{1}' não possui quantidade suficiente ({2}) para efetuar a movimentação de [{3}] de ({4}) quantidade(s) do dia '{5}'.", 
                                                        vwMedicine.ProductName, 
                                                        vwMedicine.ManufactureGroupNumber,
                                                        original_count,
                                                        MOVIMENTATION_TEXTS[Convert.ToInt32(vwMedicine.OperationType) - 1],
                                                        count,
                                                        vwMedicine.OperationDate.ToString("dd/MM/yyyy"));
                            }

                            // Only outgoing movements that leave the count negative update this
                            // date, so it marks the latest shortage a purchase would need to come
                            // before.
                            _countErrorDate = vwMedicine.OperationDate;
                        }
                    }
                    break;
                // Register adjustments do not change the running count.
                case 0: // ajuste de inventário
                    break;
            }
        }
    }
}
