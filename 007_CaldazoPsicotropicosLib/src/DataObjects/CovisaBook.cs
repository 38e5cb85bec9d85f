/*
 * Models COVISA_BOOK records: a numbered book for one list type (narcotics, psychotropic or
 * special meds) that is opened, covers a date range and is later closed. OpenBook refuses to start
 * a book while another of that type is open. It inserts the new book with FinalDate at
 * DateTime.MaxValue, then records an initial stock snapshot in REL_BOOK_MAN_GROUP, taken from the
 * previous book's final snapshot or, when there is none, from the last inventory. CloseBook writes
 * a final snapshot of the current manufacture groups before setting the state and end date.
 * GetBookInDate maps a medicine list to a book type and finds the book covering a date.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Model;
using System.Collections.Generic;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class CovisaBook : PsicoDataObject
    {
        /// <summary>
        /// Values stored in STATE; the HasOpenBook queries use the literal 0 for CS_OPENED, so the
        /// two must stay in step.
        /// </summary>
        public const short CS_OPENED = 0;
        public const short CS_CLOSED = 1;

        /// <summary>
        /// Values stored in LIST_TYPE, as returned by GetBookListTypeFromList.
        /// </summary>
        public const int LT_NARCOTICS = 0;
        public const int LT_PSYCHOTROPIC = 1;
        public const int LT_SPECIAL_MEDS = 2;

        public CovisaBook(long id)
            :
            base("COVISA_BOOK")
        {
            // Loads the row through the inherited InternalSelect and treats an Id of 0 afterwards
            // as an id that is not registered, throwing ArgumentException.
            InternalSelect(id);
            if (this.Id == 0)
            {
                throw new ArgumentException("id",
                    string.Format("O Id '{0}' não está cadastrado no livro.", id));
            }
        }

        public CovisaBook()
            :
            base("COVISA_BOOK")
        {
        }

        public Int64 Id
        {
            // There is no setter, and ID is also listed in ReadOnlyFields.
            get { return Convert.ToInt64(this["ID"]); }
        }

        public Int32 ListType 
        {
            get 
            {
                return Convert.ToInt32(this["LIST_TYPE"]);
            }
            set 
            {
                this["LIST_TYPE"] = value;
            }
        }

        public DateTime InitialDate 
        {
            get 
            {
                return Convert.ToDateTime(this["INITIAL_DATE"]);
            }
            set 
            {
                this["INITIAL_DATE"] = value;
            }
        }

        public DateTime FinalDate 
        {
            get 
            {
                return Convert.ToDateTime(this["FINAL_DATE"]);
            }
            set 
            {
                this["FINAL_DATE"] = value;
            }
        }

        public Int32 Sequence 
        {
            get 
            {
                return Convert.ToInt32(this["SEQ"]);
            }
            set 
            {
                this["SEQ"] = value;
            }
        }

        public Int16 State
        {
            get 
            {
                return Convert.ToInt16(this["STATE"]);
            }
            set 
            {
                this["STATE"] = value;
            }
        }

        /// <summary>
        /// Filtra o resultado dos livros pelo estado em que os mesmos se encontram
        /// </summary>
        /// <param name="states">Lista de inteiros a ser filtrado(CS_OPENED, CS_CLOSED)</param>
        /// <returns>Um dataset com os estados informados na collection</returns>
        public static DataSet SelectFiltered(params int[] states)
        {
            // An empty argument list returns null rather than running a query with an empty
            // condition.
            if (states.Length == 0)
                return null;

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT * FROM COVISA_BOOK WHERE ");
            // The flag puts OR before every state after the first, so states 0 and 1 give a
            // condition like ( (STATE = 0) OR (STATE = 1) ).
            bool or = false;

            sb.Append("( ");
            foreach (int state in states)
            {
                if (or)
                    sb.Append(" OR ");

                or = true;
                sb.AppendFormat(" (STATE = {0}) ", state);
            }

            sb.Append(") ");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sb.ToString());
            }
        }

        public override DataObject CreateNew()
        {
            return new CovisaBook();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new String[] { "ID" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new String[] { "ID" };
            }
        }

        public static Int32 GetNextNumber(Int32 listType)
        {
            DataObjectRow row;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // ORDER BY SEQ DESC makes the single returned row the highest sequence for this
                // list type.
                row = DataObjectRow.SelectSingle(
                    "SELECT SEQ FROM COVISA_BOOK WHERE LIST_TYPE = ? ORDER BY SEQ DESC", listType);
            }

            // A row without keys means no book of this type exists yet, so numbering starts at 1;
            // otherwise a top SEQ of 7 gives 8.
            if (row.Keys.Length == 0)
                return 1;

            return Convert.ToInt32(row["SEQ"]) + 1;
        }

        public static Boolean HasOpenBook(int bookType)
        {
            DataObjectRow row;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Counts books of this type in state 0 (CS_OPENED); OpenBook uses the result to
                // block a second open book.
                row = DataObjectRow.SelectSingle(
                    "SELECT COUNT(ID) AS COUNTER FROM COVISA_BOOK WHERE STATE = 0 AND LIST_TYPE = ?",
                    bookType);
            }

            return Convert.ToInt32(row["COUNTER"]) > 0;
        }

        public static Boolean HasOpenBook(DateTime movDate, int bookType)
        {
            // Also requires final_date after movDate. A book opened by OpenBook has FinalDate
            // DateTime.MaxValue, so it matches any date until it is closed.
            string sql = @"
                select count(id) as counter from covisa_book
                where
                covisa_book.final_date > ? and
                covisa_book.list_type = ? and
                covisa_book.state = 0
                ";

            DataObjectRow row;
            lock (DatabaseLock.SYNC_ROOT)
            {
                row = DataObjectRow.SelectSingle(sql, movDate, bookType);
            }

            return Convert.ToInt32(row["counter"]) > 0;
        }

        /// <summary>
        /// Busca o livro que a determinada data se encontra.
        /// </summary>
        /// <param name="dateTime">Data procurada</param>
        /// <param name="list">Lista do medicamento</param>
        /// <returns>O livro encontrado ou null</returns>
        public static CovisaBook GetBookInDate(DateTime dateTime, int list)
        {
            StringBuilder sb = new StringBuilder();
            // Maps the medicine list to a book type first; -1 means the list has no book type.
            int bookListType = GetBookListTypeFromList(list);

            // Caso seja uma lista do Sngpc, não necessita de livro
            if (bookListType == -1) {
                // The placeholder is not inserted; it gives callers a non-null book whose
                // InitialDate is DateTime.MinValue.
                return new CovisaBook() { InitialDate = DateTime.MinValue };
            }

            // Picks every book of that type that started on or before the date. With no ORDER BY,
            // the loop below sees the rows in database order.
            sb.Append("SELECT * FROM COVISA_BOOK WHERE LIST_TYPE = ? AND INITIAL_DATE <= ?");

            List<CovisaBook> objs =
                    new CovisaBook().SelectInternal(new List<CovisaBook>(),
                    sb.ToString(), bookListType, dateTime) as List<CovisaBook>;
            CovisaBook bResult = null;

            // A closed book with FinalDate >= date ends the search. An open book is kept as a
            // candidate, but a later row can replace it.
            foreach (CovisaBook cb in objs)
            {
                // For date day 10: a closed book ending day 31 is returned at once, and a closed
                // book that ended day 5 is skipped. An open book becomes the result unless a
                // closed book ending on or after day 10 comes later.
                if (cb.State == CovisaBook.CS_CLOSED)
                {
                    if (cb.FinalDate >= dateTime)
                    {
                        bResult = cb;
                        break;
                    }
                }
                else
                    bResult = cb;
            }

            // Null when no book qualifies.
            return bResult;
        }

        public static int GetBookListTypeFromList(int listIndex)
        {
            // Lists 1 and 2 map to narcotics, 3 to 5 to psychotropic, and 6, 7, 9 and 10 to
            // special meds. Any other value, 8 included, gives -1.
            switch (listIndex)
            {
                case 1:
                case 2:
                    return LT_NARCOTICS;
                case 3:
                case 4:
                case 5:
                    return LT_PSYCHOTROPIC;
                case 6:
                case 7:
                case 9:
                case 10:
                    return LT_SPECIAL_MEDS;
            }

            return -1;
        }

        public static void OpenBook(OpenBookModel model)
        {
            // model.List cast to int serves both as the type for the open-book check and as the
            // new book's ListType.
            if (CovisaBook.HasOpenBook((int)model.List))
                throw new Exceptions.LastBookNotClosedException();

            // FinalDate at DateTime.MaxValue keeps an open book inside any date-range test until
            // CloseBook writes the real end date.
            CovisaBook book = new CovisaBook() {
                InitialDate = model.Date,
                Sequence = model.Sequence,
                ListType = (int)model.List,
                FinalDate = DateTime.MaxValue,
                State = CovisaBook.CS_OPENED
            };

            book.Insert();

            // tira um snapshot do estoque antes de iniciar a movimentação
            TakeInitialSnapshot(book);
        }

        private static void TakeInitialSnapshot(CovisaBook covisaBook)
        {
            // GetBooksOf sorts by initial_date descending, so the first book other than the new
            // one is the latest-starting earlier book of the same type.
            CovisaBook lastBook = (from x in CovisaBook.GetBooksOf(covisaBook.ListType)
                                   where !(x.Id == covisaBook.Id)
                    select x).FirstOrDefault();

            List<RelBookManGroup> sls = new List<RelBookManGroup>();

            if (lastBook != null)
            {
                // Copies that book's final snapshot lines with a positive quantity into initial
                // lines for the new book, with LastRef 0 (LR_BOOK).
                sls = (from x in RelBookManGroup.SelectFromCovisaBook((long)lastBook.Id,
                           (short)RelBookManGroup.RT_FINAL)
                       where
                           x.ProdLen > 0
                       select new RelBookManGroup() { CovisaBookId = covisaBook.Id, LastRef = 0, ManGroupId = x.ManGroupId, MeasureType = x.MeasureType, ProdLen = x.ProdLen, RelType = RelBookManGroup.RT_INITIAL }).ToList();
            }
            else
            {
                // With no earlier book, the initial stock comes from the last inventory's positive
                // quantities, and these lines are marked LR_SNGPC.
                sls = (from x in RelInventoryManufactureGroup.SelectInventory(Inventory.SelectLastInventoryId())
                       where
                           x.ProductLength > 0
                       select
                           new RelBookManGroup() { CovisaBookId = covisaBook.Id, LastRef = RelBookManGroup.LR_SNGPC, ManGroupId = x.ManufactureGroupId, MeasureType = (short)x.MeasureType, ProdLen = x.ProductLength, RelType = RelBookManGroup.RT_INITIAL }).ToList();
            }

            // Each snapshot line is inserted as its own REL_BOOK_MAN_GROUP row.
            foreach (var rel in sls)
            {
                rel.Insert();
            }
        }

        private static void TakeFinalSnapshot(CovisaBook covisaBook)
        {
            List<RelBookManGroup> sls = new List<RelBookManGroup>();
            
            // Records every manufacture group with a positive ProductLength as it stands now, not
            // only the groups moved in this book.
            sls = (from x in ManufactureGroup.SelectAll()
                   where
                       x.ProductLength > 0
                   select
                       new RelBookManGroup()
                       {
                           CovisaBookId = covisaBook.Id,
                           LastRef = 0,
                           ManGroupId = x.Id,
                           MeasureType = (short)x.MeasureType,
                           ProdLen = x.ProductLength,
                           RelType = RelBookManGroup.RT_FINAL
                       }).ToList();

            foreach (var rel in sls)
            {
                rel.Insert();
            }
        }

        /// <summary>
        /// Fecha o livro, para impedir que seja inserido novos registros no mesmo, e
        /// retira um snapshot do estoque.
        /// </summary>
        /// <param name="id">Id do livro que será fechado</param>
        /// <param name="closeDate">Data de fim do livro</param>
        public static void CloseBook(long id, DateTime closeDate)
        {
            // The id constructor throws ArgumentException when the book is not registered.
            CovisaBook book = new CovisaBook(id);

            if (book.Id == 0)
                    throw new ArgumentException("id", "Livro não encontrado no banco de dados");

            // The final snapshot is written before the state change, so it captures the stock at
            // closing time.
            TakeFinalSnapshot(book);

            lock (DatabaseLock.SYNC_ROOT)
            {
                // State and end date are set with a direct UPDATE under the shared lock rather
                // than through the loaded instance.
                DataObjectRow.ExecuteNonQuery("UPDATE COVISA_BOOK SET STATE = ?, FINAL_DATE = ? WHERE ID = ?",
                    CovisaBook.CS_CLOSED, closeDate, id);
            }
        }

        public static List<CovisaBook> GetBooksOf(int bookType)
        {
            // Newest first by initial date; TakeInitialSnapshot depends on this order to find the
            // previous book.
            string sql = @"
                        select * from covisa_book
                        where
                        covisa_book.list_type = ?
                        order by covisa_book.initial_date desc
                ";

            return new CovisaBook().SelectInternal(new List<CovisaBook>(),
                        sql, bookType) as List<CovisaBook>;
        }
    }
}
