/*
 * Maps IMPORT_MOVIMENTATION_TICKET rows, which record an imported movement file with its text,
 * date, file name, hash, status and the movement line they relate to. New tickets start as
 * Pending. The static queries find pending tickets, tickets with a given hash, or the ticket for a
 * line type and relation id. Text, Filename and MD5Hash go through the base indexer, which
 * upper-cases string values on both read and write.
 */
using System;
using Caldazo.Psicotropicos.Lib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Representa um ticket de importação de movimentação.
    /// </summary>
    public class ImportMovimentationTicket : PsicoDataObject
    {
        /// <summary>
        /// These line-type codes start at 0 and differ from OperationTypes, where purchase is 1 and
        /// lost is 4, so the two sets cannot be swapped for each other.
        /// </summary>
        public const int PURCHASE = 0;
        public const int SELL = 1;
        public const int TRANSFER = 2;
        public const int LOST = 3;

        public ImportMovimentationTicket()
            : base("IMPORT_MOVIMENTATION_TICKET")
        {
            // Because the status is set here, a ticket saved without touching Status is found by
            // the pending queries.
            Status = TicketStatus.Pending;
        }

        #region Properties

        protected override string[] ReadOnlyFields
        {
            get { return new[] {"ID"}; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] {"ID"}; }
        }

        /// <summary>
        /// Id has no setter here; it is only read from the loaded fields.
        /// </summary>
        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
        }

        public String Text
        {
            get { return (String) this["TICKET_TEXT"]; }
            set { this["TICKET_TEXT"] = value; }
        }

        public DateTime Date
        {
            get { return (DateTime) this["TICKET_DATE"]; }
            set { this["TICKET_DATE"] = value; }
        }

        public String Filename
        {
            get { return (String) this["TICKET_FILENAME"]; }
            set { this["TICKET_FILENAME"] = value; }
        }

        public TicketStatus Status
        {
            // The status is stored as its enum integer: Pending 0, Canceled 1, Imported 2.
            get { return (TicketStatus) Convert.ToInt32(this["TICKET_STATUS"]); }
            set { this["TICKET_STATUS"] = (int) value; }
        }

        public String MD5Hash
        {
            get { return this["MD5_HASH"] as String; }
            set { this["MD5_HASH"] = value; }
        }

        public Int64 RelMovimentationId
        {
            get { return (Int64)this["REL_MOVIMENTATION_ID"]; }
            set { this["REL_MOVIMENTATION_ID"] = value; }
        }

        public Int32 LineType
        {
            get { return (Int32)this["LINE_TYPE"]; }
            set { this["LINE_TYPE"] = value; }
        }
        #endregion

        #region Enumerations

        public enum TicketStatus
        {
            Pending,
            Canceled,
            Imported
        }
        #endregion

        public override DataObject CreateNew()
        {
            return new ImportMovimentationTicket();
        }

        /// <summary>
        /// Counts the matching rows in one scalar query under the shared lock. HasPending gives the
        /// same answer by fetching at most one full row.
        /// </summary>
        public static Boolean HavePending()
        {
            const String query = "SELECT COUNT(ID) AS ID_COUNT FROM IMPORT_MOVIMENTATION_TICKET WHERE TICKET_STATUS = ?";
            Int32 count;
            
            lock (DatabaseLock.SYNC_ROOT)
            {
                count = Convert.ToInt32(DataObjectRow.ExecuteScalar(query, (int)TicketStatus.Pending));    
            }
            return count > 0;
        }

        public static ImportMovimentationTicket[] SelectPending()
        {
            const String query = "SELECT * FROM IMPORT_MOVIMENTATION_TICKET WHERE TICKET_STATUS = ?";
            var ticket = new ImportMovimentationTicket();
            var tickets =
                (List<ImportMovimentationTicket>) ticket.SelectInternal(new List<ImportMovimentationTicket>(), query,
                                                                        (int) TicketStatus.Pending);
            return tickets.ToArray();
        }

        /// <summary>
        /// MD5Hash upper-cases what it stores, so a hash given here matches rows written through
        /// that property only in upper-case form. An empty array means no match.
        /// </summary>
        public static ImportMovimentationTicket[] SelectByMD5(String md5)
        {
            const String query = "SELECT * FROM IMPORT_MOVIMENTATION_TICKET WHERE MD5_HASH = ?";
            var ticket = new ImportMovimentationTicket();
            var tickets = (List<ImportMovimentationTicket>)ticket.SelectInternal(new List<ImportMovimentationTicket>(), query,
                                                                    md5);
            return tickets.ToArray();
        }

        public static Boolean HasPending()
        {
            // FIRST 1 limits the result to a single row, so the list holds either zero tickets or
            // one.
            const String query = "SELECT FIRST 1 * FROM IMPORT_MOVIMENTATION_TICKET WHERE TICKET_STATUS = ?";
            var ticket = new ImportMovimentationTicket();
            var tickets =
                (List<ImportMovimentationTicket>) ticket.SelectInternal(new List<ImportMovimentationTicket>(), query,
                                                                        (int) TicketStatus.Pending);
            return tickets.Count > 0;
        }

        /// <summary>
        /// Returns null when no ticket has the given line type and relation id. If several match,
        /// FIRST 1 keeps just one of them.
        /// </summary>
        public static ImportMovimentationTicket Select(int movType, long relId)
        {
            const String query = "SELECT FIRST 1 * FROM IMPORT_MOVIMENTATION_TICKET WHERE ((LINE_TYPE = ?) AND (REL_MOVIMENTATION_ID = ?))";
            var tickets = (List<ImportMovimentationTicket>)new ImportMovimentationTicket().SelectInternal(new List<ImportMovimentationTicket>(), query,
                                                                        movType, relId);
            if (tickets.Count > 0)
            {
                return tickets[0];
            }
            return null;
        }
    }
}
