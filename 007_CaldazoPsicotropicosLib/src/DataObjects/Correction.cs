/*
 * Stores a correction record and ties it to one operation. SelectByOperation reads the correction
 * id held on that operation's relation row and returns that correction loaded, or a new empty one
 * with Id 0. The caller passes it with its observations to Apply, which inserts or updates the
 * correction, stamps its Id on each observation and saves them. The four-argument overload then
 * writes the correction id onto the relation row when that row has none yet. Insert, Update and
 * Delete are static wrappers for data-binding designers.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Correction : PsicoDataObject
    {
        public const int PRESERVE_INVENTORY = 0;
        public const int INVALIDATE_INVENTORY = 1;

        public Correction() : base("CORRECTION")
        {
        }

        /// <summary>
        /// Called by CorrectionGroup once it holds the loaded correction. A data object keeps no
        /// connection between commands, so there is nothing to release and it stays usable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Only SelectByOperation uses this constructor, and only for an id above zero read from a
        /// relation row.
        /// </summary>
        private Correction(Int64 lngCorrectionId) : this()
        {
            const String query = "SELECT * FROM correction WHERE id = ?";
            SelectInternal(query, lngCorrectionId);
        }

        public override DataObject CreateNew()
        {
            return new Correction();
        }
        protected override string[] ReadOnlyFields
        {
            get { return new[] { "ID" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "ID" }; }
        }

        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public Int16 Type
        {
            get { return Convert.ToInt16(this["TYPE"]); }
            set { this["TYPE"] = value; }
        }

        /// <summary>
        /// An Id of 0 marks an unsaved record, for the correction and for each observation alike,
        /// so zero means insert and any other value means update. The correction is saved first
        /// because every observation takes correction.Id as read after that save. Each observation
        /// is then saved by its own call, so a failure midway leaves the earlier ones stored.
        /// </summary>
        public static void Apply(Correction correction, IEnumerable<Observation> observations)
        {
            if (correction.Id == 0)
            {
                correction.Insert();
            }
            else
            {
                correction.Update();
            }

            foreach (var observation in observations)
            {
                observation.CorrectionId = correction.Id;
                if (observation.Id == 0)
                {
                    observation.Insert();
                }
                else
                {
                    observation.Update();
                }
            }
        }

        public static void Apply(int operationType, Int64 id, Correction correction, IEnumerable<Observation> observations)
        {
            Apply(correction, observations);

            // An existing link on the relation row is kept, so reapplying a correction to the same
            // operation does not replace it. An operationType outside the four OperationTypes
            // cases saves the correction but links nothing.
            switch (operationType)
            {
                case OperationTypes.OP_LOST:
                    var o1 = new RelLostManufactureGroup(id);
                    if (!o1.CorrectionID.HasValue) o1.CorrectionID = correction.Id;
                    o1.Update();
                    break;
                case OperationTypes.OP_PURCHASE:
                    var o2 = new RelPurchaseManufactureGroup(id);
                    if (!o2.CorrectionID.HasValue) o2.CorrectionID = correction.Id;
                    o2.Update();
                    break;
                case OperationTypes.OP_SELL:
                    var o3 = new RelSellManufactureGroup(id);
                    if (!o3.CorrectionID.HasValue) o3.CorrectionID = correction.Id;
                    o3.Update();
                    break;
                case OperationTypes.OP_TRANSFER:
                    var o4 = new RelTransferManufactureGroup(id);
                    if (!o4.CorrectionID.HasValue) o4.CorrectionID = correction.Id;
                    o4.Update();
                    break;
            }
        }

        public static Correction SelectByOperation(Int64 operationId, int operationType)
        {
            // Stays 0 when the relation row has no correction or the type matches no case, which
            // makes the method return an empty new Correction that Apply will insert.
            var correctionId = 0L;

            switch (operationType)
            {
                case OperationTypes.OP_LOST:
                    var lost = new RelLostManufactureGroup(operationId);
                    if (lost.CorrectionID.HasValue) correctionId = lost.CorrectionID.Value;
                    break;
                case OperationTypes.OP_PURCHASE:
                    var purchase = new RelPurchaseManufactureGroup(operationId);
                    if (purchase.CorrectionID.HasValue) correctionId = purchase.CorrectionID.Value;
                    break;
                case OperationTypes.OP_SELL:
                    var sell = new RelSellManufactureGroup(operationId);
                    if (sell.CorrectionID.HasValue) correctionId = sell.CorrectionID.Value;
                    break;
                case OperationTypes.OP_TRANSFER:
                    var transfer = new RelTransferManufactureGroup(operationId);
                    if (transfer.CorrectionID.HasValue) correctionId = transfer.CorrectionID.Value;
                    break;
            }

            if (correctionId > 0)
            {
                return new Correction(correctionId);
            }
            return new Correction();
        }

        /// <summary>
        /// The DataObjectMethod attributes from System.ComponentModel mark these static wrappers as
        /// the insert, update and delete methods for design-time data source tools.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Correction Insert(Correction o)
        {
            return (Correction)o.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Correction Update(Correction o)
        {
            return (Correction)o.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Correction o)
        {
            o.Delete();
        }
    }
}
