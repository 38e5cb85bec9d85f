/*
 * Maps one row of TOP_MESSAGE, a record of a report sent to a service: its period, CNPJ and CPF,
 * the hash taken from the service's reply, the XML payload, and the validation flags and state.
 * Instance properties read and write columns through the base indexer or GetValue/SetValue,
 * turning DBNull into MinValue, false or null. Setters for CNPJ, CPF and the four dates raise a
 * change flag that only the static Insert, Update and Delete wrappers clear. Static members query
 * the table, often under DatabaseLock.SYNC_ROOT, to list, purge or repair messages and to work out
 * the dates the next report may cover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ControlsLib.Linq;
using ExtraLinq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Utils;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class TopMessage : PsicoDataObject
    {
        /// <summary>
        /// Latin-1 encoding offered to callers; the methods of this class encode and decode XML and
        /// responses with UTF-8 instead.
        /// </summary>
        public static readonly Encoding DEFAULT_ENCODING = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Cutoff for SelectMovimentationGarbage, which returns unvalidated, unaccepted messages
        /// whose SEND_DATE is on or before this day.
        /// </summary>
        private static readonly DateTime _SNGPC2_MIGRATION_DATE = new DateTime(2013, 4, 16);
        /// <summary>
        /// Matches 32 hex digits, in either case, at the very end of a string; a response ending in
        /// a space or other character after the digits does not match.
        /// </summary>
        private static readonly Regex _HASH_REGEX = new Regex("[0-9A-F]{32}$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Marker CPF: GetMessageState reports Imported for a successful message whose EmployeeCPF
        /// equals this value.
        /// </summary>
        public static string IMPORTED_CPF = "-";

        /// <summary>
        /// Set by the CNPJ, CPF and date setters when the new value differs from the current one;
        /// cleared only by the static Insert, Update and Delete wrappers, not by the instance
        /// overrides.
        /// </summary>
        private bool _hasDateChanged;

        /// <summary>
        /// Hands each new instance to IoC.I.Solve before any column is read or written.
        /// </summary>
        public TopMessage() : base("TOP_MESSAGE")
        {
            IoC.I.Solve(this);
        }

        /// <summary>
        /// Loads the row with this ID through a parameterized query.
        /// </summary>
        public TopMessage(long id) : base("TOP_MESSAGE")
        {
            IoC.I.Solve(this);
            SelectInternal("SELECT * FROM TOP_MESSAGE WHERE ID = ?", id);
        }

        /// <summary>
        /// Menssage state
        /// Sended, processed, accepted, non_accepted, not_received
        /// </summary>
        public TopMessageStates? State
        {
            get
            {
                // A NULL STATE column yields null; any stored short is cast to the enum without a
                // range check.
                short? state = GetValue<short?>("STATE", null);
                if (state == null)
                    return null;

                return (TopMessageStates)state;
            }
            set
            {
                // Reads value.Value, so assigning null throws InvalidOperationException rather
                // than clearing the column.
                SetValue("STATE", ((short?)value.Value));
            }
        }

        public bool IgnoreValidation
        {
            get { return GetValue<bool>("IGNORE_VALIDATION", false); }
            set { SetValue("IGNORE_VALIDATION", value); }
        }

        public long Id
        {
            // ID is listed as both read-only and primary key below, so it is written by the base
            // class, not by callers.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public bool HasSuccess
        {
            get { return this["HAS_SUCCESS"].To<bool>(); }
            // Stored as a short through To, and read back through To<bool>.
            set { this["HAS_SUCCESS"] = value.To<short>(); }
        }

        public string DrugstoreCNPJ
        {
            get { return Convert.ToString(this["DRUGSTORE_CNPJ"]); }
            set
            {
                // Compares with the current column value first, so assigning the same CNPJ again
                // leaves the change flag as it was.
                if (DrugstoreCNPJ != value)
                    _hasDateChanged = true;
                this["DRUGSTORE_CNPJ"] = value;
            }
        }

        public string EmployeeCPF
        {
            get { return Convert.ToString(this["EMPLOYEE_CPF"]); }
            set
            {
                if (EmployeeCPF != value)
                    _hasDateChanged = true;
                this["EMPLOYEE_CPF"] = value;
            }
        }

        public byte[] SendResult
        {
            // The 'as' cast yields null when the column is DBNull or holds anything other than a
            // byte array.
            get { return this["SEND_RESULT"] as byte[]; }
            set { this["SEND_RESULT"] = value; }
        }

        public byte[] ValidationResponse
        {
            get { return this["VALIDATION_RESULT"] as byte[]; }
            set { this["VALIDATION_RESULT"] = value; }
        }

        public DateTime StartDate
        {
            get
            {
                // A NULL START_DATE reads as DateTime.MinValue, since Convert.ToDateTime would
                // throw on DBNull.
                if (this["START_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["START_DATE"]);
            }
            set
            {
                // Because a NULL column reads as MinValue, assigning MinValue to an empty date
                // does not raise the change flag.
                if (StartDate != value)
                    _hasDateChanged = true;
                this["START_DATE"] = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                if (this["END_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["END_DATE"]);
            }
            set
            {
                if (EndDate != value)
                    _hasDateChanged = true;
                this["END_DATE"] = value;
            }
        }

        public DateTime SendDate
        {
            get
            {
                if (this["SEND_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["SEND_DATE"]);
            }
            set
            {
                if (SendDate != value)
                    _hasDateChanged = true;
                this["SEND_DATE"] = value;
            }
        }

        public DateTime ValidationDate
        {
            get
            {
                if (this["VALIDATION_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["VALIDATION_DATE"]);
            }
            set
            {
                if (ValidationDate != value)
                    _hasDateChanged = true;
                this["VALIDATION_DATE"] = value;
            }
        }

        public string Hash
        {
            // Unlike the CNPJ, CPF and date setters, changing the hash never raises the change
            // flag.
            get { return Convert.ToString(this["HASH"]); }
            set
            {
                this["HASH"] = value;
            }
        }

        public bool Validated
        {
            get
            {
                if (this["VALIDATED"] == DBNull.Value)
                    return false;

                // NULL reads as false and any positive integer as true; the setter writes only 1
                // or 0.
                return (Convert.ToInt32(this["VALIDATED"])) > 0;
            }
            set { this["VALIDATED"] = value ? 1 : 0; }
        }

        public bool Accepted
        {
            get
            {
                if (this["ACCEPTED"] == DBNull.Value)
                    return false;

                return Convert.ToInt32(this["ACCEPTED"]) > 0;
            }
            set { this["ACCEPTED"] = value ? 1 : 0; }
        }

        public bool ValidationError
        {
            get
            {
                if (this["VALIDATION_ERROR"] == DBNull.Value)
                    return false;

                return (Convert.ToInt32(this["VALIDATION_ERROR"])) > 0;
            }
            set { this["VALIDATION_ERROR"] = value ? 1 : 0; }
        }

        public bool DateChanged
        {
            get { return _hasDateChanged; }
        }

        public MessageTypes MessageType
        {
            // A missing column reads as 0 and is cast to MessageTypes unchecked.
            get { return (MessageTypes)GetValue<short>("MESSAGE_TYPE", 0); }
            set { SetValue("MESSAGE_TYPE", (short)value); }
        }

        public bool IsPending
        {
            get { return GetValue<bool>("IS_PENDING", false); }
            set { SetValue("IS_PENDING", value); }
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }

        /// <summary>
        /// Plain pass-through; unlike the static Insert(TopMessage) it leaves the change flag as it
        /// is.
        /// </summary>
        public override DataObject Insert()
        {
            return base.Insert();
        }

        public override DataObject Update()
        {
            return base.Update();
        }

        /// <summary>
        /// Under the database lock, detaches every purchase, sell, transfer and lost row (set to 0)
        /// and every operation row (set to NULL) pointing at this message, then deletes the message
        /// row itself; Id is a long, so formatting it into the SQL gives a plain number.
        /// </summary>
        public override void Delete()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE purchase SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = {0}", Id));

                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE sell SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = {0}", Id));

                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE transfer SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = {0}", Id));

                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE lost SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = {0}", Id));

                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE operation SET TOP_MESSAGE_ID = null WHERE TOP_MESSAGE_ID = {0}", Id));

                base.Delete();
            }
        }

        public byte[] GetXml(IDbTransaction transaction = null)
        {
            // Loads XML_FILE on demand when the field is absent, as with objects from SelectAll;
            // the loaded value stays in the object, so later calls skip the query.
            if (!HasField("XML_FILE"))
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    DataObjectRow row = DataObjectRow.SelectSingle("SELECT XML_FILE FROM TOP_MESSAGE WHERE ID = ?", transaction, Id);
                    if (row != null)
                        this["XML_FILE"] = row["XML_FILE"];
                }
            }

            return this["XML_FILE"] as byte[];
        }

        /// <summary>
        /// Stores the buffer in the field, so GetXml returns it afterwards without reading the
        /// database.
        /// </summary>
        public void SetXml(byte[] buffer)
        {
            this["XML_FILE"] = buffer;
        }

        public bool HasMedicines()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // True when ViewMedicine has at least one row in the StartDate to EndDate
                // interval.
                return ViewMedicine.SelectByInterval(StartDate, EndDate).Count > 0;
            }
        }

        public bool HasChemistries()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return ViewChemistry.SelectByInterval(StartDate, EndDate).Count > 0;
            }
        }

        /// <summary>
        /// Detaches the same five tables as Delete but keeps the message row; each UPDATE takes the
        /// lock on its own, so other threads may run between the statements.
        /// </summary>
        public void NullRelations()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE SELL SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = ?", Id);
            }
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE TRANSFER SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = ?", Id);
            }
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE PURCHASE SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = ?", Id);
            }
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE LOST SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = ?", Id);
            }

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE OPERATION SET TOP_MESSAGE_ID = NULL WHERE TOP_MESSAGE_ID = ?", Id);
            }
        }

        /// <summary>
        /// Derives the state from the flag columns, not from STATE. No success gives FailOnSend;
        /// then the marker CPF gives Imported; an empty hash gives Saved; Validated gives Accepted
        /// or NotAccepted; otherwise ValidationError gives Processed, else Sended. Example:
        /// HAS_SUCCESS 1, a hash, VALIDATED 0 and VALIDATION_ERROR 1 yield Processed.
        /// </summary>
        public TopMessageStates GetMessageState()
        {
            var result = TopMessageStates.FailOnSend;
            if (HasSuccess)
            {
                if (EmployeeCPF == IMPORTED_CPF)
                    return TopMessageStates.Imported;

                if (string.IsNullOrEmpty(Hash))
                {
                    result = TopMessageStates.Saved;
                    return result;
                }
                else
                {
                    if (Validated)
                    {
                        if (Accepted)
                            result = TopMessageStates.Accepted;
                        else
                            result = TopMessageStates.NotAccepted;
                    }
                    else if (ValidationError)
                    {
                        result = TopMessageStates.Processed;
                    }
                    else
                    {
                        result = TopMessageStates.Sended;
                    }
                }
            }

            return result;
        }

        public override DataObject CreateNew()
        {
            // Goes through the parameterless constructor, so the instance is also passed to
            // IoC.I.Solve.
            return new TopMessage();
        }

        /// <summary>
        /// Remove os documentos que possuem XMLs não são aceitos pelo serviço.
        /// </summary>
        public static void DeleteInvalidMessages()
        {
            // Tests every message and deletes those whose XML is missing, empty, unparseable or
            // rejected by the matching deserializer. Where is lazy, so each message is tested just
            // before the foreach at the end deletes it, one message at a time.
            var anvisaService = new DependencyHolder<IAnvisaService>();
            var fileService = new DependencyHolder<IFileSystemService>();
            var invalidTopMessages = TopMessage.SelectAll()
                                               .Where(x =>
                                               {
                                                   try
                                                   {
                                                       if (!FixMessageType(x))
                                                           return true;

                                                       // GetXml here loads XML_FILE, which SelectAll left
                                                       // out, into the object being tested.
                                                       var xml = x.GetXml().Decode(Encoding.UTF8);
                                                       if (xml.IsEmpty())
                                                           return true;

                                                       try
                                                       {
                                                           switch (x.MessageType)
                                                           {
                                                               case MessageTypes.Movimentations:
                                                                   anvisaService.Dependency.DeserializeMovimentations(xml);
                                                                   break;

                                                               case MessageTypes.Inventory:
                                                                   anvisaService.Dependency.DeserializeInventory(xml);
                                                                   break;
                                                               default:
                                                                   // Any other type is thrown and caught just below, so
                                                                   // such a message counts as invalid.
                                                                   throw new ArgumentOutOfRangeException();
                                                           }
                                                       }
                                                       catch (Exception)
                                                       {
                                                           return true;
                                                       }
                                                       return false;
                                                   }
                                                   finally
                                                   {
                                                       // Runs after every message, whichever way the filter
                                                       // returned, forcing a full collection before the
                                                       // next XML is loaded.
                                                       GC.Collect();
                                                       GC.WaitForPendingFinalizers();
                                                       GC.Collect();
                                                       GC.WaitForFullGCComplete();
                                                   }
                                               });

            foreach (var invalidTopMessage in invalidTopMessages)
            {
                invalidTopMessage.Delete();
            }


            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForFullGCComplete();
        }

        public static bool IsSuccessResponse(string response)
        {
            // Case-insensitive prefix test done by lowercasing; a null response throws
            // NullReferenceException.
            return response.ToLower().StartsWith("arquivo recebido com sucesso");
        }

        public static List<TopMessage> SelectMovimentationGarbage()
        {
            // In SQL a NULL VALIDATED or ACCEPTED makes "<> 1" unknown, so rows with those columns
            // NULL are not returned.
            return Query<TopMessage>("SELECT * FROM TOP_MESSAGE WHERE (VALIDATED <> 1) AND (ACCEPTED <> 1) AND (SEND_DATE <= ?)",
                _SNGPC2_MIGRATION_DATE);
        }

        public static List<TopMessage> SelectWithError()
        {
            // Same filter without the date limit; rows with NULL VALIDATED or ACCEPTED are left
            // out here as well.
            return Query<TopMessage>("SELECT * FROM TOP_MESSAGE WHERE (VALIDATED <> 1) AND (ACCEPTED <> 1)");
        }

        public static TopMessage SelectLastValidMessage()
        {
            // Most recently sent message that is both validated and accepted, or null when there
            // is none.
            return Query<TopMessage>("SELECT FIRST 1 * FROM TOP_MESSAGE WHERE (VALIDATED = 1) AND (ACCEPTED = 1) ORDER BY SEND_DATE DESC").FirstOrDefault();
        }

        public static List<TopMessage> SelectWithNullXml()
        {
            return Query<TopMessage>(@"SELECT * FROM TOP_MESSAGE WHERE XML_FILE IS NULL");
        }

        public static List<TopMessage> SelectAllAccepted()
        {
            return Query<TopMessage>(@"SELECT * FROM TOP_MESSAGE WHERE ACCEPTED <> 0 ORDER BY SEND_DATE DESC");
        }

        public static List<TopMessage> SelectAllPending()
        {
            // Messages whose STATE is Pending, oldest period end first.
            return Query<TopMessage>(@"SELECT * FROM TOP_MESSAGE WHERE (STATE = ?) ORDER BY END_DATE", (short)TopMessageStates.Pending);
        }

        public static bool HasPending()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Fetches at most one ID, just to test for existence.
                return DataObjectRow.Select(@"SELECT FIRST 1 ID FROM TOP_MESSAGE WHERE (STATE = ?)", (short)TopMessageStates.Pending).Any();
            }
        }

        public static void ClearMessages()
        {
            // Empties XML_FILE on every row and keeps the other columns; the instance exists only
            // to run the statement.
            var dataObject = new TopMessage();
            dataObject.InternalExecuteNonQuery("UPDATE TOP_MESSAGE SET XML_FILE = NULL");
        }

        public static void RemoveWithError()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The enum values are cast to int and joined into the IN list, so the SQL holds
                // two literal numbers.
                var states = new[] { TopMessageStates.FailOnSend, TopMessageStates.FailOnValidation }.Cast<int>().ToArray();
                var sql = string.Format("DELETE FROM TOP_MESSAGE WHERE STATE IN ({0})",
                    string.Join(", ", states));
                var dataObject = new TopMessage();
                dataObject.InternalExecuteNonQuery(sql);
            }
        }

        public static void RemoveAll()
        {
            // Deletes every row at once, without the detaching of related rows that Delete
            // performs.
            var dataObject = new TopMessage();
            dataObject.InternalExecuteNonQuery("DELETE FROM TOP_MESSAGE");
        }

        public static string ExtractHashFromResponse(string response)
        {
            string trimmed = response;
            // Returns the trailing 32 hex digits in the case they were written in, or null when
            // the response does not end in such a run; a null response makes Regex.Match throw.
            Match match = _HASH_REGEX.Match(trimmed);

            if (match.Success)
            {
                return match.Value;
            }

            return null;
        }

        /// <summary>
        /// Builds a new message for a finished send and saves it. HasSuccess, Validated and
        /// Accepted start as false; CNPJ and CPF are reduced with NumbersOnly; response and XML are
        /// stored as UTF-8 bytes; SendDate is today with the time cut off.
        /// </summary>
        public static TopMessage CreateTopMessage(DateTime startDate, DateTime endDate, string cnpj, string cpf, string hash, string xml, string response, MessageTypes messageType)
        {
            TopMessage topMessage = new TopMessage
            {
                Accepted = false,
                Validated = false,
                DrugstoreCNPJ = cnpj.NumbersOnly(),
                EmployeeCPF = cpf.NumbersOnly(),
                HasSuccess = false,
                Hash = hash,
                SendResult = Encoding.UTF8.GetBytes(response)
            };

            topMessage.SetXml(Encoding.UTF8.GetBytes(xml));
            topMessage.MessageType = messageType;
            topMessage.StartDate = startDate;
            topMessage.EndDate = endDate;
            topMessage.SendDate = DateTime.Now.Date;
            topMessage.InsertOrUpdate();

            return topMessage;
        }

        public static bool Exists(long topMessageId)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // COUNT returns one row; SingleOrDefault gives 0 if no row came back, so the
                // result is false then.
                return DataObjectRow.Select(@"SELECT COUNT(ID) AS ID_COUNT FROM TOP_MESSAGE WHERE ID = ?", topMessageId)
                    .Select(x => x["ID_COUNT"].To<int>()).SingleOrDefault() > 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TopMessage> SelectAll()
        {
            // Leaves XML_FILE out of the column list, so these objects carry no XML until GetXml
            // loads it.
            return new TopMessage().SelectInternal(new List<TopMessage>(), @"
SELECT 
    ID, 
    START_DATE, 
    END_DATE, 
    SEND_DATE, 
    DRUGSTORE_CNPJ, 
    EMPLOYEE_CPF, 
    SEND_RESULT, 
    HAS_SUCCESS, 
    HASH, 
    VALIDATION_RESULT, 
    VALIDATED, 
    ACCEPTED, 
    VALIDATION_DATE, 
    VALIDATION_ERROR, 
    MESSAGE_TYPE, 
    IS_PENDING,
    STATE,
    IGNORE_VALIDATION
FROM TOP_MESSAGE") as List<TopMessage>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TopMessage> SelectByHash(string hash)
        {
            // Uppercases the argument and matches only rows whose HASH equals that value; FIRST 1
            // keeps at most one element in the list, and a null hash throws.
            return Query<TopMessage>(@"SELECT FIRST 1 * FROM TOP_MESSAGE WHERE HASH = ? ORDER BY HASH", hash.ToUpper());
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static string SelectXmlByHash(string hash)
        {
            // The null-conditional chain yields null when no row matches or XML_FILE is NULL;
            // otherwise the bytes are decoded as UTF-8.
            var buffer = Query<TopMessage>(@"SELECT FIRST 1 XML_FILE FROM TOP_MESSAGE WHERE HASH = ? ORDER BY HASH", hash.ToUpper()).FirstOrDefault()?["XML_FILE"]?.To<byte[]>();

            if (buffer == null)
                return null;

            return buffer.Decode(Encoding.UTF8);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TopMessage> SelectByHashesWithoutFile(string[] hashes)
        {
            // Emits one placeholder per hash and passes the hashes as parameters in the same
            // order; the column list includes XML_FILE.
            return Query<TopMessage>(@" SELECT ID, 
        START_DATE, 
        END_DATE, 
        SEND_DATE, 
        DRUGSTORE_CNPJ, 
        EMPLOYEE_CPF, 
        XML_FILE, 
        SEND_RESULT, 
        HAS_SUCCESS, 
        HASH, 
        VALIDATION_RESULT, 
        VALIDATED, 
        ACCEPTED, 
        VALIDATION_DATE, 
        VALIDATION_ERROR, 
        MESSAGE_TYPE, 
        IS_PENDING, 
        STATE, 
        IGNORE_VALIDATION  FROM TOP_MESSAGE  WHERE HASH IN (" + string.Join(", ", hashes.Select(x => "?")) + @") ", hashes.Cast<object>().ToArray());
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TopMessage> SelectNotValidated()
        {
            // Unlike SelectWithError, treats a NULL VALIDATED explicitly as not validated.
            return new TopMessage().SelectInternal(new List<TopMessage>(), "SELECT * FROM TOP_MESSAGE WHERE (VALIDATED IS NULL) OR (VALIDATED <= 0)") as List<TopMessage>;
        }

        public static DataSet SelectAllToGridView()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Returns the listed columns without XML_FILE as a DataSet, newest period end
                // first.
                return DataObjectRow.DataSource(@"
SELECT 
    ID, 
    START_DATE, 
    END_DATE, 
    SEND_DATE, 
    DRUGSTORE_CNPJ, 
    EMPLOYEE_CPF, 
    SEND_RESULT, 
    HAS_SUCCESS, 
    HASH, 
    VALIDATION_RESULT, 
    VALIDATED, 
    ACCEPTED, 
    VALIDATION_DATE, 
    VALIDATION_ERROR, 
    MESSAGE_TYPE, 
    IS_PENDING,
    STATE,
    IGNORE_VALIDATION
FROM TOP_MESSAGE ORDER BY END_DATE DESC");
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static TopMessage Insert(TopMessage t)
        {
            // The flag is cleared before the insert runs, so it stays false even if the insert
            // throws.
            t._hasDateChanged = false;
            return (TopMessage) t.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static TopMessage Update(TopMessage t)
        {
            t._hasDateChanged = false;
            return (TopMessage) t.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(TopMessage t)
        {
            t._hasDateChanged = false;
            t.Delete();
        }

        public static DateTime SelectLastEndDateForStore()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Latest END_DATE of any message whatever its state, or MinValue when the table is
                // empty.
                DataObjectRow row = DataObjectRow.Select("SELECT FIRST 1 END_DATE FROM TOP_MESSAGE ORDER BY END_DATE DESC").FirstOrDefault();
                if (row != null)
                    return row["END_DATE"].To<DateTime>();
            }

            return DateTime.MinValue;
        }

        public static DateTime SelectLastLockedEndDate(IDbTransaction transaction = null)
        {
            var endDate = DateTime.MinValue;


            // Latest period end among messages whose STATE is Pending, Sended, Imported or
            // Accepted; the enum values are written into the SQL as integers.
            var message =
                Query<TopMessage>(transaction,
                    "SELECT FIRST 1 * "
                    + "FROM TOP_MESSAGE "
                    + "WHERE STATE = "
                    + ((int)TopMessageStates.Pending) + " "
                    + "OR STATE = "
                    + ((int)TopMessageStates.Sended) + " "
                    + "OR STATE = "
                    + ((int)TopMessageStates.Imported) + " "
                    + "OR STATE = "
                    + ((int)TopMessageStates.Accepted) + " "
                    + "ORDER BY END_DATE DESC ")
                    .FirstOrDefault();
            if (message != null)
                endDate = message.EndDate;

            var id = Inventory.SelectConsolidedInventoryConfirmed(transaction);
            // Without a confirmed consolidated inventory the result is MinValue, even when a
            // message was found above.
            if (id <= 0)
                return DateTime.MinValue;

            var lastInventory = Inventory.GetById(id, transaction);
            // Returns the later of the two dates. Example: a message ending on the 10th and an
            // inventory dated the 15th give the 15th; with no message, endDate is MinValue, so the
            // inventory date wins.
            return lastInventory.InventoryDate <= endDate
                ? endDate
                : lastInventory.InventoryDate;
        }

        public static DateTime GetFirstValidDate()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Latest END_DATE among messages that were sent with success and not yet
                // validated, or validated and accepted; a NULL VALIDATED matches neither branch.
                var lastDate = DataObjectRow.ExecuteScalar("SELECT FIRST 1 END_DATE "
                                                           + "FROM TOP_MESSAGE "
                                                           + "WHERE ((VALIDATED = 0) AND (HAS_SUCCESS = 1)) OR ((VALIDATED = 1) AND (ACCEPTED = 1)) "
                                                           + "ORDER BY END_DATE DESC").To<DateTime?>();
                if (lastDate == null)
                    return DateTime.MinValue;

                // The next period starts the day after: a last end on the 31st returns the 1st of
                // the next month.
                return lastDate.Value.AddDays(1);
            }
        }

        public static DateTime GetFirstDate()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Same query as GetFirstValidDate, but returns the end date itself without adding
                // a day.
                var lastDate = DataObjectRow.ExecuteScalar("SELECT FIRST 1 END_DATE "
                                                           + "FROM TOP_MESSAGE "
                                                           + "WHERE ((VALIDATED = 0) AND (HAS_SUCCESS = 1)) OR ((VALIDATED = 1) AND (ACCEPTED = 1)) "
                                                           + "ORDER BY END_DATE DESC").To<DateTime?>();
                if (lastDate == null)
                    return DateTime.MinValue;

                return lastDate.Value;
            }
        }

        public static DateTime SelectLastEndDate()
        {
            // Considers every message, not only accepted ones.
            return SelectLastEndDate(false);
        }

        public static TopMessage SelectLastAcceptedTopMessage()
        {
            TopMessage message = new TopMessage();
            // The same instance is returned in every case, so the result is never null even when
            // no accepted message exists.
            message.SelectInternal("SELECT * FROM TOP_MESSAGE WHERE ACCEPTED = ? ORDER BY END_DATE DESC", true);
            return message;
        }

        public static DateTime SelectLastEndDate(bool validSendOnly)
        {
            // InternalExecuteScalar yields a single value, so the descending order makes it the
            // latest END_DATE.
            string query = "SELECT END_DATE FROM TOP_MESSAGE ORDER BY END_DATE DESC";
            List<object> parameters = new List<object>();
            if (validSendOnly)
            {
                query = "SELECT END_DATE FROM TOP_MESSAGE WHERE ACCEPTED = ? ORDER BY END_DATE DESC";
                parameters.Add(true);
            }

            object data = new TopMessage().InternalExecuteScalar(query, parameters.ToArray());
            if (data != null)
                return Convert.ToDateTime(data);

            // With no message to go on, the start is taken from the inventory: an open inventory,
            // or no confirmed one (id -1), stops the send with an exception whose message is shown
            // to the user.
            if (Inventory.HasOpenInventory())
                throw new InvalidOperationException(
                    "Existe um inventário aberto.\r\nConfirme o seu inventário antes de enviar movimentações.\r\nSuas movimentações não foram enviadas.");

            long inventoryId = Inventory.SelectConsolidedInventoryConfirmed();
            if (inventoryId == -1)
                throw new
                    InvalidOperationException(
                    "Para enviar movimentações é necessário ter um inventário confirmado.\r\nCadastre e confirme um inventário na seção de inventários e tente novamente.\r\nSuas movimentações não foram enviadas.");

            Inventory inventory = new Inventory(inventoryId);
            return inventory.InventoryDate;
        }

        public static DateTime SelectLastSendDate()
        {
            // Latest SEND_DATE among accepted messages; with none it returns MaxValue, where most
            // date helpers here return MinValue.
            object data = new TopMessage().InternalExecuteScalar("SELECT SEND_DATE FROM TOP_MESSAGE WHERE ACCEPTED > 0 ORDER BY SEND_DATE DESC");
            if (data != null)
                return Convert.ToDateTime(data);

            return DateTime.MaxValue;
        }

        public static bool HaveMovimentations(TopMessage topMessage)
        {
            // False only when all eight views are empty for this message; && stops at the first
            // view that has rows.
            if (ViewPurchaseMedicine.SelectByMessage(topMessage).Count == 0 &&
                ViewSellMedicine.SelectByMessage(topMessage).Count == 0 &&
                ViewTransferMedicine.SelectByMessage(topMessage).Count == 0 &&
                ViewLostMedicine.SelectByMessage(topMessage).Count == 0 &&
                ViewPurchaseChemistry.SelectByMessage(topMessage).Count == 0 &&
                ViewSellChemistry.SelectByMessage(topMessage).Count == 0 &&
                ViewTransferChemistry.SelectByMessage(topMessage).Count == 0 &&
                ViewLostChemistry.SelectByMessage(topMessage).Count == 0)
                return false;

            return true;
        }

        public static bool HaveIntersections(DateTime objDateTime)
        {
            object count;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Counts messages whose inclusive START_DATE to END_DATE range covers the date.
                // Example: a message from the 1st to the 31st matches a date on the 31st.
                count =
                    DataObjectRow.ExecuteScalar(
                        "SELECT count(id) FROM TOP_MESSAGE where start_date<=? AND end_date>=?", objDateTime, objDateTime);
            }

            if (count != null && count.To<int>() > 0)
                return true;

            return false;
        }

        public static bool HaveIntersectionsExceptNotAccept(DateTime dateIntersection)
        {
            var topMessageId = GetTopMessageIdIntersection(dateIntersection);

            if (topMessageId != -1)
            {
                var message = new TopMessage(topMessageId);

                // A message that was validated but not accepted does not count as an intersection.
                if (message.Validated && !message.Accepted)
                    return false;

                return true;
            }
            return false;
        }

        public static long GetTopMessageIdIntersection(DateTime objDateTime)
        {
            object count;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // ExecuteScalar takes the first row's ID; with no ORDER BY, which message is
                // picked when several cover the date is not defined.
                count =
                    DataObjectRow.ExecuteScalar(
                        "SELECT ID FROM TOP_MESSAGE WHERE START_DATE <= ? AND END_DATE >= ?", objDateTime, objDateTime);
            }

            if (count != null)
                return count.To<long>();

            return -1;
        }

        public static bool FixMessageType(TopMessage message)
        {
            // Returns false for missing, empty or malformed XML; otherwise true, whether or not
            // the type changed.
            var buffer = message.GetXml();
            if (buffer == null)
                return false;

            var xml = buffer.Decode(Encoding.UTF8);
            if (xml.IsEmpty())
                return false;

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(xml);

                // XML with any mensagemSNGPCInventario element is an inventory; anything else is
                // taken as movimentations.
                MessageTypes messageType = xmlDocument.GetElementsByTagName("mensagemSNGPCInventario").Count > 0
                    ? MessageTypes.Inventory
                    : MessageTypes.Movimentations;

                if (messageType != message.MessageType)
                {
                    message.MessageType = messageType;
                    // Writes the row only when the detected type differs; errors from Update are
                    // not caught, only XmlException is.
                    message.Update();
                }

                return true;
            }
            catch (XmlException) { }

            return false;
        }

        public static void RemoveAllIds(IEnumerable<long> ids)
        {
            // Null throws, an empty sequence returns without a query; the ids are long values, so
            // the IN list holds plain numbers, and related rows are not detached.
            if (ids == null)
                throw new ArgumentNullException("ids");

            if (!ids.Any())
                return;

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(string.Format("DELETE FROM TOP_MESSAGE WHERE ID IN ({0})", string.Join(", ", ids)));
            }
        }

        private static string ConvertToFilename(string message)
        {
            // Turns each run of non-alphanumeric characters into one underscore, then trims
            // underscores at both ends: "Arquivo recebido: ok!" becomes "Arquivo_recebido_ok".
            Regex rgx = new Regex("[^a-zA-Z0-9]+");
            return rgx.Replace(message, "_").Trim('_');
        }

        public static string[] NotKnownHashes(string[] hashes)
        {
            // Builds one placeholder per hash, matching the parameter array passed below.
            var values = string.Join(", ", hashes.Select(x => "?"));

            var topMessages = DataObjectRow.Select("SELECT HASH FROM TOP_MESSAGE WHERE HASH IN (" + values + ")", hashes.Cast<object>().ToArray());
            // Pairs each given hash with its stored row and keeps the hashes that have no row,
            // i.e. those not yet in TOP_MESSAGE.
            return hashes.FullOuterJoin(topMessages, hash => hash, row => row["hash"].ToString(), (hash, row, key) => new
            {
                hash,
                row
            }, (string)null, (DataObjectRow)null).Where(x => x.row == null).Select(x => x.hash).ToArray();
        }

        /// <summary>
        /// Indica se o último movimento enviado para a 
        /// anvisa não tem data consecutiva ao último (True)
        /// </summary>
        /// <returns></returns>
        public static bool CheckIfHasFragmentedDates()
        {
            // Latest-starting message with MESSAGE_TYPE 1; with none at all the dates count as
            // fragmented.
            var lastRow = DataObjectRow.Select("SELECT FIRST 1 START_DATE, END_DATE FROM TOP_MESSAGE WHERE MESSAGE_TYPE = 1 ORDER BY START_DATE DESC").FirstOrDefault();
            if (lastRow == null)
                return true;

            // Takes every message, of any type, starting on or after that one and flattens them
            // into start, end, start, end and so on.
            var dates = DataObjectRow.Select("SELECT START_DATE, END_DATE FROM TOP_MESSAGE WHERE START_DATE >= ? ORDER BY START_DATE", lastRow["start_date"])
                                     .Select(x => new[] { x["start_date"].To<DateTime>(), x["end_date"].To<DateTime>() })
                                     .Flatten().ToArray();

            // Dropping the first start and the last end leaves pairs made of one message's end and
            // the next one's start; a single message leaves nothing to pair, so the result is
            // false.
            var messages = dates.Skip(1).Take(dates.Length - 2).Chunk(2);

            // A gap of more than one whole day is fragmented: an end on the 10th and next start on
            // the 12th give 2 days; a start on the 11th gives 1. TimeSpan.Days ignores hours, so 1
            // day and 23 hours still counts as 1.
            if (messages.Select(x => x[1] - x[0]).ToArray().Any(x => x.Days > 1))
            {
                return true;
            }

            return false;
        }
    }
}
