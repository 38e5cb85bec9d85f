using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Common.Attributes;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    /// <summary>
    /// Item de princípio ativo
    /// </summary>
    public class AssociationChemistryItem
    {
        private readonly Product _product;
        /// <summary>
        /// This stays null for items built from a Product. Only the RelAssociationProduct
        /// constructor sets it.
        /// </summary>
        private readonly long?  _relId;

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="product"></param>
        public AssociationChemistryItem(Product product)
        {
            if (product == null) throw new ArgumentNullException("product");

            _product = product;
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="relAssociationProduct"></param>
        public AssociationChemistryItem(RelAssociationProduct relAssociationProduct)
        {
            if(relAssociationProduct == null) throw new ArgumentNullException("relAssociationProduct");

            _relId = relAssociationProduct.Id;
            // The product is loaded once, when the item is created.
            _product = relAssociationProduct.GetProduct();
        }

        /// <summary>
        /// Nome
        /// </summary>
        [GridVisible, GridTitle("Princípio Ativo"), GridWidth(300)]
        public string Name
        {
            get { return _product.Name; }
        }

        /// <summary>
        /// Image
        /// </summary>
        [GridImage]
        public int Image
        {
            get { return 0; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public long? Id
        {
            get { return _relId; }
        }

        /// <summary>
        /// ID do produto
        /// </summary>
        public long ProductId
        {
            get { return _product.Id; }
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the product id, to stay consistent with Equals.
            return _product.Id.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type. 
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="obj">An object to compare with this object.</param>
        public override bool Equals(object obj)
        {
            var other = obj as AssociationChemistryItem;

            // Items are equal when they share a product id, even if only one of them has a link
            // id.
            if (other != null)
                return other._product.Id == _product.Id;

            // Any other object falls back to reference equality.
            return base.Equals(obj);
        }
    }
}
