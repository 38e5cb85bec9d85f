/*
 * Keeps one SYNC_CACHE row that holds the last inventory date and a status. The constructor loads
 * the first row of the table. Saving goes through Update, which inserts when no ID was loaded and
 * updates otherwise, while a direct Insert throws. A private static lock serializes both loading
 * and saving across instances.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class SyncCache : PsicoDataObject
    {
        private static readonly object _syncObject = new object();

        public SyncCache()
            : base("SYNC_CACHE")
        {
            lock (_syncObject)
            {
                // FIRST 1 reads a single row, because the table is used as one shared record.
                SelectInternal("SELECT FIRST 1 * FROM SYNC_CACHE");
            }
        }

        public DateTime? LastInventoryDate
        {
            // A null column reads as null, because the value is fetched as
            // a nullable DateTime.
            get { return GetValue<DateTime?>("LAST_INVENTORY_DATE", null); }
            set { SetValue("LAST_INVENTORY_DATE", value); }
        }

        public short? Status
        {
            get { return GetValue<short?>("STATUS", null); }
            set { SetValue("STATUS", value); }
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
            return new SyncCache();
        }
 
        public override DataObject Update()
        {
            lock (_syncObject)
            {
                // With no ID the constructor found no row, so the first save creates the row
                // through the base insert and later saves update it.
                if (ObjectExtensions.IsNull(this["ID"]))
                {
                    return base.Insert();
                }
                else
                {
                    return base.Update();
                }
            }
        }

        public override DataObject Insert()
        {
            // Blocks direct inserts only. Update above calls base.Insert, so it bypasses this
            // override.
            throw new InvalidOperationException("Não é possível inserir um item do tipo SyncCache no banco de dados, apenas atualizar através do método Update()");
        }
    }
}
