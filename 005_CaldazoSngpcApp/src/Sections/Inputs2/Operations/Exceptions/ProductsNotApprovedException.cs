/*
 * Signals a validation failure of an entry and carries the products that are not approved, so a
 * handler can show them; the message is always the same.
 */
using System.Collections.Generic;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions
{
    /// <summary>
    /// Produtos do lançamento que ainda não foram aprovados (PRODUCT.IS_APPROVED = 0).
    /// </summary>
    public class ProductsNotApprovedException : OperationValidationException
    {
        public ProductsNotApprovedException(IEnumerable<ProductModel> notApprovedProducts)
            : base("Existem medicamentos que ainda não foram aprovados.")
        {
            // The sequence is stored as given, without copying.
            NotApprovedProducts = notApprovedProducts;
        }

        public IEnumerable<ProductModel> NotApprovedProducts { get; private set; }
    }
}
