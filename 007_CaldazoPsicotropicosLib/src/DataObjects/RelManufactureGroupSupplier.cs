/*
 * Maps rows that link a manufacture group id to a supplier id onto objects through the
 * PsicoDataObject column indexer. Besides the parameterless constructor, one constructor loads a
 * link by id and another loads it by the group and supplier pair. HasRows checks for a pair
 * without loading an object. The two-argument Insert builds and saves a new link from the two ids,
 * and the attributed static methods hand select, insert, update and delete to the base object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class RelManufactureGroupSupplier : PsicoDataObject
    {
        public RelManufactureGroupSupplier() : base("REL_MANUFACTURE_GROUP_SUPPLIER")
        {
        }

        public RelManufactureGroupSupplier(long lngId) : base("RELMANUFACTUREGROUPSUPPLIER")
        {
            SelectInternal("SELECT * FROM RELMANUFACTUREGROUPSUPPLIER WHERE ID = ?", lngId);
        }

        /// <summary>
        /// Chains to the parameterless constructor for table setup, then loads the link matching
        /// both ids, with the group id filling the first placeholder.
        /// </summary>
        public RelManufactureGroupSupplier(long lngManufactureGroupID, long lngSupplierID)
            : this()
        {
            string sql = "SELECT * FROM relmanufacturegroupsupplier where manufacture_group_id= ? AND supplier_id=?";
            SelectInternal(sql, lngManufactureGroupID, lngSupplierID);
        }

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        public long SupplierId
        {
            get { return Convert.ToInt64(this["SUPPLIER_ID"]); }
            set { this["SUPPLIER_ID"] = value; }
        }

        public static bool HasRows(long manGrpId, long supplierId)
        {
            RelManufactureGroupSupplier objRelManufactureGroupSupplier = new RelManufactureGroupSupplier();
            // SQLFormat.Limit(1) goes right after SELECT, so at most one id needs to come back;
            // the result only says whether any row matched the pair.
            return objRelManufactureGroupSupplier.InternalHasRows("SELECT " + SQLFormat.Limit(1) + " ID FROM RELMANUFACTUREGROUPSUPPLIER WHERE ((MANUFACTURE_GROUP_ID = ?) AND (SUPPLIER_ID = ?))", manGrpId, supplierId);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelManufactureGroupSupplier> SelectAll()
        {
            RelManufactureGroupSupplier objRelManufactureGroupSupplier = new RelManufactureGroupSupplier();
            return objRelManufactureGroupSupplier.SelectInternal(new List<RelManufactureGroupSupplier>(), "select * from RELMANUFACTUREGROUPSUPPLIER") as List<RelManufactureGroupSupplier>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelManufactureGroupSupplier Insert(RelManufactureGroupSupplier r)
        {
            return r.Insert() as RelManufactureGroupSupplier;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelManufactureGroupSupplier Update(RelManufactureGroupSupplier r)
        {
            return r.Update() as RelManufactureGroupSupplier;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelManufactureGroupSupplier r)
        {
            r.Delete();
        }

        public override DataObject CreateNew()
        {
            return new RelManufactureGroupSupplier();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Rows are keyed by id alone, not by the group and supplier pair.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// The new object gets only the two ids, and Id is not set here because it is listed as
        /// read-only. Nothing checks HasRows first, so calling this twice for the same pair adds a
        /// second link unless the database refuses it.
        /// </summary>
        public static RelManufactureGroupSupplier Insert(long lngManufactureGroupId, long lngSupplierId)
        {

            RelManufactureGroupSupplier objRelManufactureGroupSupplier = new RelManufactureGroupSupplier();

            objRelManufactureGroupSupplier.ManufactureGroupId = lngManufactureGroupId;
            objRelManufactureGroupSupplier.SupplierId = lngSupplierId;

            return objRelManufactureGroupSupplier.Insert() as RelManufactureGroupSupplier;
        }
    }
}
