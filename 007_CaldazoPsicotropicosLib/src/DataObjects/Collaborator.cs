/*
 * Maps rows of the Collaborator table to objects and offers static helpers to count, page, search
 * and list them, plus insert, update and delete wrappers marked for data-source binding. Each
 * static query builds SQL text and runs it on a throwaway Collaborator created only to reach the
 * inherited query methods. Select results come back from SelectInternal and are cast to
 * List<Collaborator>. Id is listed as both the read-only and the primary key column, and CreateNew
 * hands the base class a fresh instance of this type.
 */
using System;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[DataObject]
    public class Collaborator : PsicoDataObject
    {
        /// <summary>
        /// Passes the table name to the base class; the id constructor chains here before loading
        /// its row.
        /// </summary>
        public Collaborator() : base("Collaborator")
        {
        }

        public Collaborator(long lngID) : this()
		{
			// The id is formatted into the query text, so 42 gives SELECT * FROM Collaborator
			// WHERE id=42, and that row is loaded into this instance.
			string strSQL = string.Format("SELECT * FROM Collaborator WHERE id={0}", lngID);
			SelectInternal(strSQL);
        }
        
        public Int64 Id
        {
            // If the indexer yields DBNull, Convert.ToInt64 throws, so read Id only once a row is
            // loaded or the value is set.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        
        public static int GetCount()
        {
            // The scalar result is converted to int, so a count above Int32.MaxValue throws
            // OverflowException.
            return Convert.ToInt32(
                new Collaborator().InternalExecuteScalar("SELECT COUNT(ID) FROM Collaborator"));
        }

        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT COUNT(ID) FROM Collaborator WHERE ");
            // SuperLike's output follows WHERE directly, so it has to form a complete condition
            // for the field and search text, joined with AND.
            sb.Append(SQLFormat.SuperLike(strField, strFindExpression,
                                SQLFormat.EnumSQLLogic.AND));
            return Convert.ToInt32(new Collaborator().InternalExecuteScalar(sb.ToString()));
        }

        public static List<Collaborator> SelectLimited(int offset, int limit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            // Limit and OffSet fragments sit between SELECT and the column list, so paging clauses
            // come before * FROM rather than at the end.
            sb.Append(SQLFormat.Limit(limit));
            sb.Append(SQLFormat.OffSet(offset)).Append("* FROM Collaborator");

            return new Collaborator().SelectInternal(new List<Collaborator>(),
                    sb.ToString()) as List<Collaborator>;
        }

        public static List<Collaborator> SelectWhere(
            string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" ").Append(SQLFormat.Limit(limit));
            sb.Append(SQLFormat.OffSet(offset)).Append("* FROM Collaborator WHERE ");
            sb.Append(SQLFormat.SuperLike(strField, strFindExpression,
                                SQLFormat.EnumSQLLogic.AND));
            
            return new Collaborator().SelectInternal(new List<Collaborator>(),
                    sb.ToString()) as List<Collaborator>;
        }

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static List<Collaborator> SelectAll()
        {
            return new Collaborator().SelectInternal(new List<Collaborator>(),
                    "select * from Collaborator") as List<Collaborator>;
        }
        
        [DataObjectMethodAttribute(DataObjectMethodType.Insert)]
		public static Collaborator Insert(Collaborator m)
        {
			// Casts the inherited Insert result back to Collaborator; any other runtime type would
			// throw InvalidCastException.
			return (Collaborator)m.Insert();
        }
        
        [DataObjectMethodAttribute(DataObjectMethodType.Update)]
		public static Collaborator Update(Collaborator m)
        {
			return (Collaborator)m.Update();
        }
        
        [DataObjectMethodAttribute(DataObjectMethodType.Delete)]
        public static void Delete(Collaborator m)
        {
            m.Delete();
        }
        
        protected override String[] ReadOnlyFields 
		{
			// id is listed as read-only here and as the sole primary key column below.
			get { return new String[]{"id"};}
		}

		protected override String[] PrimaryKeyFields
		{
			get { return new String[] { "id" }; }
		}

		/// <summary>
		/// Lets base-class code get a new Collaborator without knowing the concrete type.
		/// </summary>
		public override DataObject CreateNew()
		{
			return new Collaborator();
		}

    }
}
