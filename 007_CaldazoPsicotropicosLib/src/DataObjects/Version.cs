/*
 * Reads and writes settings kept in the VERSION table through static members: the last access
 * time, an agreement flag and a version type that Trigger toggles between 1 and 2. Every query
 * runs inside DatabaseLock.SYNC_ROOT. None of the queries has a WHERE clause, so each update
 * applies to every row of the table. No key or read-only fields are declared.
 */
using System;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Version : PsicoDataObject
    {
        public Version() : base("VERSION")
        {
        }
        
        protected override String[] ReadOnlyFields 
		{
			get { return new String[]{};}
		}

		protected override String[] PrimaryKeyFields
		{
			get { return new String[] { }; }
		}

        //
        // Ultimo acesso
        //
        public static DateTime LastAccess
        {
            get
            {
                object o;

                lock (DatabaseLock.SYNC_ROOT)
                {
                    o = DataObjectRow.ExecuteScalar(
                       "select last_access from version");
                }

                // A NULL column maps to DateTime.MinValue.
                if (o == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(o);
            }
            set
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    // Stores DateTime.Now whatever value is assigned, and runs the update through
                    // ExecuteScalar.
                    DataObjectRow.ExecuteScalar(
                       "update  version set last_access=?", DateTime.Now);
                }
            }
        }

        //
        // Termo de uso do aplicativo
        //
        public static Boolean? AgreementData
        {
            get
            {
                object o;

                lock (DatabaseLock.SYNC_ROOT)
                {
                    o = DataObjectRow.ExecuteScalar(
                       "select agreement_data from version");
                }

                // NULL yields null, so callers can tell an unset flag from false.
                if (o == DBNull.Value)
                    return null;

                return o.To<Boolean>();
            }
            set
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    // Writes the nullable value as given, so assigning null sends a null
                    // parameter.
                    DataObjectRow.ExecuteScalar(
                       "update version set agreement_data = ?", value);
                }
            }
        }

        public override DataObject CreateNew()
        {
            return new Version();
        }

		public static Int32 GetVersionType()
		{
			object o;

			lock (DatabaseLock.SYNC_ROOT)
			{
				o = DataObjectRow.ExecuteScalar(
				   "select version_type from version");
			}

			// A NULL column counts as type 1, and stored values pass through Convert.ToInt16.
			if (o == DBNull.Value)
				return 1;

			return Convert.ToInt16(o);
		}

        public static void SetVersionType(Int32 intVersionType)
		{
			lock (DatabaseLock.SYNC_ROOT)
			{
				DataObjectRow.ExecuteNonQuery(
				   "update  version set version_type=?", intVersionType);
			}
		}

		public static void Trigger()
		{
			// Type 1 becomes 2, and any other value becomes 1; a NULL column reads as 1, so the
			// first call stores 2.
			Int32 intVersionType = GetVersionType();

			SetVersionType(intVersionType == 1 ? 2 : 1);
		}
    }
}
