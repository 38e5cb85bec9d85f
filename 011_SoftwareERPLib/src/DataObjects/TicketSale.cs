/*
 * Maps one ticket_sale row to typed properties, covering company, customer, purchase, series,
 * number, status, total and stored XML. Static queries pick the last sale of a series, find sales
 * whose customers still need notifying, list sales by date, and search sales joined with their
 * customer. Status is stored as a plain int: TicketSaleStatuses holds the codes, and several
 * queries pass the same codes as literal integers. Single-row lookups load into a fresh instance
 * and return it whether or not a row matched. List lookups return List<TicketSale> from
 * SelectInternal, and the search returns a DataSet.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]	
	public class TicketSale : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		
		#region Constructors
		public TicketSale() : base("ticket_sale")
		{
		}
		
		public TicketSale(Int64 lngTicketSaleID) : this()
		{
			SelectInternal("SELECT * FROM ticket_sale WHERE id=?", lngTicketSaleID);
		}
		#endregion
		
		/// <summary>
		/// These are the codes stored in the status column. SelectLast, SelectLastValid and
		/// SelectTicketSaleToCustomerNotify filter on them.
		/// </summary>
		public enum TicketSaleStatuses
    	{
			AGUARDANDO_CRIACAO=100,
			AGUARDANDO_ENVIO=101,
			EM_PROCESSAMENTO=103,
			AUTORIZADA=104,
			NAO_AUTORIZADA=203,
			CANCELADA=204,
			DENEGADA=205
    	}
		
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
		public string XmlPath
		{
            get
            {
                return this["xml_path"].ToString();
            }
            set
            {
                this["xml_path"] = value;
            }
        }
		public long CompanyID
		{
            get
            {
                return Convert.ToInt64(this["company_id"]);
            }
            set
            {
                this["company_id"] = value;
            }
        }
		/// <summary>
		/// Unlike CompanyID and PurchaseID, this is read through DataConvert with a default of 0
		/// for a missing customer.
		/// </summary>
		public long CustomerID
		{
            get
            {
                return DataConvert.ToInt64(this["customer_id"],0);
            }
            set
            {
                this["customer_id"] = value;
            }
        }
		public long PurchaseID
		{
            get
            {
                return Convert.ToInt64(this["purchase_id"]);
            }
            set
            {
                this["purchase_id"] = value;
            }
        }
		public long Number
		{
            get
            {
                return Convert.ToInt64(this["number"]);
            }
            set
            {
                this["number"] = value;
            }
        }
		/// <summary>
		/// When DataConvert yields DateTime.MinValue, the getter returns today's date at midnight.
		/// Nothing is written back, so the column keeps its stored content until the setter runs.
		/// </summary>
		public DateTime TicketSaleDate
		{
            get
            {
                DateTime dt=DataConvert.ToDateTime(this["ticket_sale_date"]);
                if(dt == DateTime.MinValue ){
                	dt=DateTime.Now.Date;
                }
               return dt;
            }
            set
            {
                this["ticket_sale_date"] = value;
            }
        }
		/// <summary>
		/// A missing status reads as 0, which matches no TicketSaleStatuses member.
		/// </summary>
		public int Status
		{
            get
            {
                return DataConvert.ToInt32(this["status"],0);
            }
            set
            {
                this["status"] = value;
            }
        }
		public int TicketSaleType
		{
            get
            {
                return Convert.ToInt32(this["ticket_sale_type"]);
            }
            set
            {
                this["ticket_sale_type"] = value;
            }
        }
		public int Serial
		{
            get
            {
                return Convert.ToInt32(this["serial"]);
            }
            set
            {
                this["serial"] = value;
            }
        }
		public decimal TotalValue
		{
            get
            {
                return DataConvert.ToDecimal(this["total_value"]);
            }
            set
            {
                this["total_value"] = value;
            }
        }
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new TicketSale();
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

		public int Tries{
			get{
				return DataConvert.ToInt32(this["tries"],0);
			}
			set{
				this["tries"] =value;
			}
		}
	
		public string XmlData
		{
            get
            {
                return  DataConvert.ToString(this["xml_data"],"");
            }
            set
            {
                this["xml_data"] = value;
            }
        }
		
		#region static DataObjectMethods
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll(bool blnWithAll)
        {
        	DataSet objDataSet=SoftwareErpDataObjectRow.DataSource("select * from ticket_sale order by name");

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
        public static List<TicketSale> SelectByID(Int64 lngID)
        {
        	String strSelect = "select * from ticket_sale where id=?";
        	return new TicketSale().SelectInternal(new List<TicketSale>(),strSelect, lngID) as List<TicketSale>;
        }
        
         [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectByObject(Object objTicketSale)
        {
        	String strSelect = "select * from ticket_sale where id=?";
        	return new TicketSale().SelectInternal(new List<TicketSale>(),strSelect, Convert.ToInt64(objTicketSale)) as List<TicketSale>;
        }
        
         /// <summary>
         /// Returns every sale whose id does not appear as ticket_sale_id in zipcode_interval.
         /// </summary>
         [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectAll()
        {
        	String strSelect = "select * from ticket_sale where id not in (select z.ticket_sale_id from zipcode_interval z)" ;
        	return new TicketSale().SelectInternal(new List<TicketSale>(),strSelect) as List<TicketSale>;
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(TicketSale objTicketSale)
        {
        	 objTicketSale.Update() ;
        }

		[DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(TicketSale objTicketSale)
        {
        	 objTicketSale.Insert()  ;
        }
        
		[DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(TicketSale objTicketSale)
        {
        }

		#endregion
		
		/// <summary>
		/// Loads the highest-numbered sale of the series for the company, skipping status 203
		/// (NAO_AUTORIZADA) but keeping every other status. With no match, the returned instance
		/// holds no row.
		/// </summary>
		public static TicketSale SelectLast(int intSerial, long lngCompanyID)
		{
        	TicketSale objTSale=new TicketSale();
        	objTSale.SelectInternal("SELECT * FROM ticket_sale where serial=? and company_id=? and status<> ? order by number desc limit 1 ",intSerial,lngCompanyID, 203);
        	return objTSale;
		}

		/// <summary>
		/// Loads the highest-numbered sale of the series for the company whose status is 104
		/// (AUTORIZADA) or 205 (DENEGADA); every other status is skipped.
		/// </summary>
		public static TicketSale SelectLastValid(int intSerial, long lngCompanyID)
		{
        	TicketSale objTSale=new TicketSale();
        	objTSale.SelectInternal("SELECT * FROM ticket_sale where serial=? and company_id=? and  (status= ? or  status= ? ) order by number desc limit 1",intSerial,lngCompanyID, 104, 205);
        	return objTSale;			
		}
		
		   
        public string XmlReceiveProtocol{
			get{
				return DataConvert.ToString(this["xml_receive_protocol"],"");
			}
			set{
				this["xml_receive_protocol"] =value ;
			}
		}

  		/// <summary>
  		/// Returns a new instance even if no sale references that purchase.
  		/// </summary>
  		public static TicketSale SelectByPurchaseID(long lngPurchaseID)
  		{
 				TicketSale objTSale=new TicketSale();
 				objTSale.SelectInternal("SELECT * FROM ticket_sale where purchase_id=?  ",  lngPurchaseID);
				return objTSale;
		}
  
		/// <summary>
		/// Matches the requested status or the literal status 4. The sale must also have
		/// customer_notified different from 1 and fall on or after a fixed cutoff date. Rows with
		/// NULL customer_notified drop out, since a SQL comparison with NULL is not true.
		/// </summary>
		public static List<TicketSale> SelectTicketSaleByStatus(int status)
		{
 				String strSelect  = "SELECT * FROM ticket_sale where (status=? or status = 4 ) and  customer_notified <> 1 and  ticket_sale_date>= ? ";
 				return new TicketSale().SelectInternal(new List<TicketSale>(), strSelect, status, new DateTime(2016,1,1) ) as List<TicketSale>;
		}

		/// <summary>
		/// Selects AUTORIZADA sales from the same cutoff date onward whose customer_notified equals
		/// 0.
		/// </summary>
		public static List<TicketSale> SelectTicketSaleToCustomerNotify()
		{
 				String strSelect  = "SELECT * FROM ticket_sale where status=? and ticket_sale_date>= ? and customer_notified = ?";
 				return new TicketSale().SelectInternal(new List<TicketSale>(), strSelect,(int)TicketSale.TicketSaleStatuses.AUTORIZADA, new DateTime(2016,1,1), 0) as List<TicketSale>;
		}

        /// <summary>
        /// Builds the where clause from SQLFormat.SuperLike over sale and customer columns, then
        /// appends optional filters. A negative intStatus means no status filter, and a
        /// lngCompanyID of 0 or less means no company filter. For example, intStatus -1 with
        /// lngCompanyID 7 adds only "AND t.company_id=7". The inner join leaves out sales with no
        /// matching customer row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression, int intStatus, long lngCompanyID)
        {
        	string[] arrStrColuns=new string[] { "c.id", "t.id", "t.number",
												 "t.serial",
												 "c.name","c.document","c.email","c.state","c.city","c.telephone",
												 "t.ticket_sale_date"
 										};

        	string strSQL =string.Format(@" select t.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState
                               from ticket_sale t inner join customer c on(c.id = t.customer_id) 
                                              
                               where {0}",	SQLFormat.SuperLike(arrStrColuns, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
        	if(intStatus >=0){
        		strSQL += string.Format("   AND t.status={0}", intStatus);
        	}
        	if(lngCompanyID >0){
        		strSQL += string.Format("   AND t.company_id={0}", lngCompanyID);
        	}
        	strSQL += " order by t.id desc ";

            return  SoftwareErpDataObjectRow.DataSource(strSQL);
        }

		/// <summary>
		/// Looks up a sale by series, number and company, and returns an instance even when nothing
		/// matches.
		/// </summary>
		public static TicketSale SelectByNumber(int intSerie, long lngNumber, long lngCompanyID)
		{
 				TicketSale objTSale=new TicketSale();
 				objTSale.SelectInternal("SELECT * FROM ticket_sale where serial=? and number=?  and company_id =? ",  intSerie, lngNumber, lngCompanyID);
				return objTSale;
		}

  /// <summary>
  /// Moves every sale of the old customer to the new one in a single UPDATE. It returns nothing, so
  /// the caller does not learn how many rows changed.
  /// </summary>
  public static void ChangeCustomerID(long lngOldCustomerID, long lngNewCustomerID){
  		ExecuteNonQuery("Update ticket_sale set customer_id =? where customer_id=?", lngNewCustomerID, lngOldCustomerID);
  }


        /// <summary>
        /// The upper bound is midnight after endDate's day, so the whole end day is included. An
        /// endDate of day D at 15:30 becomes D+1 at 00:00, and a sale stamped exactly at that
        /// midnight also matches. lngNewCustomerID is compared with company_id, only when it is
        /// positive. Parameters are added in the same order as their placeholders.
        /// </summary>
        public static List<TicketSale> SelectByDate(DateTime startDate, DateTime endDate,short lngNewCustomerID)
        {
        	List<object> arrParams=new List<object>();
        	string strSQL="SELECT * from ticket_sale where ticket_sale_date >=? and ticket_sale_date <=?   ";
        	arrParams.Add(startDate);
        	arrParams.Add(endDate.Date.AddDays(1));
        	if (lngNewCustomerID > 0)
        	{
        		strSQL +=" and company_id = ?";
        		arrParams.Add(lngNewCustomerID);
        	}
        	strSQL +=" order by number desc ";
        	return new TicketSale().SelectInternal(new List<TicketSale>(), strSQL, arrParams.ToArray()) as List<TicketSale>;
        }


		/// <summary>
		/// NULL reads as 0; the notification queries compare this column with 0 and 1.
		/// </summary>
		public int CustomerNotified
		{
			get
			{
				return DataConvert.ToInt16(this["CUSTOMER_NOTIFIED"], 0);
			}
			set
			{
				this["CUSTOMER_NOTIFIED"] = value;
			}
		}

				public string Error{
			get{
				return DataConvert.ToString(this["error"], "");
			}
			set{
				this["error"] =value ;
			}
		}

				public string Cnpj{
			get{
				return DataConvert.ToString(this["cnpj"], "");
			}
			set{
				this["cnpj"] =value ;
			}
		}

				public string Mode{
			get{
				return DataConvert.ToString(this["mode"], "");
			}
			set{
				this["mode"] =value ;
			}
		}

				public string Nature{
			get{
				return DataConvert.ToString(this["nature"], "");
			}
			set{
				this["nature"] =value ;
			}
		}

				public string NfeKey{
			get{
				return DataConvert.ToString(this["nfe_key"], "");
			}
			set{
				this["nfe_key"] =value ;
			}
		}

				public int PrintType{
			get{
				return DataConvert.ToInt32(this["print_type"], 0);
			}
			set{
				this["print_type"] =value ;
			}
		}

				public string State{
			get{
				return DataConvert.ToString(this["state"], "");
			}
			set{
				this["state"] =value ;
			}
		}
}
}
