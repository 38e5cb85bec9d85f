/*
 * Writes log entries tagged with a nature, an optional operation type and a date, in three shapes:
 * old and new text, old and new ordered field data, or a bare description.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using System;
    using System.Collections.Specialized;

    public interface ILogService
    {
        /// <summary>
        /// Eleven parameters ending in two strings; its sixth id is prescriptorId, while the next
        /// overload's sixth is prescriptionId.
        /// </summary>
        void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? chemistryId, long? medicineId, long? manGroupId, long? patientId, long? customerId, long? prescriptorId, string oldLog, string newLog);
        /// <summary>
        /// Twelve parameters, so it never clashes with the string overload; OrderedDictionary keeps
        /// the insertion order of the old and new fields.
        /// </summary>
        void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? chemistryId, long? medicineId, long? manGroupId, long? patientId, long? customerId, long? prescriptionId, string prefixMessage, OrderedDictionary oldData, OrderedDictionary newData);
        /// <summary>
        /// An entry holding only a description (the association alert of a sale).
        /// </summary>
        void WriteLog(EnumNatureLogType natureLogType, EnumOperationLogType? operationLogType, DateTime logDate, long? prescriptionId = null, string description = null);
    }
}
