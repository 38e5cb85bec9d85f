/*
 * Finds which associations are fully covered by a set of products. Medicine products are first
 * mapped to chemistry products that share their DCB code, in one SQL query. A second query lists
 * the associations that mention any of those chemistry ids. Each candidate is then loaded and kept
 * only if every chemistry product it contains is in the mapped set. Both queries take
 * DatabaseLock.SYNC_ROOT around the database call.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

    using IoC.Attributes;

    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    /// <summary>
    /// The implementation service for <see cref="IAssociationsService"/>.
    /// </summary>
    [DependencyForSetup(typeof(IAssociationsService), "caldazo.sngpc.release")]
    internal class AssociationsService : IAssociationsService
    {
        /// <summary>
        /// Determines whether [has associations by products] [the specified product ids].
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <param name="associationIds">The association ids.</param>
        /// <returns>
        /// If associations exists, <c>true</c>; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAssociationByProducts(long[] productIds, out long[] associationIds)
        {
            // The ids are joined into an SQL IN list, so ids 4, 7 become "4, 7". Aggregate without
            // a seed throws InvalidOperationException when productIds is empty, so callers must
            // pass at least one id.
            string productsFields = productIds.Select(x => x.ToString(CultureInfo.InvariantCulture)).Aggregate((a, b) => a + ", " + b);
            string queryProducts =
                $@"
SELECT 
DISTINCT CHEMISTRY.ID AS CHEMISTRY_ID 
FROM (SELECT ID, NAME, CODE_DCB FROM PRODUCT WHERE (PRODUCT_TYPE = 0) AND (ID IN ({productsFields}))) AS MEDICINE
INNER JOIN PRODUCT CHEMISTRY
ON (CHEMISTRY.CODE_DCB = MEDICINE.CODE_DCB AND CHEMISTRY.PRODUCT_TYPE = 1)";

            List<DataObjectRow> dataRows;
            // Holding the shared lock keeps this query from running at the same time as other code
            // that locks the same object.
            lock (DatabaseLock.SYNC_ROOT)
            {
                dataRows = DataObjectRow.Select(queryProducts);
            }

            long[] chemistryArrayByProducts =
                dataRows.Select(x => x["chemistry_id"].To<long>()).OrderBy(x => x).ToArray();

            // When no medicine maps to a chemistry product, the out value is null rather than an
            // empty array.
            if (!chemistryArrayByProducts.Any())
            {
                associationIds = null;
                return false;
            }

            // This query keeps any association that shares even one chemistry id, so it returns
            // candidates that still need the full check below.
            string queryRelAssociationProduct = string.Format(
                "SELECT DISTINCT ASSOCIATION_ID FROM REL_ASSOCIATION_PRODUCT WHERE PRODUCT_ID IN ({0})",
                chemistryArrayByProducts.Select(x => x.ToString(CultureInfo.InvariantCulture)).Aggregate((a, b) => a + ", " + b));

            lock (DatabaseLock.SYNC_ROOT)
            {
                dataRows = DataObjectRow.Select(queryRelAssociationProduct);
            }

            long[] idsAssociations = dataRows.Select(x => x["association_id"].To<long>()).ToArray();

            List<long> resultAssociationesIds = new List<long>();
            foreach (long idAssociation in idsAssociations)
            {
                Association association = new Association(idAssociation);
                long[] chemistryIds =
                    association.GetRelAssociationProducts().Select(x => x.ProductId).OrderBy(x => x).ToArray();

                long[] intersectedChemistryIds =
                    chemistryIds.Intersect(chemistryArrayByProducts).OrderBy(x => x).ToArray();

                // Both arrays are sorted, so this test passes only when the association has no
                // chemistry product outside the mapped set. With mapped {3, 5, 8}, an association
                // of {3, 5} is kept, while {3, 9} intersects to {3} and is dropped.
                bool areEqualArray = intersectedChemistryIds.SequenceEqual(chemistryIds);

                if (areEqualArray)
                {
                    resultAssociationesIds.Add(idAssociation);
                }
            }

            if (resultAssociationesIds.Any())
            {
                associationIds = resultAssociationesIds.ToArray();
                return true;
            }

            associationIds = null;
            return false;
        }
    }
}
