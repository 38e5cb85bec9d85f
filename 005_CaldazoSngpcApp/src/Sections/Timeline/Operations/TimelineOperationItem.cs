/*
 * Maps one timeline row's columns onto typed properties, using the names in the DataRowName
 * attributes. From those properties it builds the row's display text, icon and edit rules. Text
 * starts from the operation's description and adds the fields that identify that kind of movement.
 * The icon index is the operation's numeric value, and operation rows have no children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;

namespace Caldazo.Sngpc.App.Sections.Timeline.Operations
{
    /// <summary>
    /// Operação da linha do tempo (entrada, saída, transferência, perda ou ajuste), lida de uma
    /// linha de Operation.SelectToGridView.
    /// </summary>
    public class TimelineOperationItem : TimelineItem
    {
        [DataRowName("ID")]
        public long? Id { get; set; }

        /// <summary>
        /// Drives Text, ImageIndex and CanRemove, and in the presenter it also picks which delete
        /// class is built.
        /// </summary>
        [DataRowName("OP")]
        public TimelineOperations Operation { get; set; }

        [DataRowName("TICKET_SALE_NUMBER")]
        public string TicketSaleNumber { get; set; }

        [DataRowName("TICKET_SALE_ORIGIN_NAME")]
        public string OriginName { get; set; }

        [DataRowName("TICKET_SALE_DESTINY_NAME")]
        public string DestinyName { get; set; }

        [DataRowName("PRESCRIPTION_NUMBER")]
        public string PrescriptionNumber { get; set; }

        [DataRowName("PATIENT_NAME")]
        public string PatientName { get; set; }

        [DataRowName("CUSTOMER_NAME")]
        public string CustomerName { get; set; }

        [DataRowName("LOST_MOTIVE_DESCRIPTION")]
        public string LostMotive { get; set; }

        public override string Text
        {
            get
            {
                var text = Operation.GetDescription();
                // Each case appends its own fields. string.Format writes a null field as empty
                // text, so a purchase with number 123 and no origin reads "<description> - NF 123
                // de ".
                switch (Operation)
                {
                    case TimelineOperations.Purchase:
                        return string.Format("{0} - NF {1} de {2}", text, TicketSaleNumber, OriginName);
                    case TimelineOperations.Transfer:
                        return string.Format("{0} - NF {1} para {2}", text, TicketSaleNumber, DestinyName);
                    case TimelineOperations.Sell:
                        // Sales without a prescription (antibiotics sold to a customer) show the
                        // buyer only.
                        return string.Format("{0} - Receita {1} - {2}", text, PrescriptionNumber, PatientName ?? CustomerName);
                    case TimelineOperations.Lost:
                        return string.Format("{0} - {1}", text, LostMotive);
                }
                // Adjustments and any other kind show the bare description.
                return text;
            }
        }

        public override int ImageIndex
        {
            // The cast makes the enum's numeric value the image index, so the image list has to
            // follow the enum's member order.
            get { return (int) Operation; }
        }

        public override Color Color
        {
            // Transparent keeps the grid's default background for operation rows.
            get { return Color.Transparent; }
        }

        public override bool HasChildren
        {
            // Operation rows are leaves with no child rows.
            get { return false; }
        }

        public override IEnumerable<TimelineItem> Children
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CanEdit
        {
            // Adjustments are edited in the inventory's adjustments dialog.
            get { return true; }
        }

        public override bool CanRemove
        {
            // Adjustments come from inventories and have no delete of their own.
            get { return Operation != TimelineOperations.Adjust; }
        }
    }
}
