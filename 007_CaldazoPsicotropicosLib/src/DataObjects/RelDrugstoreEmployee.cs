/*
 * Maps REL_DRUGSTORE_EMPLOYEE rows onto objects through the PsicoDataObject column indexer; each
 * row links one drugstore company id to one employee id. The static checks build a scratch
 * instance only to run queries. One counts the links for a drugstore. The other loads all links
 * for a drugstore and employee pair and reports whether any came back. Insert, update and delete
 * pass straight to the base object, and CreateNew returns a blank instance of this type for the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[DataObject]
	public sealed class RelDrugstoreEmployee : PsicoDataObject
	{
		public RelDrugstoreEmployee()
			: base("REL_DRUGSTORE_EMPLOYEE")
		{
		}

		/// <summary>
		/// Calls the base constructor directly instead of this(). The parameterless constructor
		/// body is empty, so both paths set up the same table name before the row with the given id
		/// is loaded.
		/// </summary>
		public RelDrugstoreEmployee(long id) : base("REL_DRUGSTORE_EMPLOYEE")
        {
            SelectInternal("SELECT * FROM REL_DRUGSTORE_EMPLOYEE WHERE ID = ?", id);
        }

		public long Id
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

        public long DrugstoreCompanyId
        {
            get { return Convert.ToInt64(this["DRUGSTORE_COMPANY_ID"]); }
            set { this["DRUGSTORE_COMPANY_ID"] = value; }
        }

		public long EmployeeId
		{
			get { return Convert.ToInt64(this["EMPLOYEE_ID"]); }
			set { this["EMPLOYEE_ID"] = value; }
		}

		public static bool HasEmployeeAssociated(long lngDrugstoreId)
		{
            RelDrugstoreEmployee objRelDrugstoreEmployee = new RelDrugstoreEmployee();
            // The method is true when at least one employee is linked to the drugstore.
            return Convert.ToInt64(objRelDrugstoreEmployee.InternalExecuteScalar("select count(id) from REL_DRUGSTORE_EMPLOYEE rde where rde.DRUGSTORE_COMPANY_ID = " + lngDrugstoreId)) > 0;
		}

        public static bool HaveRelation(long drugstoreId, long employeeId)
        {
            RelDrugstoreEmployee objRelDrugstoreEmployee = new RelDrugstoreEmployee();
            List<RelDrugstoreEmployee> list = objRelDrugstoreEmployee.SelectInternal(new List<RelDrugstoreEmployee>(), "SELECT * FROM REL_DRUGSTORE_EMPLOYEE WHERE ((DRUGSTORE_COMPANY_ID = ?) AND (EMPLOYEE_ID = ?))", drugstoreId, employeeId) as List<RelDrugstoreEmployee>;
            // Duplicate links for the same pair still give true, and a null list from
            // SelectInternal is treated as no relation.
            return list != null && list.Count > 0;
        }


		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelDrugstoreEmployee> SelectAll()
		{
            RelDrugstoreEmployee objRelDrugstoreEmployee = new RelDrugstoreEmployee();
			return objRelDrugstoreEmployee.SelectInternal(new List<RelDrugstoreEmployee>(), "select * from REL_DRUGSTORE_EMPLOYEE") as List<RelDrugstoreEmployee>;
		}

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelDrugstoreEmployee Insert(RelDrugstoreEmployee r)
        {
            return r.Insert() as RelDrugstoreEmployee;
        }

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static RelDrugstoreEmployee Update(RelDrugstoreEmployee r)
		{
			return r.Update() as RelDrugstoreEmployee;
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(RelDrugstoreEmployee r)
		{
			r.Delete();
		}

		public override DataObject CreateNew()
		{
			return new RelDrugstoreEmployee();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "id" }; }
		}

		/// <summary>
		/// id is the only primary-key column listed, so rows are told apart by id, not by the
		/// drugstore and employee pair.
		/// </summary>
		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "id" }; }
		}
	}
}
