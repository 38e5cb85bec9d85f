/*
 * Maps rows of the STATE table (id, name, short_name, ibge_code) to typed properties and offers
 * static selectors and write wrappers for data-source binding. Lookups go through the base
 * SelectInternal, either into a new instance or into a List<State>. The DataSet listing goes
 * through SoftwareErpDataObjectRow.DataSource instead. Writes delegate to the base Update, Insert
 * and Delete on the instance passed in.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]	
	public class State : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		#region Constructors
		public State() : base("STATE")
		{
		}
		
		public State(Int64 lngStateID) : this()
		{
			SelectInternal("SELECT * FROM state WHERE id=?", lngStateID);
		}
		#endregion
		
		public Int64 ID
		{
            get
            {
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }
		public String Name
		{
            get
            {
                return this["name"].ToString();
            }
            set
            {
                this["name"] = value;
            }
        }
		public String ShortName
		{
            get
            {
                return this["short_name"].ToString();
            }
            set
            {
                this["short_name"] = value;
            }
        }
		/// <summary>
		/// A NULL ibge_code reads as 0.
		/// </summary>
		public Int64 IbgeCode
		{
            get
            {
                if (this["ibge_code"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(this["ibge_code"]);
            }
            set
            {
                this["ibge_code"] = value;
            }
        }
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new State();
		}		
		
		protected override string[] ReadOnlyFields
		{
			get
			{
				return new string[]{"ID"};
			}
		}
		
		protected override string[] PrimaryKeyFields
		{
			get {return new string[]{"ID"};}
		}
		
		#region static DataObjectMethods
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
        	return SelectAll(false);
        }
        
        /// <summary>
        /// When blnWithAll is true, a row with id -1 and name "Todas" is inserted at position 0 of
        /// the first table, ahead of the name-sorted states. Its other columns keep their defaults.
        /// The row exists only in the returned DataSet and is never written to the database.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll(bool blnWithAll)
        {
        	DataSet objDataSet=SoftwareErpDataObjectRow.DataSource("select * from state order by name");

        	if (blnWithAll)
        	{
        		DataRow drwAll= objDataSet.Tables[0].NewRow();
        		drwAll["id"]=-1;
        		drwAll["name"]="Todas";
        		objDataSet.Tables[0].Rows.InsertAt(drwAll,0);
        	}
            
            return objDataSet;            
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<State> SelectByID(Int64 lngID)
        {
        	String strSelect = "select * from state where id=?";
        	return new State().SelectInternal(new List<State>(),strSelect, lngID) as List<State>;
        }
        
         /// <summary>
         /// Accepts any value Convert.ToInt64 can handle, such as a bound key of 12 or "12", and
         /// selects by that id. A value that cannot be converted throws before the query runs.
         /// </summary>
         [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<State> SelectByObject(Object objState)
        {
        	String strSelect = "select * from state where id=?";
        	return new State().SelectInternal(new List<State>(),strSelect, Convert.ToInt64(objState)) as List<State>;
        }

		[DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(State objState)
        {
        	 objState.Update() ;
        }

		[DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(State objState)
        {
        	 objState.Insert()  ;
        }
        
		[DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(State objState)
        {
        	objState.Delete()  ;
        }
        #endregion
        
        /// <summary>
        /// Returns a new instance even when no state has that code, so callers must check the
        /// loaded values themselves.
        /// </summary>
        public static State SelectByIbgeCode(long lngIbgeCode)
        {
        	State objState=new State();
        	objState.SelectInternal("SELECT * FROM state WHERE ibge_code=?",lngIbgeCode);
        	return objState;
        }
	}
}
