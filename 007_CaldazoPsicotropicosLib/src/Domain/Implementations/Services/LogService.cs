/*
 * Records one audit row in the LOG table per call. The dictionary overload and the short overload
 * both end in the first WriteLog. That method turns every missing argument into DBNull and runs
 * one positional INSERT under the shared database lock. The dictionary overload first turns each
 * OrderedDictionary into text with FormatData. The short overload fills only the prescription and
 * the description.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    /// <summary>
    /// Writes the audit entries as rows of LOG; the old and new values go to PREVIOUS_DATA and
    /// NEXT_DATA as UTF-8 text, as the Log table object reads them.
    /// </summary>
    [DependencyForSetup(typeof(ILogService), "caldazo.sngpc.release")]
    public class LogService : ILogService
    {
        public void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? chemistryId, long? medicineId, long? manGroupId, long? patientId, long? customerId, long? prescriptorId, string oldLog, string newLog)
        {
            // Locking DatabaseLock.SYNC_ROOT makes this insert wait for, and exclude, every other
            // block that locks the same object.
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The placeholders are positional, so the eleven values must follow the column
                // list in the same order; a new column needs its value added at the matching
                // position. Nature goes in as int, operation as short or DBNull, and each text as
                // its UTF-8 bytes or DBNull when null.
                DataObjectRow.ExecuteNonQuery("INSERT INTO LOG (LOG_DATE, NATURE, OPERATION, CHEMISTRY_ID, MEDICINE_ID, MANUFACTURE_GROUP_ID, PATIENT_ID, CUSTOMER_ID, PRESCRIPTOR_ID, PREVIOUS_DATA, NEXT_DATA) " +
                                              "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                                              logDate,
                                              (int)natureLogType,
                                              operationLogType.HasValue ? (object)(short)operationLogType.Value : DBNull.Value,
                                              ValueOrNull(chemistryId),
                                              ValueOrNull(medicineId),
                                              ValueOrNull(manGroupId),
                                              ValueOrNull(patientId),
                                              ValueOrNull(customerId),
                                              ValueOrNull(prescriptorId),
                                              oldLog == null ? (object)DBNull.Value : Encoding.UTF8.GetBytes(oldLog),
                                              newLog == null ? (object)DBNull.Value : Encoding.UTF8.GetBytes(newLog));
            }
        }

        public void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? chemistryId, long? medicineId, long? manGroupId, long? patientId, long? customerId, long? prescriptionId, string prefixMessage, OrderedDictionary oldData, OrderedDictionary newData)
        {
            // A null dictionary gives a null text and so a DBNull column. The same prefix starts
            // both the old and the new text. The id named prescriptionId is passed in the slot
            // that is stored as PRESCRIPTOR_ID.
            WriteLog(natureLogType, operationLogType, logDate, chemistryId, medicineId, manGroupId, patientId, customerId, prescriptionId,
                     FormatData(prefixMessage, oldData), FormatData(prefixMessage, newData));
        }

        public void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? prescriptionId = null, string description = null)
        {
            // Only the prescription id, stored as PRESCRIPTOR_ID, and the description, stored as
            // NEXT_DATA, are kept; every other id and PREVIOUS_DATA are written as DBNull.
            WriteLog(natureLogType, operationLogType, logDate, null, null, null, null, null, prescriptionId, null, description);
        }

        /// <summary>
        /// The prefix, then one "key: value" line per entry, in the dictionary's order.
        /// </summary>
        private static string FormatData(string prefixMessage, OrderedDictionary data)
        {
            if (data == null)
                return null;

            // Example: prefix "P" with entries A=1 then B=2 gives "PA: 1", a new line, then "B:
            // 2". The prefix is joined to the first line with no separator. An empty, non-null
            // dictionary gives just the prefix, or an empty string when the prefix is null.
            var lines = data.Cast<DictionaryEntry>().Select(x => string.Format("{0}: {1}", x.Key, x.Value));
            return (prefixMessage ?? string.Empty) + string.Join(Environment.NewLine, lines.ToArray());
        }

        private static object ValueOrNull(long? value)
        {
            // DBNull rather than null is what marks an empty parameter as SQL NULL here.
            return value.HasValue ? (object)value.Value : DBNull.Value;
        }
    }
}
