/*
 * Maps REL_BOOK_MAN_GROUP rows. Each row is a stock line tying a COVISA book to a manufacture
 * group with a quantity and measure type. RelType tags it as an initial or final snapshot, and
 * LastRef as LR_BOOK or LR_SNGPC. CovisaBook creates these rows when books are opened and closed,
 * and SelectFromCovisaBook reads one snapshot kind back for a given book.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class RelBookManGroup: PsicoDataObject
    {
        public const short LR_BOOK = 0;
        public const short LR_SNGPC = 1;

        public const short RT_INITIAL = 0;
        public const short RT_FINAL = 1;

        public RelBookManGroup(long id)
            :
            base("REL_BOOK_MAN_GROUP")
        {
            // Loads the row through the inherited InternalSelect and throws ArgumentException when
            // Id then reads 0.
            InternalSelect(id);
            if (this.Id == 0)
            {
                throw new ArgumentException("id", 
                    string.Format("O Id '{0}' não está cadastrado no livro.", id));
            }
        }

        public RelBookManGroup()
            :
            base("REL_BOOK_MAN_GROUP")
        {
        }

        public long Id 
        {
            // A missing ID reads as -1 through the GetValue default.
            get { return GetValue("ID", -1L); }
        }

        public long CovisaBookId
        {
            get { return GetValue<long>("COVISA_BOOK_ID", -1L); }
            set { this["COVISA_BOOK_ID"] = value; }
        }

        public long ManGroupId
        {
            get { return GetValue<long>("MANUFACTURE_GROUP_ID", -1L); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        public decimal ProdLen
        {
            // A missing quantity reads as 0, while the id and code columns default to -1.
            get { return GetValue<decimal>("PROD_LENGTH", 0); }
            set { this["PROD_LENGTH"] = value; }
        }

        public short MeasureType
        {
            get { return GetValue<short>("MEASURE_TYPE", -1); }
            set { this["MEASURE_TYPE"] = value; }
        }

        public short LastRef
        {
            get { return GetValue<short>("LAST_REF", -1); }
            // CovisaBook writes LR_BOOK for lines copied from a previous book and LR_SNGPC for
            // lines taken from the inventory.
            set { this["LAST_REF"] = value; }
        }

        public short RelType
        {
            get { return GetValue<short>("REL_TYPE", -1); }
            set { this["REL_TYPE"] = value; }
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[]{"ID"}; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[]{"ID"}; }
        }

        public override DataObject CreateNew()
        {
            // Lets base-class code get a new instance without knowing the concrete type.
            return new RelBookManGroup();
        }

        public static List<RelBookManGroup> SelectFromCovisaBook(long id, short relType)
        {
            string sql =
                "select * from rel_book_man_group where covisa_book_id = ? and rel_type = ?";
            // The book id and snapshot type are both bound parameters; pass RT_INITIAL or RT_FINAL
            // as relType.
            return new RelBookManGroup().SelectInternal(new List<RelBookManGroup>(),
                sql, id, relType) as List<RelBookManGroup>;
        }
    }
}
