/*
 * Maps one row of REL_ASSOCIATION_PRODUCT, which links an association to a product, as a
 * PsicoDataObject whose properties read and write named columns. Loading by id runs a
 * parameterized select. Insert writes the two foreign keys and stores the generated ID on the
 * object. GetProduct and GetAssociation then follow the stored ids to the linked records.
 */
using System.ComponentModel;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// This object represents the properties and methods of a RelAssociationProduct.
    /// </summary>
    public class RelAssociationProduct : PsicoDataObject
    {
        public RelAssociationProduct()
            : base("REL_ASSOCIATION_PRODUCT")
        { }

        /// <summary>
        /// The id is bound to the ? placeholder and is not formatted into the SQL text.
        /// </summary>
        public RelAssociationProduct(long id)
            : base("REL_ASSOCIATION_PRODUCT")
        {
            var query = "SELECT * FROM REL_ASSOCIATION_PRODUCT WHERE ID = ?";
            SelectInternal(query, id);
        }

        /// <summary>
        /// The fallback is null rather than 0 when ID has no value, as in a row that has not been
        /// inserted yet.
        /// </summary>
        public long? Id
        {
            get { return GetValue<long?>("ID", null); }
            set { SetValue("ID", value); }
        }

        public long AssociationId
        {
            get { return GetValue<long>("ASSOCIATION_ID", 0L); }
            set { SetValue("ASSOCIATION_ID", value); }
        }

        public long ProductId
        {
            get { return GetValue<long>("PRODUCT_ID", 0L); }
            set { SetValue("PRODUCT_ID", value); }
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "ID" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "ID" }; }
        }

        public override DataObject CreateNew()
        {
            return new RelAssociationProduct();
        }

        public override DataObject Insert()
        {
            // Only the two foreign keys are written, since ID is read-only and produced by the
            // database. RETURNING ID hands the new key back in the same statement, so it can be
            // stored on this object.
            var id = (long)InternalExecuteScalar("INSERT INTO REL_ASSOCIATION_PRODUCT (ASSOCIATION_ID, PRODUCT_ID) VALUES (?, ?) RETURNING ID", AssociationId, ProductId);
            this["ID"] = id;

            return this;
        }


        public Product GetProduct()
        {
            // Returns null when no PRODUCT row has ProductId, for example while ProductId is still
            // its fallback of 0.
            return Query<Product>("SELECT * FROM PRODUCT WHERE ID = ?", ProductId).FirstOrDefault();
        }


        public Association GetAssociation()
        {
            return Query<Association>("SELECT * FROM ASSOCIATION WHERE ID = ?", AssociationId).FirstOrDefault();
        }
    }
}
