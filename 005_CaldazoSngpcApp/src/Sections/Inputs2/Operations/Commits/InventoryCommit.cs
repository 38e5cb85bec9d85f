using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits
{
    public class InventoryCommit : Base.OperationCommitBase
    {
        public InventoryCommit(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
        }

        /// <summary>
        /// Faz o gerenciamento de persistência dos itens gerado 
        /// pela operacão Inventory
        /// </summary>
        public override void Execute(IEnumerable<InteractionItem> items)
        {
    
            if (items == null) throw new ArgumentNullException(nameof(items));

            // Materialised once so that validation, the model lookups and the queued closures all
            // read the same items, and a lazy source is not enumerated several times.
            items = items.ToArray();

            //Valida os itens antes das inserções no BD 
            ValidateProductItemsData(items);

            /*B A S E    O B J E C T*/

            //[1]é o cabeçalho da operação de ajuste e/ou inventário
            var inventoryModel = items.FindModel<InventoryModel>();

            //[N]são os produtos da operação de ajuste e/ou inventário
            var productModels = items.FindModels<ProductModel>();

            //[Le]são os produtos excluídos da operação de ajuste e/ou inventário
            var deletedProductModels = items.FindDeletedModels<ProductModel>();

            //Valida o objeto inventario, ele é essencial na operação
            if (inventoryModel == null) throw new OperationValidationException(nameof(inventoryModel));

            //Um ajuste leva a quantidade do cartão com o sinal da sua natureza: a compra entra, as outras saem
            foreach (var model in productModels.OfType<AdjustProductModel>())
                model.Count = model.Kind == CorrectionKinds.Purchase ? Math.Abs(model.Count) : -Math.Abs(model.Count);

            //Agrupa os produtos em dois grupos, os que são idênticos ("origem") fica em A1 os que são diferentes em A2
            var unifiedProducts = Unify(productModels);

            //Enfileira as operações para processamento na transação
            Queue.Enqueue(trans =>
            {
                //Faz a verificação de integridade dos produtos
                ValidateApprovedProducts(productModels, trans);

                //P1 -> Caso origem e destino são diferentes, a origem fica apenas com * _OldCount.
                //Agrupa os produtos em dois grupos, os que são idênticos ("origem") fica em A1 os que são diferentes em A2
                var unifiedDiff = unifiedProducts
                    .Where(x => x.Count != x.OldCount || x.ManGroupId != x.OldManGroupId)
                    .ToArray();

                //Caso o grupo (diff) ou excluídos tenha ao menos um item, então persiste no banco de dados
                //Critétio para execução (já calculado acima): |diff| > 0 OR |deletedProductModels| > 0
                //Nota: ToArray aqui não é apenas uma questão de performance, pois quanto estamos trabalhando apenas no servidor, tornar um enumerable nao
                //      é tão importante assim p às mudanças de estado que são feitas atualmente no objeto
                if (unifiedDiff.Any() || deletedProductModels.Any())
                {
                    // Order matters: CommitInventory sets InventoryId, and the operation, REL and
                    // cleanup steps all read it.
                    CommitInventory(trans, inventoryModel);
                    CommitOperation(trans, inventoryModel);

                    //P2 -> remove da criação da __rel
                    foreach (var productModel in deletedProductModels)
                        DeleteRelInventoryManGroup(trans, productModel, inventoryModel);
                    
                    //P3 -> cria __mgp com count diferente de old ou novo manid
                    foreach (var productModel in unifiedDiff)
                    {
                        CommitManGroup(trans, productModel, HelperExecuteTypes.Auto);

                        //P4 -> Caso a origem e destino forem diferentes, bifurca a origem como produto independente 
                        //      com findby _OldCount ou ids, e separa as quantidades ? isso é para que a baixa seja de todos os medicamentos ?
                        foreach (var model in ForkProductModel(trans, productModel, inventoryModel))
                        {
                            // The fork loop commits the batch again, after the destination's Old*
                            // fields have been reset.
                            CommitManGroup(trans, model, HelperExecuteTypes.Auto);

                            //persiste a __rel tanto do FORK (origem) como do produto normal (destino)
                            CommitRelInventoryManGroup(trans, model, inventoryModel);
                        }
                    }
                    
                    // Runs last, so it sees the final REL rows. An inventory left with none is
                    // deleted together with its operation.
                    Cleanup(trans, inventoryModel);
                }
            });

            // Logging runs after the queued work and uses the same unified and deleted product
            // lists.
            Queue.EnqueueAfter(() =>
            {
                //Caso tenha log na operação, faz o registro
                if (SingletonPattern<MainConfig>.Instance.LogEnable)
                {
                    // A new inventory is logged as Insert, an existing one as
                    // Update.
                    var nature = inventoryModel.Role == ProductState.New?  EnumNatureLogType.Insert: EnumNatureLogType.Update;

                    //Persiste no LOG como operação em novo produto e operação em altereção de produtos
                    CreateProductLog(unifiedProducts, inventoryModel, EnumOperationLogType.Adjust, nature);
                    CreateProductLog(deletedProductModels, inventoryModel, EnumOperationLogType.Adjust, EnumNatureLogType.Delete);
                }
            });
        }
            
        #region Block

        /// <summary>
        /// Faz a validação dos itens de produto e determina se estão validos para salvar, caso não estás um exceção é disparada.
        /// </summary>
        private void ValidateProductItemsData(IEnumerable<InteractionItem> items)
        {
            //Filtra os produtos que não estão Emptys/Deleted
            var productItems = items.OfType<InventoryProductItem>().Where(x => !x.IsDeleted && !x.IsEmpty);

            //Faz a verificação para a inserção de IDs em números de lotes inválidos
            var emptyManGroup = productItems.FirstOrDefault(x => x.Model.ManGroupNumber.IsEmpty());

            //Faz a verificação para a inserção de IDs em medicamentos e/ou insumos inválidos
            var invalidProduct = productItems.FirstOrDefault(x => x.Model.ProductId == null);
            // The empty-product check runs before the empty-batch check, so its message wins when
            // an item has both problems.
            if (invalidProduct != null)
                throw new ItemValidationException("Não é possível cadastrar medicamentos ou insumos com o campo vazio.", invalidProduct);
            if (emptyManGroup != null)
                throw new ItemValidationException("Não é possível cadastrar medicamentos ou insumos com número de lote vazio.", emptyManGroup);

            //Faz validação dos produtos cadastrados
            var noErrors = productItems.FirstOrDefault(x => x.Model.Count < 0);
            if (noErrors != null)
                throw new ItemValidationException("Não é possível cadastrar medicamentos ou insumos com quantidades negativas.", noErrors);
        }

        /// <summary>
        /// Splits a product whose batch changed into a source and a destination. The source gets
        /// Count 0 and its old batch, so its REL difference is 0 - OldCount, which takes the old
        /// quantity out. The destination's OldCount becomes the batch count at the inventory date,
        /// so only the real change is applied. Example: 30 moved from batch A to batch B with Count
        /// 50, where B already holds 20. A gets -30 and B gets 50 - 20 = 30. The source is returned
        /// first.
        /// </summary>
        private ProductModel[] ForkProductModel(FbTransaction trans, ProductModel model, InventoryModel inventoryModel)
        {
            //Caso a origem e destino sejam diferentes, separa elas
            if (model.OldManGroupId != model.ManGroupId && model.OldManGroupId != null)
            {
                // The clone must be taken before the Old* fields of model are overwritten below,
                // so that src keeps the original batch, product and count.
                var src = (ProductModel) model.Clone();

                // Throws if ManGroupId is null, so the destination batch must already be known
                // here.
                var countFromDate = ManufactureGroup.GetCountFromDate(model.ManGroupId.Value, inventoryModel.Date, trans);
                
                //Prepara o novo produto DEST
                model.OldCount = countFromDate; //carrega a quantidade do dest, que depois será atualizada no update caso necessário
                model.OldManGroupId = model.ManGroupId;
                model.OldProductId = model.ProductId;
                model.OldManGroupNumber = model.ManGroupNumber;
                src.Count = 0;
                src.ManGroupId = src.OldManGroupId;
                src.ProductId = src.OldProductId;
                src.ManGroupNumber = src.OldManGroupNumber;

                return new[] { src, model };
            }

            return new[] { model };
        }
        
        private void Cleanup(FbTransaction trans, InventoryModel inventoryModel)
        {
            var id = inventoryModel.InventoryId;
            // With no header id there is nothing to clean up.
            if (id == null) return;
            var diffCount = trans.ExecuteScalar<long>("SELECT COUNT(ID) AS C FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?", id.Value);
            if (diffCount == 0)
            {
                trans.ExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", inventoryModel.InventoryId);
                trans.ExecuteNonQuery("DELETE FROM OPERATION WHERE INVENTORY_ID = ?", inventoryModel.InventoryId);
            }
        }

        /// <summary>
        /// Faz a validação do produto e contagem de estoque
        /// </summary>
        private void ProcessStock(FbTransaction trans, bool isDelete, InventoryModel inventoryModel, AdjustProductModel productModel)
        {
            // The sign is flipped once for isDelete, once for Sell, Transfer or
            // Lost, and once more for Cancelation. Example: Count 10 of kind Sell under
            // Cancelation gives -10 and then 10; under Inventory it gives -10.
            decimal oldCount;

            //Faz a inversão de contagem caso, seja a exclusão/cancelamento
            //Condições:
            //{1} isDelete == true e (Cancelamento | Correção | Inventário)
            //{2} isDelete == false e (Compra | Dev. De Compra | Dev. De Venda)
            if (productModel.Kind == null)
                throw new InvalidOperationException();
            if (productModel.AdjustOperation == null)
                throw new InvalidOperationException();

            // productModel.Count is overwritten with the signed result below.
            oldCount = productModel.Count;

            if (isDelete)
                oldCount = -oldCount;

            // Inverte as saídas e entradas
            switch (productModel.Kind.Value)
            {
                case CorrectionKinds.Purchase:
                    break;
				case CorrectionKinds.Sell:
				case CorrectionKinds.Transfer:
				case CorrectionKinds.Lost:
					oldCount = -oldCount;
					break;
				default:
					// Any kind other than the four listed throws.
					throw new ArgumentOutOfRangeException();
            }

            //{3} Computa a contagem final do estoque, de acordo com a tabela a baixo
            switch (productModel.AdjustOperation.Value) {
                case AdjustOperations.Cancelation:
                    // Cancela a venda/compra
                    oldCount = -oldCount;
                    productModel.Count = oldCount;
                    FinalCountdown(trans, inventoryModel.Date, productModel.ManGroupId, oldCount);
                    break;
                case AdjustOperations.Inventory:
                    // Aplica o Ajuste/Inventario
                    var cnt = productModel.Count = oldCount;
                    FinalCountdown(trans, inventoryModel.Date, productModel.ManGroupId, cnt);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The count is passed as a change to the stock, not as a new total.
        /// </summary>
        private void FinalCountdown(FbTransaction trans, DateTime inventoryDate, long? manGroupId, decimal count)
        {
            this.ChangeStockCount(trans, manGroupId, inventoryDate, (handler) =>
            {
                handler.Change(count);
            });
        }

        #endregion

        #region Operation

        private void CommitOperation(FbTransaction trans, InventoryModel inventoryModel)
        {
            //(Select) Verifica se a operação existe no BD, caso existe obtém o ID
            inventoryModel.OperationId = trans.ExecuteScalar<long?>("SELECT ID FROM OPERATION WHERE INVENTORY_ID = ?", inventoryModel.InventoryId);

            var helper = new OperationHelper<InventoryModel, long>(inventoryModel, x => x.OperationId, trans);
            helper.SetInsertSql("INSERT INTO OPERATION (OP, OPERATION_DATE, INVENTORY_ID) VALUES (?, ?, ?) RETURNING ID",
                4, inventoryModel.Date, inventoryModel.InventoryId);
            helper.SetUpdateSql("UPDATE OPERATION SET OPERATION_DATE = ? WHERE ID = ?", inventoryModel.Date, inventoryModel.OperationId);
            helper.Execute(HelperExecuteTypes.Auto);
        }

        #endregion
                
        #region Inventory

        /// <summary>
        /// Deleta o relacionado INVENTORY_MANUEFACTURE_GROUP -> DELETE FROM REL_INVENTORY
        /// </summary>
        private void DeleteRelInventoryManGroup(FbTransaction trans, ProductModel productModel, InventoryModel inventoryModel)
        {
            // A product that was never saved has no REL row or batch count to undo.
            if (productModel.Role == ProductState.New)
            {
                //Caso em que o medicamento antigo existe na operação, mas não há espaço para cria-lo (FK)!
                return;
            }

            if (productModel.ProductId == null)
            {
                //Caso o produto seja nulo, não é necessário fazer a deleção da REL?
                return;
            }

            //Zera a contagem, para que caso não exclua a ManGroup, tenha ao menos a quantidade zerada de efeito final
            productModel.Count = 0;

            //(INSERT OR UPDATE) Faz a persistência do grupo no banco de dados
            this.CommitManGroup(trans, productModel, HelperExecuteTypes.Auto);

            //Deleta a relação INVENTORY_ID com RELINVENTORYMANUFACTUREID
            CommitRelInventoryManGroup(trans, productModel, inventoryModel);
        }
                
        /// <summary>
        /// Persiste o inventário, ou seja, o cabeçalho o inventário em BD.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="inventoryModel"></param>
        private void CommitInventory(FbTransaction trans, InventoryModel inventoryModel)
        {
            //[AJUST]: (Select) Verifica se já existe o ajuste no banco de dados, caso exista obtém o ID, caso não, nulo
            inventoryModel.InventoryId = trans.ExecuteScalar<long?>("SELECT ID FROM INVENTORY WHERE (INVENTORY_TYPE = 0) AND (INVENTORY_SUB_TYPE = ?) AND (INVENTORY_DATE = ?)", 
                (short)0, inventoryModel.Date);

            //(INSERT OR UPDATE) Faz a persistência do ajuste no Banco de Dados
            var helper = new OperationHelper<InventoryModel, long>(inventoryModel, x => x.InventoryId, trans);
            helper.SetInsertSql("INSERT INTO INVENTORY(INVENTORY_DATE, CONFIRMED, INVENTORY_TYPE, INVENTORY_SUB_TYPE) VALUES (?, 1, ?, ?) RETURNING ID",
                inventoryModel.Date, 0, (short)0);
            helper.SetUpdateSql("UPDATE INVENTORY SET INVENTORY_DATE = ? WHERE ID = ?", inventoryModel.Date, inventoryModel.InventoryId);
            helper.Execute(HelperExecuteTypes.Auto);
        }

        private void CommitRelInventoryManGroup(FbTransaction trans, ProductModel productModel, InventoryModel inventoryModel)
        {
            var byCount = productModel.Count;
            var oldCount = productModel.OldCount ?? 0.0m;
            var diffCount = byCount - oldCount;

            // An unchanged count leaves both the REL rows and the stock untouched.
            if (diffCount == 0) return;

            //Descontado a quantidade que está em REL para chegar na quantidade xFinal, isto é algo dificil de explicar,
            //mas esta conta é ligada ao regime de copia do objeto product model, para ter o justificativo da contagem do inventário!
            // Exemplo: Tenho uma ManGroup 1 e tenho uma REL 1 (auto-dependências) com quantidade 100, caso salve o mesmo produto com quantidade 200,
            //          a diferença (100) é somada às quantidades das RELs existentes, que são removidas e substituídas por uma única REL
            //          com a soma resultante.
            var sum = diffCount;

            IEnumerable<IDictionary<String, Object>> rows;

            if (productModel.Type == ProductTypes.Medicine)
            {
                rows = trans.ExecuteQuery("SELECT ID, PROD_LENGTH, JUSTIFY FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE (INVENTORY_ID = ?) AND (MANUFACTURE_GROUP_ID = ?)",
                inventoryModel.InventoryId, productModel.ManGroupId);
            }
            else
            {
                rows = trans.ExecuteQuery("SELECT ID, PROD_LENGTH, JUSTIFY FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE (INVENTORY_ID = ?) AND (MANUFACTURE_GROUP_ID = ?) AND (SUPPLIER_COMPANY_ID = ?)",
                inventoryModel.InventoryId, productModel.ManGroupId, productModel.SupplierId);
            }

            var justify = string.Empty;
            foreach (var row in rows)
            {
                sum += row["PROD_LENGTH"].To<decimal>();

                var id = row["ID"].To<long>();
                // Justifications from the merged rows are joined with blank lines, and the outer
                // whitespace is trimmed below.
                justify += row["JUSTIFY"].To<String>() + "\r\n\r\n";

                trans.ExecuteNonQuery("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE ID = ?", id);
            }

            justify = justify.Trim('\r', '\n', ' ', '\t');

            //Caso a soma resultante seja zero, não é necessário inserir mais um objeto no banco de dados, porém foi necessário 
            //a remoção do objeto no banco de dados
            if (sum != 0)
            {
                // The signed sum is stored as it is, and its sign picks the movement type: below
                // zero is Sell, above is Purchase.
                var rel = (sum < 0) ? CorrectionKinds.Sell : CorrectionKinds.Purchase;

                var helper = new OperationHelper<ProductModel, long>(productModel, x => x.RelManGroupId, trans);
                helper.SetInsertSql("INSERT INTO REL_INVENTORY_MANUFACTURE_GROUP (INVENTORY_ID,MANUFACTURE_GROUP_ID,PROD_LENGTH,SUPPLIER_COMPANY_ID,PREVIOUS,JUSTIFY,OPERATION_TYPE,MOVIMENTATION_TYPE) VALUES (?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID", 
                    inventoryModel.InventoryId, productModel.ManGroupId, sum, productModel.SupplierId, /*Força a gerar um novo objeto, caso já tenha persistido no banco de dados*/ 0, justify, 2, (int)rel);
                // Always inserts, because every matching row was deleted above, even when
                // RelManGroupId was set earlier.
                helper.Execute(HelperExecuteTypes.Insert);
            }

            // Stock moves only by diffCount, not by sum, because the merged rows already carried
            // their earlier quantities. This runs even when sum is 0 and no row is inserted.
            FinalCountdown(trans,inventoryModel.Date, productModel.ManGroupId, diffCount);
        }

        #endregion
    }
}
