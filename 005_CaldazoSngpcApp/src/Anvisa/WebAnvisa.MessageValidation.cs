/*
 * Records one message that the site lists for a month: its hash, its send and validation dates,
 * the period it covers, whether it was validated and accepted, the error text, and the link to its
 * XML and the XML itself. The constructor starts every date at DateTime.MinValue and every string
 * as empty, so callers can tell a date that was never parsed. Callers can also test XmlContent
 * with IsEmpty before they fill it. GetMessageType reads the loaded XML to tell inventory messages
 * from movement messages.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using static TalnoZa.Utils.String;

namespace Caldazo.Sngpc.App.Anvisa
{
  public partial class WebAnvisa
  {
    [Serializable]
    public class MessageValidation
    {
      #region Private Members

      private DateTime mdtEndDate;
      private DateTime mdtSendDate;
      private DateTime mdtStartDate;
      private DateTime mdtValidationDate;
      private String mstrErrors;
      private String mstrHash;
      private String mstrXmlContent;

      #endregion

      #region Constructors

      public MessageValidation()
      {
        mdtEndDate = DateTime.MinValue;
        mdtSendDate = DateTime.MinValue;
        mdtStartDate = DateTime.MinValue;
        // MinValue.Date equals MinValue, so this starts out the same as the other three dates.
        mdtValidationDate = DateTime.MinValue.Date;
        mstrErrors = string.Empty;
        mstrHash = string.Empty;
        mstrXmlContent = string.Empty;
      }

      #endregion

      #region AccesorsAndMutators

      /// <summary>
      /// Absolute link to the message XML, built from the receipt page address. It is null when the
      /// hash cell had no anchor.
      /// </summary>
      public Uri XmlUri { get; set; }
      public String XmlContent
      {
        get { return mstrXmlContent; }
        set { mstrXmlContent = value; }
      }

      public String Hash
      {
        get { return mstrHash; }
        set { mstrHash = value; }
      }

      public DateTime SendDate
      {
        get { return mdtSendDate; }
        set { mdtSendDate = value; }
      }

      public DateTime ValidationDate
      {
        get { return mdtValidationDate; }
        set { mdtValidationDate = value; }
      }

      public DateTime StartDate
      {
        get { return mdtStartDate; }
        set { mdtStartDate = value; }
      }

      public DateTime EndDate
      {
        get { return mdtEndDate; }
        set { mdtEndDate = value; }
      }

      public Boolean HasValidated { get; set; }
      public Boolean HasAccepted { get; set; }
      public String Errors
      {
        get { return mstrErrors; }
        set { mstrErrors = value; }
      }
      #endregion

      #region Functions

      /// <summary>
      /// Needs XmlContent filled first, which GetXmlForMessage does. Malformed XML makes LoadXml
      /// throw. Any document that has at least one mensagemSNGPCInventario element counts as an
      /// inventory. Every other document counts as movements.
      /// </summary>
      public MessageTypes GetMessageType()
      {
        if(XmlContent.IsEmpty())
          throw new InvalidOperationException("XmlContent não pode ser vazio");
        
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml(XmlContent);
        return doc.GetElementsByTagName("mensagemSNGPCInventario").Count > 0 ? MessageTypes.Inventory : MessageTypes.Movimentations;

      }
      #endregion
    }
  }
}
