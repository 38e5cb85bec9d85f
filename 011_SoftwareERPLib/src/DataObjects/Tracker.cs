/*
 * Maps tracker rows (guid key, user agent key, reference url, cookie confirmation flag, creation
 * date) to typed properties, with static selectors and write wrappers for data-source binding. The
 * two lookup helpers load into a new instance through the base SelectInternal. They return null
 * unless the loaded ID is positive, whereas the lookups of the other data objects here return the
 * instance either way. The read-only and primary key field is named in lowercase as "id".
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
	public class Tracker : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		#region Constructors
		public Tracker() : base("tracker")
		{
		}
		
		public Tracker(long lngTrackerID) : this()
		{
			SelectInternal("SELECT * FROM tracker WHERE id=?", lngTrackerID);
		}
		#endregion
		
		public long ID
		{
            get
            {
                return Convert.ToInt64(this["id"]);
            }
            set
            {
                this["id"] = value;
            }
        }
        public String GuidKey
        {
            get
            {
                return Convert.ToString(this["guid_key"]);
            }
            set
            {
                this["guid_key"] = value;
            }
        }		
        public String UserAgentKey
        {
            get
            {
                return Convert.ToString(this["user_agent_key"]);
            }
            set
            {
                this["user_agent_key"] = value;
            }
        }
        
         public String ReferenceUrl
        {
            get
            {
                return Convert.ToString(this["reference_url"]);
            }
            set
            {
                this["reference_url"] = value;
            }
        }
        
        /// <summary>
        /// NULL reads as false.
        /// </summary>
        public bool CookieConfirmed
        {
            get
            {
                if (this["cookie_confirmed"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(this["cookie_confirmed"]);
            }
            set
            {
                this["cookie_confirmed"] = value;
            }
        }
        
        
		/// <summary>
		/// NULL reads as DateTime.MinValue.
		/// </summary>
		public DateTime CreateDate
		{
            get
            {
                if (this["create_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return Convert.ToDateTime(this["create_date"]);
            }
            set
            {
                this["create_date"] = value;
            }
        }
			
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new Tracker();
		}
		
		protected override string[] ReadOnlyFields
		{
			get
			{
				return new string[]{"id"};
			}
		}
		
		protected override string[] PrimaryKeyFields
		{
			get {return new string[]{"id"};}
		}
		
		#region static DataObjectMethods
	    [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Tracker> SelectAll()
        {
        	return new Tracker().SelectInternal(new List<Tracker>(), "select * from tracker") as List<Tracker>;
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAllWhere(string whereClause)
        {
        	return null;
        }  
        
	    [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Tracker> SelectByID(Int64 lngID)
        {
        	String strSelect = "select * from tracker where id=?";
        	return new Tracker().SelectInternal(new List<Tracker>(), strSelect, lngID) as List <Tracker>;
        }

		/// <summary>
		/// Returns the base Update result cast with as. If that result is not a Tracker, the caller
		/// gets null rather than the instance passed in, which differs from Insert.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update)]
        public static Tracker Update(Tracker objTracker)
        {
        	return objTracker.Update() as Tracker;
        }

		[DataObjectMethod(DataObjectMethodType.Insert)]
        public static Tracker Insert(Tracker objTracker)
        {
        	 objTracker.Insert()  ;
        	 return objTracker;
        }
        
		[DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Tracker objTracker)
        {
        	objTracker.Delete()  ;
        }
        #endregion
        
        /// <summary>
        /// Returns the tracker only when a row with a positive ID was loaded, otherwise null.
        /// </summary>
        public static Tracker GetByGuidKey(string strGuidKey)
        {
        	Tracker objTracker=new Tracker();
        	objTracker.SelectInternal("SELECT * FROM tracker WHERE guid_key = ?",strGuidKey);
        	return objTracker.ID>0? objTracker:null;
        }
        
        /// <summary>
        /// All three conditions must hold: the same user agent key, a creation date strictly after
        /// dtCreateDate, and the given cookie confirmation flag. The result is null when the loaded
        /// ID is not positive. The query has no ORDER BY, so with several matches SelectInternal
        /// and the database decide which one is loaded.
        /// </summary>
        public static Tracker GetByUserAgentKey(string strUserAgentKey, DateTime dtCreateDate, bool blnCookieConfirmed)
        {
        	Tracker objTracker=new Tracker();
        	objTracker.SelectInternal("SELECT * FROM tracker WHERE user_agent_key = ? AND create_date>? AND cookie_confirmed=?",strUserAgentKey, dtCreateDate, blnCookieConfirmed);
        	return objTracker.ID>0? objTracker:null;
        }		
	}
}
