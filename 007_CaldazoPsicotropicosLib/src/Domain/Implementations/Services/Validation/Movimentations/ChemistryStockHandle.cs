using System;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations
{
	/// <summary>
	/// Responsavel por controlar a quantidade em estoque de um insumo.
	/// </summary>
	public class ChemistryStockHandle : ProductStateBase
	{
		//**********************************************
		//* Variáveis
		//**********************************************
		private readonly string _dcb;
		/// <summary>
		/// This is fixed at construction: a lot that starts at zero is treated as missing from the
		/// inventory.
		/// </summary>
		private readonly bool _isNotOnInventory;
		private readonly string _manGroup;

		private readonly string _supplierCnpj;
		private string _error = string.Empty;
		private decimal _count;
		/// <summary>
		/// This holds the date of the last exit that drove the count below zero, and the entry
		/// message suggests it.
		/// </summary>
		private DateTime _countErrorDate = DateTime.MinValue;
		private ViewChemistry _errorChemistry;
		/// <summary>
		/// Once this is set it never clears, so every later entry that brings the count back to
		/// zero or above reports an error.
		/// </summary>
		private bool _hasNoCount;

		/// <summary>
		/// Inicia o manipulador de insumos
		/// </summary>
		public ChemistryStockHandle ( string dcb, string manGroup, string supplierCnpj,
			decimal count )
		{
			if ( dcb == null ) throw new ArgumentNullException ( "dcb" );

			if ( manGroup == null ) throw new ArgumentNullException ( "manGroup" );

			_dcb = dcb;
			_manGroup = manGroup;

			_supplierCnpj = supplierCnpj;

			_count = count;
			_isNotOnInventory = _count == decimal.Zero;
		}

		public decimal Count
		{
			get { return _count; }
			set { _count = value; }
		}

		public string Error
		{
			get { return _error; }
		}

		public ViewChemistry ErrorChemistry
		{
			get { return _errorChemistry; }
		}

		public string SupplierCnpj
		{
			get { return _supplierCnpj; }
		}

		/// <summary>
		/// Retorna o grupo de fabricação do medicamento (proveniente do txt enviado).
		/// </summary>
		public string ManGroup
		{
			get { return _manGroup; }
		}

		/// <summary>
		/// Retorna o DCB do medicamento (proveniente do txt enviado).
		/// </summary>
		public string Dcb
		{
			get { return _dcb; }
		}

		/// <summary>
		/// Aplica a movimentação do insumo à quantidade em estoque.
		/// </summary>
		/// <param name="vwChemistry">A movimentação do insumo.</param>
		public void SendMovimentation ( ViewChemistry vwChemistry )
		{
			// Pega a informação de quantidade de unidades do insumo selecionado.
			var unity = vwChemistry.ProductLength;
			// Codes 1 to 4 index MOVIMENTATION_TEXTS with an offset of one, and any other code is
			// ignored.
			var operationType = Convert.ToInt32 ( vwChemistry.OperationType );

			switch ( operationType )
			{
				case 1: // Entrada por Compra
					_count += unity;

					// For example, starting at 0, an exit of 5 gives -5, and a later entry of 5
					// gives 0, which reports that the entry has to be dated on or before the exit.
					if ( _count >= decimal.Zero && _hasNoCount )
					{
						_errorChemistry = vwChemistry;

						_error = string.Format (
							"Existe uma movimentação de entrada do insumo '{0}' do lote '{1}' " +
							"na data de {2} que irá causar erros de quantidade se não for alterada " +
							"para no máximo a data de {3}, isto é, existem saidas antes de entradas de " +
							"insumos.", vwChemistry.ProductName,
							vwChemistry.ManufactureGroupNumber.ToUpper (),
							vwChemistry.OperationDate.ToString ( "dd/MM/yyyy" ),
							_countErrorDate.ToString ( "dd/MM/yyyy" ) );
					}

					break;

				case 2: // Saída por Venda
				case 3: // Saída por Perda
				case 4: // Saída por Transferência
					// The count before the exit is kept so the error can report how much stock was
					// on hand.
					var onInventoryCount = (decimal) _count;
					_count -= unity;

					// This fires on every exit while the count stays negative, and each time it
					// overwrites the error and its date.
					if ( _count < decimal.Zero )
					{
						_hasNoCount = true;
						_errorChemistry = vwChemistry;

						// A lot that started at zero gets the "not in inventory" message instead
						// of the "not enough stock" one.
						if ( _isNotOnInventory )
						{
							_error = string.Format (
								"O insumo '{0}' de lote '{1}' não está cadastrado no seu inventário da " +
								"ANVISA, não sendo possível efetuar a movimentação de [{2}] de {3} " +
								"quantidade(s) do dia '{4}'.", vwChemistry.ProductName,
								vwChemistry.ManufactureGroupNumber.ToUpper (),
								MOVIMENTATION_TEXTS[ Convert.ToInt32 ( vwChemistry.OperationType ) - 1 ],
								unity, vwChemistry.OperationDate.ToString ( "dd/MM/yyyy" ) );
						}
						else
						{
							_error = string.Format (
								"O insumo '{0}' de lote '{1}' não possui quantidade suficiente ({2}) " +
								"para efetuar a movimentação de [{3}] de ({4}) quantidade(s) do dia " +
								"'{5}'.", vwChemistry.ProductName,
								vwChemistry.ManufactureGroupNumber.ToUpper (),
								onInventoryCount,
								MOVIMENTATION_TEXTS[ Convert.ToInt32 ( vwChemistry.OperationType ) - 1 ],
								unity, vwChemistry.OperationDate.ToString ( "dd/MM/yyyy" ) );
						}

						// The latest shortfall date becomes the latest date that a later entry's
						// message will suggest.
						_countErrorDate = vwChemistry.OperationDate;
					}
					break;
			}
		}
	}
}
