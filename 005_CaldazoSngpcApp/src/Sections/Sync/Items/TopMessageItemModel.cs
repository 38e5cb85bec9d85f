/*
 * Holds one record: a nullable ID and dates, two document-number strings, a short state code and a
 * hash, with each property tagged with a data row column name.
 */
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;
using System;
using System.Data;

namespace Caldazo.Sngpc.App.Sections.Sync.Items {
    public class TopMessageItemModel {
        [DataRowName("ID")]
        public long? Id { get; set; }
        [DataRowName("START_DATE")]
        public DateTime? StartDate { get; set; }
        [DataRowName("END_DATE")]
        public DateTime? EndDate { get; set; }
        [DataRowName("SEND_DATE")]
        public DateTime? SendDate { get; set; }
        [DataRowName("VALIDATION_DATE")]
        public DateTime? ValidationDate { get; set; }
        [DataRowName("DRUGSTORE_CNPJ")]
        public string Cnpj { get; set; }
        [DataRowName("EMPLOYEE_CPF")]
        public string Cpf { get; set; }
        /// <summary>
        /// Unlike the ID and dates, State is a non-nullable short, so it cannot represent null.
        /// </summary>
        [DataRowName("STATE")]
        public short State { get; set; }
        [DataRowName("HASH")]
        public string Hash { get; set; }
        /// <summary>
        /// Keeps a DataRow reference under a different attribute from the column-tagged properties.
        /// </summary>
        [DataRowPersist]
        public DataRow Row { get; set; }
    }
}
