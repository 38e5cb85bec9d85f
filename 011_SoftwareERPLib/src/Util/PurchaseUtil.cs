/*
 * Static helpers run purchase lifecycle work against stored purchase, license and card-transaction
 * records: each method loads rows by ID, changes fields and writes them back with Update, Insert
 * or Delete. Card capture flows from CaptureVisanetPurchases through CapturePurchase to
 * CapturePurchaseVisanet, which switches to CapturePurchaseVisanetOld when the payment type has no
 * key. A successful capture marks the purchase paid and then calls ConfirmPurchasePayment to
 * reconcile licenses. Document payments follow a parallel path through ConfirmItauPayments and
 * ProcessItauPayment. Other methods send reminder mails, link customers by start email, and cancel
 * or expire stale purchases and licenses.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using ControlsLib.WebControls;
using ControlsLib.Xml;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.EcommerceCielo;
using SoftwareERP.Lib.Itau.ItauConsultaXml;
using SoftwareERP.Lib.Web.Email;

namespace SoftwareERP.Lib.Util
{
    /// <summary>
    /// All members are static and the class holds no fields; every bit of state lives in the
    /// records the methods load and save.
    /// </summary>
    public class PurchaseUtil
    {
        /// <summary>
        /// Matches license rows to the purchased quantity for each license-type product of a paid
        /// purchase. It sums the Length of existing licenses, then either inserts one license for
        /// the shortfall or shrinks and deletes licenses for the surplus. It mails the customer
        /// only when a license was inserted. The purchase is reloaded here, so callers must set
        /// Status to PAGO and call Update before calling this.
        /// </summary>
        public static void ConfirmPurchasePayment(long lngPurchaseID)
        {
            Purchase objPurchase = new Purchase(lngPurchaseID);

            // Only paid purchases are reconciled; any other status leaves licenses untouched.
            if (objPurchase.Status != Constants.EnumPurchaseStatus.PAGO)
            {
                return;
            }

            Customer objCustomer = new Customer(objPurchase.CustomerID);
            Company objCompany = new Company(objPurchase.CompanyID);

            foreach (RelPurchaseProduct objRel in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                Product objProduct = new Product(objRel.ProductID);

                if (objProduct.ProductType != (int)Constants.EnumProductType.LICENSE)
                {
                    continue;
                }

                List<License> lstLicenses = License.SelectByPurchase(objPurchase.ID, objRel.ProductID);

                int intLicenses = 0;

                foreach (License objLicense in lstLicenses)
                {
                    intLicenses += objLicense.Length;
                }

                bool blnInserted = false;

                // Example: a product row with Length 5 and existing licenses summing to 2 inserts
                // one new, not activated license of Length 3.
                if (intLicenses < objRel.Length)
                {
                    License objLicense = new License();

                    objLicense.CustomerID = objPurchase.CustomerID;
                    objLicense.PurchaseID = objPurchase.ID;
                    objLicense.ProductID = objRel.ProductID;
                    objLicense.Length = (int)objRel.Length - intLicenses;
                    objLicense.Activated = false;

                    if (objLicense.Length > 0)
                    {
                        objLicense.Insert();
                        blnInserted = true;
                    }
                }

                // Surplus is removed one unit at a time: each license is first reduced to Length
                // 1, then deleted if the sum still exceeds the quantity. Example: licenses of 3
                // and 2 against quantity 2 reduce the first to 1 (sum 3), delete it (sum 2), and
                // leave the second at 2.
                while (intLicenses > objRel.Length)
                {
                    foreach (License objLicense in lstLicenses)
                    {
                        while (objLicense.Length > 1)
                        {
                            if (intLicenses > objRel.Length)
                            {
                                intLicenses--;
                                objLicense.Length--;
                                objLicense.Update();
                            }
                            else
                            {
                                break;
                            }
                        }

                        if (intLicenses > objRel.Length)
                        {
                            intLicenses--;
                            objLicense.Delete();
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Runs once per license product, not once per purchase, and deletes every license
                // that SelectByProductsNotInPurchase returns for this purchase ID.
                foreach (License objLicense in License.SelectByProductsNotInPurchase(objPurchase.ID))
                {
                    objLicense.Delete();
                }

                // Shrinking or deleting licenses sends no mail; only an insert above triggers the
                // release notice.
                if (blnInserted)
                {
                    EmailSender.SendLicenseRelease(objRel, objCustomer, objCompany);
                }
            }
        }

        /// <summary>
        /// Builds a key of the purchase's product IDs, each followed by a semicolon and with a
        /// leading semicolon. Products 7 and 12 give ";7;12;", so every ID, the first included, is
        /// enclosed by semicolons. The key is saved on the purchase and returned. With no product
        /// rows the key is ";". The order follows SelectByPurchase.
        /// </summary>
        public static string UpdateGroupKey(long lngPurchaseID)
        {
            StringBuilder sbdKey = new StringBuilder();

            Purchase objPurchase = new Purchase(lngPurchaseID);
            sbdKey.Append(";");

            foreach (RelPurchaseProduct objRel in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                sbdKey.Append(objRel.ProductID).Append(";");
            }

            objPurchase.GroupKey = sbdKey.ToString();
            objPurchase.Update();

            return objPurchase.GroupKey;
        }

        /// <summary>
        /// Sums Price times Length over the purchase's product rows, writes the sum to TotalValue
        /// and returns it. Example: 2 × 10.00 plus 1 × 5.50 gives 25.50. No rows give 0.
        /// </summary>
        public static decimal UpdateTotalValue(long lngPurchaseID)
        {
            Purchase objPurchase = new Purchase(lngPurchaseID);
            decimal decTotalValue = 0;

            foreach (RelPurchaseProduct objRel in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                decTotalValue += (objRel.Price * objRel.Length);
            }

            objPurchase.TotalValue = decTotalValue;
            objPurchase.Update();

            return decTotalValue;
        }

        public static void SendEmailToIncompletePurchases()
        {
            SendEmailToIncompletePurchases(false);
        }

        /// <summary>
        /// Mails each purchase returned for AGUARDANDO_PAGAMENTO with true, then sets and saves
        /// NotifiedIncompletePurchase on it.
        /// </summary>
        public static void SendEmailToIncompletePurchases(bool blnSendCopy)
        {
            foreach (Purchase objPurchase in Purchase.SelectIncompletePurchases(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, true))
            {
                // The copy flag is set on the EmailSender type, so it keeps its value for later
                // sends elsewhere.
                EmailSender.mblnSendCopyToAndre = blnSendCopy;
                EmailSender.SendEmailToInclompletePurchases(objPurchase);

                objPurchase.NotifiedIncompletePurchase = true;
                objPurchase.Update();
            }
        }

        public static void SendEmailPurchasesWatingPayment()
        {
            SendEmailPurchasesWatingPayment(false);
        }

        /// <summary>
        /// Mails every backlog purchase that was never notified, and mails again when the last
        /// notice is more than three days old, stamping the notice date each time. Example: a
        /// purchase notified four days ago is mailed again; one notified two days ago is skipped.
        /// </summary>
        public static void SendEmailPurchasesWatingPayment(bool blnSendCopy)
        {
            foreach (Purchase objPurchase in Purchase.SelectBacklogs())
            {
                if (!objPurchase.NotifiedWatingPayment)
                {
                    EmailSender.mblnSendCopyToAndre = blnSendCopy;
                    EmailSender.SendEmailToWaitingPayment(objPurchase);

                    objPurchase.NotifiedWatingPayment = true;
                    objPurchase.NotifiedWatingPaymentDate = DateTime.Now;
                    objPurchase.Update();
                }
                else
                {
                    // This re-send branch does not set the copy flag, so it uses whatever value
                    // was last left on EmailSender.
                    if (objPurchase.NotifiedWatingPaymentDate < DateTime.Now.AddDays(-3))
                    {
                        EmailSender.SendEmailToWaitingPayment(objPurchase);

                        objPurchase.NotifiedWatingPayment = true;
                        objPurchase.NotifiedWatingPaymentDate = DateTime.Now;
                        objPurchase.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any card transaction of the purchase is captured, either already or by
        /// an attempt made here. UnionVisanetPurchases runs before the list is loaded. Attempts
        /// stop at the first success, and after any success every uncaptured transaction row of the
        /// purchase is deleted.
        /// </summary>
        public static bool CapturePurchase(long lngPurchaseID)
        {
            bool blnRetorno = false;

            PurchaseVisanet.UnionVisanetPurchases(lngPurchaseID);

            List<PurchaseVisanet> lstVisaNet = PurchaseVisanet.SelectByPurchaseID(lngPurchaseID);

            foreach (PurchaseVisanet objVisanet in lstVisaNet)
            {
                if (objVisanet.Captured)
                {
                    blnRetorno = true;
                    break;
                }
            }

            // Already captured: no capture request is sent, and only leftover uncaptured rows are
            // removed.
            if (blnRetorno)
            {
                ClearDuplicateVisanetPurchases(lngPurchaseID);
                return blnRetorno;
            }

            foreach (PurchaseVisanet objVisanet in lstVisaNet)
            {
                if (CapturePurchaseVisanet(objVisanet.ID))
                {
                    blnRetorno = true;
                    break;
                }
            }

            if (blnRetorno)
            {
                ClearDuplicateVisanetPurchases(lngPurchaseID);
            }

            return blnRetorno;
        }

        /// <summary>
        /// Reloads the rows instead of using the caller's list, so the Captured value saved by a
        /// capture just made is seen and that row is kept.
        /// </summary>
        private static void ClearDuplicateVisanetPurchases(long lngPurchaseID)
        {
            foreach (PurchaseVisanet objVisa in PurchaseVisanet.SelectByPurchaseID(lngPurchaseID))
            {
                if (!objVisa.Captured)
                {
                    objVisa.Delete();
                }
            }
        }

        /// <summary>
        /// Sends a capture request for one transaction using Chave and CieloID from the purchase's
        /// payment-type configuration. It posts the serialized XML as the mensagem form field and
        /// parses the reply. The reply message is stored in Ars. The method returns true only when
        /// the reply parses as a transaction with status 6; that case also sets Captured and
        /// CaptureDate.
        /// </summary>
        public static bool CapturePurchaseVisanet(long lngPurchaseVisanetID)
        {
            PurchaseVisanet objPurchaseVisanet = new PurchaseVisanet(lngPurchaseVisanetID);
            HttpMethods http = new HttpMethods();

            Purchase objPurchase = new Purchase(objPurchaseVisanet.PurchaseID);
            PaymentType objPayment = new PaymentType((long)objPurchase.PaymentTypeID);
            NameValueCollection objConfig = SoftwareERP.Lib.Util.Convert.StringToCollection(objPayment.StringConfig, true);

            // A missing or empty Chave sends the request through the older form-post capture
            // instead.
            if (objConfig["Chave"] == null || objConfig["Chave"] == string.Empty)
            {
                return CapturePurchaseVisanetOld(lngPurchaseVisanetID);
            }

            NameValueCollection objPost = new NameValueCollection();
            RequisicaoCaptura objCapture = new RequisicaoCaptura();

            objCapture.id = "1";
            objCapture.versao = "1.1.0";

            objCapture.tid = objPurchaseVisanet.Tid;
            objCapture.DadosEc.chave = objConfig["Chave"];
            objCapture.DadosEc.numero = objConfig["CieloID"];

            // The request and both reply types are serialized with the same XML namespace.
            XmlSerializer xser = new XmlSerializer(typeof(RequisicaoCaptura), "http://ecommerce.cbmp.com.br");
            MemoryStream mst = new MemoryStream();

            xser.Serialize(mst, objCapture);
            mst.Position = 0; //A partir do inicio do MemoryStream, no qual os dados organizados em XML foram serializados

            Uri uri = new Uri("https://qasecommerce.cielo.com.br/servicos/ecommwsec.do");

            // Only the exact Mode value producao selects the production endpoint; any other value,
            // or none, keeps the test endpoint.
            if (objConfig["Mode"] == "producao")
            {
                uri = new Uri("https://ecommerce.cbmp.com.br/servicos/ecommwsec.do");
            }

            StreamReader sr = new StreamReader(mst);

            objPost["mensagem"] = sr.ReadToEnd();
            sr.Close();
            mst.Close();

            string strReturn = http.Request(HttpMethods.RequestMethod.POST, uri, objPost);
            // The reply text is turned back into bytes with Encoding.Default so that XmlSerializer
            // can read it from a stream.
            MemoryStream mstReturn = new MemoryStream(System.Text.Encoding.Default.GetBytes(strReturn));

            xser = new XmlSerializer(typeof(Transacao), "http://ecommerce.cbmp.com.br");

            Transacao objTransacao = new Transacao();

            // A reply that does not parse as a transaction is read again from position 0 as an
            // error document. If that parse also fails, the exception leaves this method.
            try
            {
                objTransacao = (Transacao)xser.Deserialize(mstReturn);
            }
            catch
            {
                xser = new XmlSerializer(typeof(Erro), "http://ecommerce.cbmp.com.br");
                mstReturn.Position = 0;

                Erro objErroTransacao = new Erro();

                objErroTransacao = (Erro)xser.Deserialize(mstReturn);

                objPurchaseVisanet.Ars = objErroTransacao.mensagem;
                objPurchaseVisanet.Update();

                return false;
            }

            if (objTransacao.status == 6)
            {
                objPurchaseVisanet.Captured = true;
                objPurchaseVisanet.Ars = objTransacao.Autorizacao.mensagem;
                objPurchaseVisanet.CaptureDate = DateTime.Now;

                objPurchaseVisanet.Update();

                return true;
            }

            // Any other status stores the authorization message and reports failure without
            // setting Captured.
            objPurchaseVisanet.Ars = objTransacao.Autorizacao.mensagem;
            objPurchaseVisanet.Update();

            return false;
        }

        /// <summary>
        /// Posts tid, the merchant ID and the purchase ID (in the free field) to the older capture
        /// form, then scrapes the hidden inputs of the returned HTML into a collection. It returns
        /// true when the ars field reads capturado. The transaction row is updated only when the
        /// echoed free value equals this purchase's ID.
        /// </summary>
        public static bool CapturePurchaseVisanetOld(long lngPurchaseVisanetID)
        {
            PurchaseVisanet objVisa = new PurchaseVisanet(lngPurchaseVisanetID);
            HttpMethods objHttpMethods = new HttpMethods();

            Purchase objPurchase = new Purchase(objVisa.PurchaseID);
            PaymentType objPayment = new PaymentType((long)objPurchase.PaymentTypeID);

            NameValueCollection objConfig = SoftwareERP.Lib.Util.Convert.StringToCollection(objPayment.StringConfig, true);

            // objConfig is reused three times: first the merchant ID is read, then it is replaced
            // with the request fields, and later it is cleared to hold the reply fields.
            string LocawebID = objConfig["LocawebID"];

            objConfig = new NameValueCollection();

            if (lngPurchaseVisanetID <= 0)
            {
                return false;
            }

            objConfig["tid"] = objVisa.Tid.ToString();
            objConfig["merchid"] = LocawebID;
            objConfig["free"] = objVisa.PurchaseID.ToString();

            Uri destino = new Uri("https://comercio.locaweb.com.br/visavbv/capture.exe");

            string strRespHeaders = string.Empty;

            Stream stmReturn = objHttpMethods.Post(ref destino, ref strRespHeaders, objConfig);
            string strReturn = string.Empty;

            using (SoftwareERP.Lib.Web.Util.HTMLReader reader = new SoftwareERP.Lib.Web.Util.HTMLReader(stmReturn))
            {
                strReturn = reader.ReadToEnd();
            }

            objConfig.Clear();

            // Matches only hidden inputs written with double quotes and with attributes in type,
            // name, value order; any other markup yields no fields.
            Regex objRExpInput = new Regex("<input type=\"hidden\" name=\"(?<key>[^\"]+)\" value=\"(?<value>[^\"]*)\">", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

            MatchCollection objMatches = objRExpInput.Matches(strReturn);

            foreach (Match objMatch in objMatches)
            {
                string strKey = objMatch.Groups["key"].Value;
                string strValue = objMatch.Groups["value"].Value;

                objConfig[strKey] = strValue;
            }

            // When the reply has no free field, Convert.ToInt64 of null gives 0, so no row is
            // updated.
            if (System.Convert.ToInt64(objConfig["free"]) == objVisa.PurchaseID)
            {
                if (objConfig["ars"] == "capturado")
                    objVisa.Captured = true;

                objVisa.Ars = objConfig["ars"];
                objVisa.CaptureDate = DateTime.Now;
                objVisa.Update();
            }

            // The result depends only on ars, even when the free check above skipped the update.
            if (objConfig["ars"] == "capturado")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels purchases for which IsWrongPurchase holds, drawn from three selections. The
        /// first is incomplete purchases awaiting payment. The second is
        /// SelectPurchasesWaitingPayment with 1 and a cutoff five days back. The third is
        /// SelectPurchasesWaitingPayment with 2 and a cutoff eight minutes back.
        /// </summary>
        public static void CancelWrongPurchases()
        {
            foreach (Purchase objPurchase in Purchase.SelectIncompletePurchases(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, true))
            {
                if (IsWrongPurchase(objPurchase.ID))
                {
                    objPurchase.Status = Constants.EnumPurchaseStatus.CANCELADO;
                    objPurchase.Update();
                }
            }

            foreach (Purchase objPurchase in Purchase.SelectPurchasesWaitingPayment(1, DateTime.Now.AddDays(-5), (int)Constants.EnumPurchaseSituation.INDIFERENTE))
            {
                if (IsWrongPurchase(objPurchase.ID))
                {
                    objPurchase.Status = Constants.EnumPurchaseStatus.CANCELADO;
                    objPurchase.Update();
                }
            }

            foreach (Purchase objPurchase in Purchase.SelectPurchasesWaitingPayment(2, DateTime.Now.AddMinutes(-8), (int)Constants.EnumPurchaseSituation.INDIFERENTE))
            {
                if (IsWrongPurchase(objPurchase.ID))
                {
                    objPurchase.Status = Constants.EnumPurchaseStatus.CANCELADO;
                    objPurchase.Update();
                }
            }
        }

        /// <summary>
        /// Returns true when every product of the purchase already has, for the same customer, at
        /// least one license. That license comes from SelectLicenseActivatedToProduct with a date
        /// one month ahead, or from SelectLicenseNotAtivated. The first product with none returns
        /// false. A purchase with no product rows returns true.
        /// </summary>
        private static bool IsWrongPurchase(long lngPurchaseID)
        {
            Purchase objPurchase = new Purchase(lngPurchaseID);

            foreach (RelPurchaseProduct objRel in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                List<License> lstLicenses = License.SelectLicenseActivatedToProduct(objRel.ProductID, objPurchase.CustomerID, DateTime.Now.AddMonths(1));
                List<License> lstLicensesNotActivated = License.SelectLicenseNotAtivated(objRel.ProductID, objPurchase.CustomerID);

                if ((lstLicenses.Count + lstLicensesNotActivated.Count) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs capture over three lists of uncaptured transactions: paid purchases, purchases
        /// awaiting payment and purchases in negotiation. For the last two, a successful
        /// CapturePurchase sets the purchase to PAGO with the current payment date and saves it.
        /// Only then is ConfirmPurchasePayment called, because it acts only on that status.
        /// </summary>
        public static void CaptureVisanetPurchases()
        {
            List<PurchaseVisanet> lstVisa = PurchaseVisanet.SelectPurchasesNotCaptured(Constants.EnumPurchaseStatus.PAGO, false);
            long lngPurchaseID = 0;

            foreach (PurchaseVisanet objVisa in lstVisa)
            {
                // lngPurchaseID skips consecutive rows of the same purchase, so one call covers
                // all of its transactions. This relies on the list grouping rows by purchase; rows
                // of one purchase that are not adjacent trigger another call.
                if (objVisa.PurchaseID != lngPurchaseID)
                {
                    CapturePurchase(objVisa.PurchaseID);
                }

                lngPurchaseID = objVisa.PurchaseID;
            }

            List<PurchaseVisanet> lstVisa1 = PurchaseVisanet.SelectPurchasesNotCaptured(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, true);
            lngPurchaseID = 0;

            foreach (PurchaseVisanet objVisa in lstVisa1)
            {
                // The ID check comes first, so && skips the capture call for repeated rows.
                if ((objVisa.PurchaseID != lngPurchaseID) && CapturePurchase(objVisa.PurchaseID))
                {
                    Purchase objPurchaseTemp = new Purchase(objVisa.PurchaseID);

                    objPurchaseTemp.Status = Constants.EnumPurchaseStatus.PAGO;
                    objPurchaseTemp.PaymentDate = DateTime.Now;
                    objPurchaseTemp.Update();

                    PurchaseUtil.ConfirmPurchasePayment(objPurchaseTemp.ID);
                }

                lngPurchaseID = objVisa.PurchaseID;
            }

            List<PurchaseVisanet> lstVisa2 = PurchaseVisanet.SelectPurchasesNotCaptured(Constants.EnumPurchaseStatus.EM_NEGOCIACAO, true);

            lngPurchaseID = 0;

            foreach (PurchaseVisanet objVisa in lstVisa2)
            {
                if ((objVisa.PurchaseID != lngPurchaseID) && CapturePurchase(objVisa.PurchaseID))
                {
                    Purchase objPurchase = new Purchase(objVisa.PurchaseID);

                    objPurchase.Status = Constants.EnumPurchaseStatus.PAGO;
                    objPurchase.PaymentDate = DateTime.Now;
                    objPurchase.Update();

                    PurchaseUtil.ConfirmPurchasePayment(objPurchase.ID);
                }

                lngPurchaseID = objVisa.PurchaseID;
            }
        }

        public static void VerifyInclompletePurchases()
        {
            VerifyInclompletePurchases(Constants.EnumPurchaseStatus.NENHUM);
        }

        /// <summary>
        /// For a given status, links each purchase without a customer to the customer whose email
        /// matches StartEmail. Purchases with no match (customer ID 0 or less) stay unlinked.
        /// NENHUM instead runs the four listed statuses in turn.
        /// </summary>
        public static void VerifyInclompletePurchases(Constants.EnumPurchaseStatus udtStatus)
        {
            if (udtStatus != Constants.EnumPurchaseStatus.NENHUM)
            {
                foreach (Purchase objPurchase in Purchase.SelectPurchasesWithoutCustomer(udtStatus, false))
                {
                    Customer objCustomer = Customer.SelectByEmail(objPurchase.StartEmail);

                    if (objCustomer.ID > 0)
                    {
                        objPurchase.CustomerID = objCustomer.ID;
                        objPurchase.Update();
                    }
                }
            }
            else
            {
                VerifyInclompletePurchases(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO);
                VerifyInclompletePurchases(Constants.EnumPurchaseStatus.DESISTENCIA);
                VerifyInclompletePurchases(Constants.EnumPurchaseStatus.EM_NEGOCIACAO);
                VerifyInclompletePurchases(Constants.EnumPurchaseStatus.PAGO);
            }
        }

        /// <summary>
        /// Moves purchases from AGUARDANDO_PAGAMENTO and from EM_NEGOCIACAO to DESISTENCIA, passing
        /// a cutoff one month back; the cutoff is computed separately for each call.
        /// </summary>
        public static void CancelObsoletPurchases()
        {
            Purchase.ChangePurchasesStatus(DateTime.Now.AddMonths(-1), Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, Constants.EnumPurchaseStatus.DESISTENCIA);
            Purchase.ChangePurchasesStatus(DateTime.Now.AddMonths(-1), Constants.EnumPurchaseStatus.EM_NEGOCIACAO, Constants.EnumPurchaseStatus.DESISTENCIA);
        }

        /// <summary>
        /// Sets to AGUARDANDO_VERIFICACAO every purchase that SelectTodayPurchasesCaptured returns
        /// for PAGO with false.
        /// </summary>
        public static void RecaptureTodayVisanetPurchases()
        {
            List<Purchase> lstPurchases = Purchase.SelectTodayPurchasesCaptured(Constants.EnumPurchaseStatus.PAGO, false);

            foreach (Purchase objPurchase in lstPurchases)
            {
                objPurchase.Status = Constants.EnumPurchaseStatus.AGUARDANDO_VERIFICACAO;
                objPurchase.Update();
            }
        }

        /// <summary>
        /// Sends capture again for transactions already marked captured. When the reloaded Ars is
        /// neither capturado nor já capturado, it sets the purchase to AGUARDANDO_VERIFICACAO. It
        /// then tries capture on each transaction in the list loaded at the start until one
        /// succeeds, and on success deletes the uncaptured rows. Unlike CapturePurchase, it does
        /// not call UnionVisanetPurchases.
        /// </summary>
        public static bool CapturePurchaseEmergencia(long lngPurchaseID)
        {
            bool blnRetorno = false;
            List<PurchaseVisanet> lstVisaNet = PurchaseVisanet.SelectByPurchaseID(lngPurchaseID);

            foreach (PurchaseVisanet objVisanet in lstVisaNet)
            {
                if (objVisanet.Captured)
                {
                    CapturePurchaseVisanet(objVisanet.ID);

                    // The row is reloaded because CapturePurchaseVisanet saves its own copy; the
                    // list item still holds the old Ars.
                    PurchaseVisanet objVisa1 = new PurchaseVisanet(objVisanet.ID);

                    if (!(objVisa1.Ars == "capturado" || objVisa1.Ars == "já capturado"))
                    {
                        Purchase p = new Purchase(objVisanet.PurchaseID);
                        p.Status = Constants.EnumPurchaseStatus.AGUARDANDO_VERIFICACAO;
                        p.Update();
                    }
                }
            }

            foreach (PurchaseVisanet objVisanet in lstVisaNet)
            {
                if (CapturePurchaseVisanet(objVisanet.ID))
                {
                    blnRetorno = true;
                    break;
                }
            }

            if (blnRetorno)
            {
                ClearDuplicateVisanetPurchases(lngPurchaseID);
            }

            return blnRetorno;
        }

        public static void SetOutUseLicenses()
        {
            // Passes a cutoff two months back to License.SetOutUse.
            License.SetOutUse(DateTime.Now.AddMonths(-2));
        }

        /// <summary>
        /// Runs SetOutUseLicenses first. Then, for licenses within 30 days of expiration whose last
        /// notice is more than seven days old, it may send a mail and always stamps
        /// NotifiedExpiration. The mail goes only when both customer and product differ from those
        /// of the previous stamped license.
        /// </summary>
        public static void SendEmailExpirationDateLicences(bool blnSendCopy)
        {
            //expira a 30 dias
            SetOutUseLicenses();

            List<License> lstLicenses = License.SelectLicensesCloseToExpiration(TimeSpan.FromDays(30));

            long lngCustomerID = 0;
            long lngProductID = 0;

            foreach (License objLicense in lstLicenses)
            {
                if (objLicense.NotifiedExpiration.AddDays(7) < DateTime.Now)
                {
                    // Example: after a mail for customer 5 and product 2, a license for customer 5
                    // and product 3 gets no mail because the customer matches, yet it is still
                    // stamped below.
                    if (lngCustomerID != objLicense.CustomerID && lngProductID != objLicense.ProductID)
                    {
                        EmailSender.SendEmailLicensesCloseToExpiration(objLicense);
                    }

                    objLicense.NotifiedExpiration = DateTime.Now;
                    objLicense.Update();

                    lngCustomerID = objLicense.CustomerID;
                    lngProductID = objLicense.ProductID;
                }
            }
        }

        /// <summary>
        /// Sets ExpirationDate to now plus the day count held by TIPO_INTELLIBODY for each license
        /// the select returns.
        /// </summary>
        public static void UpdateIntellibodyLicensesExpiration()
        {
            License.SelectIntellibodyLicensesNeedUpdate().ForEach(license =>
            {
                license.ExpirationDate = DateTime.Now.AddDays((int)License.EnumDatePlus.TIPO_INTELLIBODY);
                license.Update();
            });
        }

        public static void ConfirmItauPayments()
        {
            VerifyDocumentPayments(23);
            VerifyDocumentPayments(24);
        }

        /// <summary>
        /// Loads the documents waiting payment for this type from 60 days back with no upper bound,
        /// and reads codEmp and chave from the type's configuration. It queries each document's
        /// Identifier. A confirmed payment marks the purchase PAGO, runs ConfirmPurchasePayment and
        /// then updates the document.
        /// </summary>
        private static void VerifyDocumentPayments(int paymentTypeId)
        {
            var paymentType = (long)paymentTypeId;
            var data = DateTime.Now;
            var documents = PurchaseDocument.SelectDocumentsWaitingPayment(paymentType, data.AddDays(-60), DateTime.MaxValue);
            var pmtType = new PaymentType((long)paymentTypeId);
            var config = Convert.StringToCollection(pmtType.StringConfig, true);
            var rCodEmp = config["codEmp"] as string;
            var rChave = config["chave"] as string;

            foreach (PurchaseDocument doc in documents)
            {
                if (ProcessItauPayment(rCodEmp, doc.Identifier, rChave, doc))
                {
                    // confirma o pagamento
                    var purchase = new Purchase(doc.PurchaseID);
                    purchase.PaymentDate = DateTime.Now;
                    purchase.Status = Constants.EnumPurchaseStatus.PAGO;
                    purchase.Update();
                    ConfirmPurchasePayment(purchase.ID);

                    // atualiza a situação por último
                    doc.Status = (UInt64)Constants.EnumPurchaseStatus.NAO_IDENTIFICADO;
                    doc.PayDate = DateTime.Now;
                    doc.Update();
                }
            }
        }

        /// <summary>
        /// Builds the encrypted query from the company code, identifier and key, posts it with the
        /// DC and Shopline form fields, and parses the reply into a consulta model. When sitPag is
        /// present, the check time, tipPag and sitPag are written to the document's Obs, and only
        /// sitPag 00 returns true. Any exception, including a reply without tipPag, returns false.
        /// </summary>
        private static bool ProcessItauPayment(string codEmp, string identifier, string chave, PurchaseDocument document = null)
        {
            var itauCripto = new Itaucripto_NET.Itaucripto();
            var result = itauCripto.geraConsulta(codEmp, identifier, "1", chave);
            var uri = new Uri("https://shopline.itau.com.br/shopline/consulta.aspx");
            var http = new HttpMethods();
            var collection = new NameValueCollection();
            collection["DC"] = result; //Aqui vai o 680 digitos. DADOS DE ARMAZENAMENTO CRIPTOGRAFADO.  
            collection["Shopline"] = "Consulta ao pagamento";

            try
            {
                var retRaw = http.Post(uri, collection);
                var response = retRaw.BuildModel<consulta>();

                // verifica se sitPag está presente
                if (response.PARAMETER.Any(x => x.ID == "sitPag"))
                {
                    // verifica a situação e o tipo de pagamento
                    var sPag = response.PARAMETER.First(x => x.ID == "sitPag");
                    var tPag = response.PARAMETER.First(x => x.ID == "tipPag");
                    var sitPag = sPag.VALUE;

                    if (document != null)
                    {
                        document.Obs = string.Format("Verficação:{0}  tipPag:{1}  sitPag:{2}", DateTime.Now.ToString("dd/MM/yyy HH:mm:ss"), (object)tPag.VALUE, (object)sitPag);
                        document.Update();
                    }

                    if (sitPag == "00") // pagamento confirmado
                    {
                        return true;
                    }
                }
            }
            catch
            { }

            return false;
        }
    }
}
