/*
 * Resolves a product from an application namespace and reports on its unexpired product messages:
 * either whether any exist, or the Level of each one in list order.
 */
using System.Collections;
using SoftwareERP.Lib.DataObjects;

namespace SoftwareERP.Lib.Util
{
    public class ProductUtil
    {
        public static bool HasProductMessage(string strApplicationNamespace)
        {
            Product producto;
            producto = Product.SelectByNamespace(strApplicationNamespace);
            return ProductMessage.HasNotExpired(producto.ID);
        }

        public static int[] GetMessagesLevel(string strApplicationNamespace)
        {
            Product producto;
            producto = Product.SelectByNamespace(strApplicationNamespace);
            System.Collections.Generic.List<ProductMessage> products = ProductMessage.SelectNotExpired(producto.ID);
            ArrayList retorno = new ArrayList();
            foreach (ProductMessage item in products)
            {
                retorno.Add(item.Level);
            }

            // The ArrayList is copied into an int array, so no unexpired messages gives an empty
            // array.
            return (int[])retorno.ToArray(typeof(int));
        }
    }
}
