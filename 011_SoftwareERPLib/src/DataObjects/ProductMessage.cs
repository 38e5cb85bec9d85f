/*
 * Maps one row of the PRODUCT_MESSAGE table to typed properties and offers static select, insert,
 * update and delete entry points tagged for data-source binding. The instance constructor and the
 * static selectors load rows through the base SelectInternal with positional ? parameters. Writes
 * go to the base Update, Insert and Delete on the instance passed in. ID is both the read-only
 * field and the primary key. Expiry checks compare expiration_date with the current local time, so
 * a message whose expiration has passed drops out of both SelectNotExpired and HasNotExpired.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using  Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]	
	public class ProductMessage : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		#region Constructors
		public ProductMessage() : base("PRODUCT_MESSAGE")
		{
		}
		
		/// <summary>
		/// Loads the row with the matching id into this instance through the base table mapping;
		/// the constructor itself does not report whether a row was found.
		/// </summary>
		public ProductMessage(Int64 lngID) : this()
		{
			SelectInternal("SELECT * FROM PRODUCT_MESSAGE WHERE id = ?",lngID);
		}
		#endregion
		
		public long ID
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
		/// <summary>
		/// A NULL product reference reads as 0, so callers cannot tell an unlinked message from one
		/// pointing at product id 0.
		/// </summary>
		public long ProductID
		{
            get
            {
                if (this["PRODUCT_ID"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(this["PRODUCT_ID"]);
            }
            set
            {
                this["PRODUCT_ID"] = value;
            }
        }
		public DateTime StartDate
		{
            get
            {
                return Convert.ToDateTime(this["start_date"]);
            }
            set
            {
                this["start_date"] = value;
            }
        }
		public DateTime ExpirationDate
		{
            get
            {
                return Convert.ToDateTime(this["expiration_date"]);
            }
            set
            {
                this["expiration_date"] = value;
            }
        }
		/// <summary>
		/// Read through Convert.ToInt16 and widened to int: NULL gives 0, and a stored value
		/// outside the short range makes the getter throw OverflowException.
		/// </summary>
		public int Level
		{
            get
            {
                if (this["level"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt16(this["level"]);
            }
            set
            {
                this["level"] = value;
            }
        }
		public String Title
		{
            get
            {
                return Convert.ToString(this["title"]);
            }
            set
            {
                this["title"] = value;
            }
        }
		public String Content
		{
            get
            {
                return Convert.ToString(this["content"]);
            }
            set
            {
                this["content"] = value;
            }
        }
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new ProductMessage();
		}		
		
		/// <summary>
		/// ID is listed as read-only, and the same column is the primary key below.
		/// </summary>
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
		
		[DataObjectMethod(DataObjectMethodType.Update)]
        public static ProductMessage Update(ProductMessage objProductMessage)
        {
        	 objProductMessage.Update() ;
        	 return objProductMessage;
        }

		/// <summary>
		/// Returns the same instance that was passed in, after the base insert has run on it.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
        public static ProductMessage Insert(ProductMessage objProductMessage)
        {
        	 objProductMessage.Insert()  ;
        	 return objProductMessage;
        }
        
		[DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(ProductMessage objProductMessage)
        {
        	objProductMessage.Delete()  ;
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ProductMessage> SelectByID(Int64 lngID)
        {
        	String strSelect = "select * from product_message where id=?";
        	return new ProductMessage().SelectInternal(new List<ProductMessage>(),strSelect, lngID) as List<ProductMessage>;
        }
                
        /// <summary>
        /// Searches product name, message title and product small description with the where clause
        /// built entirely by SQLFormat.SuperLike. Joining product puts p.name ahead of all message
        /// columns in each row, and rows come ordered by message id. The inner join leaves out
        /// messages whose product_id has no product row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
        	string[] arrStrColuns=new string[] { "p.name","pm.title","p.small_description" };
            return  SoftwareErpDataObjectRow.DataSource(string.Concat("select p.name,pm.* from product p inner join product_message pm on (pm.product_id=p.id) " ," where " , 
                                                                       SQLFormat.SuperLike(arrStrColuns, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND),  " order by pm.id " ));
        }
        #endregion
        
        /// <summary>
        /// True when at least one message for the product expires later than now. A count of 3
        /// converts to true and a count of 0 to false; a NULL scalar also yields false.
        /// </summary>
        internal static bool HasNotExpired(long lngProductID)
        {
        	object value=ExecuteScalar("select count(id) from product_message where product_id=? and expiration_date>?", lngProductID, DateTime.Now);
        	return value== DBNull.Value? false : Convert.ToBoolean(value);
        }
        
        /// <summary>
        /// Uses the same expiry test as HasNotExpired but returns the rows themselves, latest
        /// start_date first.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ProductMessage> SelectNotExpired(long lngProductID)
        {
        	String strSelect = "select * from product_message where product_id=? and expiration_date>? order by start_date desc";
        	return new ProductMessage().SelectInternal(new List<ProductMessage>(),strSelect, lngProductID, DateTime.Now) as List<ProductMessage>;
        }
	}
}
