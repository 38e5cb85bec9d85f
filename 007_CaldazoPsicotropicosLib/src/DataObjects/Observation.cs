/*
 * Maps OBSERVATION rows, which are text notes attached to a correction through CORRECTION_ID. The
 * file also holds OperationTypes, the operation codes that Correction switches on.
 * Correction.Apply sets CorrectionId and saves each observation, and SelectByCorrectionId reads
 * them back for one correction.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Observation : PsicoDataObject
    {
        public Observation() : base("OBSERVATION")
        {
        }

        public Observation(Int64 lngID) : this()
        {
            // The id is formatted straight into the SQL text, unlike the parameter placeholder
            // used by SelectByCorrectionId.
            String strQuery = String.Format("SELECT * FROM OBSERVATION WHERE id={0}", lngID);
            SelectInternal(strQuery);
        }

        public Int64 Id
        {
            get
            {
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        public Int64 CorrectionId
        {
            get
            {
                return Convert.ToInt64(this["CORRECTION_ID"]);
            }
            set
            {
                this["CORRECTION_ID"] = value;
            }
        }

        public String Description
        {
            get
            {
                // Description maps the OBSERVATION column. Text read here comes back upper-cased
                // by the base indexer, and an empty column converts to an empty string through
                // Convert.ToString.
                return Convert.ToString(this["OBSERVATION"]);
            }
            set
            {
                this["OBSERVATION"] = value;
            }
        }

        public override DataObject CreateNew()
        {
            return new Observation();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Static wrappers marked for design-time data sources. The cast relies on the base call
        /// returning an Observation.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Observation Insert(Observation o)
        {
            return (Observation)o.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Observation Update(Observation o)
        {
            return (Observation)o.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Observation o)
        {
            o.Delete();
        }

        /// <summary>
        /// Returns an empty list, not null, when the correction has no observations.
        /// </summary>
        public static IList<Observation> SelectByCorrectionId(Int64 correctionId)
        {
            const String query = "SELECT * FROM OBSERVATION WHERE CORRECTION_ID = ?";
            var observation = new Observation();
            var collection = (List<Observation>) observation.SelectInternal(new List<Observation>(), query, correctionId);
            return collection;
        }
    }

    /// <summary>
    /// Tipo de operação, API de movimentação, registro de log e qualquer outra área onde será necessário.
    /// </summary>
    public class OperationTypes
    {
        /// <summary>
        /// Purchase, sell, transfer and lost are numbered 1 to 4. ImportMovimentationTicket numbers
        /// its line types separately, starting from 0.
        /// </summary>
        public const Int32 OP_PURCHASE = 1;
        public const Int32 OP_SELL = 2;
        public const Int32 OP_TRANSFER = 3;
        public const Int32 OP_LOST = 4;
    }
}
