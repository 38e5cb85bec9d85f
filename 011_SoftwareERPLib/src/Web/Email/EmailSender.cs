/*
 * Composes and sends the system's customer e-mails along two delivery paths. SimpleSend opens an
 * SMTP connection at once and returns a success flag, while SendOutbox only stores an OutboxMail
 * record for later delivery. The template methods load purchase, customer, product and company
 * records and fill Portuguese bodies with string.Format. Their links carry a KEY that is an ID or
 * license string encrypted with RijnDaelEncryption and then URL-encoded. Some also create and save
 * a customer password before mailing it, and the invoice sender downloads files to the temp folder
 * to attach them.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using SoftwareERP.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.Util;
using SoftwareERP.Lib;
using ControlsLib.WebControls;


namespace SoftwareERP.Lib.Web.Email
{
    public class EmailSender
    {
        /// <summary>
        /// When set, SimpleSend adds one fixed address as an extra CC. Because the field is static,
        /// this affects every caller in the process.
        /// </summary>
        public static bool mblnSendCopyToAndre;

        /// <summary>
        /// Delivers immediately through SimpleSend and discards whether it worked.
        /// </summary>
        static public void Send(string strEmailTo, string strEmailFrom, string strSubject, string strBody)
        {
            EmailSender.SimpleSend(strEmailTo, strEmailFrom, strSubject, strBody);
        }

        /// <summary>
        /// Sends nothing itself: inserting the OutboxMail row is the whole effect, and a failing
        /// Insert propagates to the caller.
        /// </summary>
        static public void SendOutbox(string strEmailTo, string strEmailFrom, string strSubject, string strBody)
        {
            OutboxMail m = new OutboxMail();
            m.MailTo = strEmailTo;
            m.MailFrom = strEmailFrom;
            m.Content = strBody;
            m.Subject = strSubject;
            m.Insert();
        }


        public static bool SimpleSend(string strEmailTo, string strEmailFrom, string strSubject, string strBody, string[] strAttachList)
        {
            try
            {

                MailAddress sendFrom = new MailAddress(strEmailFrom);

                // The first ';'-separated address becomes To and the rest become CC. An empty
                // piece, as produced by a trailing ';', makes CC.Add throw, so the method returns
                // false.
                string[] emailTos = strEmailTo.Split(';');

                MailAddress sendTo = new MailAddress(emailTos[0]);

                MailMessage message = new MailMessage(sendFrom, sendTo);

                for (int i = 1; i < emailTos.Length; i++)
                {
                    message.CC.Add(emailTos[i]);
                }

                if (EmailSender.mblnSendCopyToAndre)
                {
                    message.CC.Add("gerencia@empresa.example");
                }


                message.Subject = strSubject;
                message.Body = strBody;


                // Each entry is a file path read by Attachment. A null list or a missing file
                // throws and ends in a false return.
                foreach (string strAtach in strAttachList)
                {
                    message.Attachments.Add(new System.Net.Mail.Attachment(strAtach));
                }

                SmtpClient sender = new SmtpClient("smtp.empresa.example");

                sender.Port = 587;

                var cred = new NetworkCredential("info@empresa.example", "SMTP_PASSWORD");

                // The order matters: assigning UseDefaultCredentials replaces Credentials, so the
                // explicit credentials must be set afterwards.
                sender.UseDefaultCredentials = false;
                sender.Credentials = cred;



                sender.Send(message);

                message.Dispose();

            }
            catch (Exception err)
            {
                // Every exception, from address parsing through the SMTP send, ends here and
                // surfaces only as a false return.
                err.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads four cryptographically random bytes as a uint and keeps its last six decimal
        /// digits, zero-padded: 4294967295 gives "967295" and 42 gives "000042".
        /// </summary>
        private static string GeneratePassword()
        {
            byte[] bytRandom = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytRandom);
            }
            return (BitConverter.ToUInt32(bytRandom, 0) % 1000000).ToString("000000");
        }

        static public void SendPassword(long lngCustomerID)
        {
            Customer objCustomer = new Customer(lngCustomerID);


            // A password is generated only when none is stored. Update runs either way, so the
            // mailed password is always the saved one.
            if (objCustomer.Password == string.Empty)
            {
                objCustomer.Password = GeneratePassword();
            }

            objCustomer.Update();

            string strMsg = string.Format(@"
{0},

Conforme solicitado, sua senha é : {1}

Att,
Equipe Bridevan Technologies
                            ", objCustomer.Name, objCustomer.Password);

            EmailSender.Send(objCustomer.Email, "info@empresa.example", "Solicitação de senha", strMsg);
        }

     

        /// <summary>
        /// Mails the license owner a request to allow another machine. The message is sent from and
        /// signed by the product's company and includes the approval link supplied by the caller.
        /// </summary>
        static public void SendRequestEnableMachineLicense(long lngCustomerID, long lngProductID, string strEnableMachineLicenseUrl, string strName, string strEmail, string strInfo)
        {
            Customer objCustomer = new Customer(lngCustomerID);
            Product objProduct = new Product(lngProductID);
            Company objCompany = new Company(objProduct.CompanyId);
            string strMsg = string.Format(@"
{0},

Foi solicitado uma liberação de registro de máquina em sua licença do software  : {1}

Nome do solicitante : {2}
Email do solicitante : {3}
Informações adicionais : {4}

Caso queria liberar a instalação em sua licença  clique no link abaixo :

{5}



Att,
Equipe {6}
                            ", objCustomer.Name, objProduct.Name, strName, strEmail, strInfo, strEnableMachineLicenseUrl, objCompany.Name);
            EmailSender.Send(objCustomer.Email, objCompany.Email, "Solicitação de liberação de licença", strMsg);
        }


        #region Emails

        /// <summary>
        /// Loads the product through the purchase relation and sends immediately, using the
        /// product's own subject and extra body text.
        /// </summary>
        static internal void SendLicenseRelease(RelPurchaseProduct objRelPurchaseProduct, Customer objCustomer, Company objCompany)
        {
            Product objProduct = new Product(objRelPurchaseProduct.ProductID);
            string strMsg = string.Format(@"
{0},

Já foram liberadas as suas licenças do software {1}.

{2}
Att,
Equipe Bridevan Technologies
                            ", objCustomer.Name, objProduct.Name, objProduct.ReleaseLicenseEmailContent);
            EmailSender.Send(objCustomer.Email, objCompany.Email, objProduct.ReleaseLicenseEmailSubject, strMsg);
        }

        /// <summary>
        /// Queues a reminder for an unfinished purchase, skipping purchases whose TotalValue is
        /// zero or less. The amount shown is TotalValue minus Discount in the current culture's "n"
        /// format; for example, 100 and 20 give "80.00" under en-US. Known customers get their name
        /// and a password line, with a password created and saved if missing. Guests get a generic
        /// greeting, and the mail goes to the purchase's StartEmail.
        /// </summary>
        internal static void SendEmailToInclompletePurchases(Purchase objPurchase)
        {
            Company objCompany = new Company(objPurchase.CompanyID);


            string strPurhaseEncrypt = SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objPurchase.ID.ToString(), Constants.CSTR_CRYPTO_KEY);

            string strUrlPayment = GetPaymentUrl(objPurchase.ID);

            string strCancelPurchaseUrl = GetCancelPurchaseUrl(objPurchase.ID);

            string strCustomerName = string.Empty;
            string strProducts = string.Empty;
            string strPassword = string.Empty;
            string strTotalValue = (objPurchase.TotalValue - objPurchase.Discount).ToString("n");

            //Não quero mais notificar compras com valor zero
            if (objPurchase.TotalValue <= 0M)
            {
                return;
            }

            if (objPurchase.CustomerID > 0)
            {
                Customer objCustomer = new Customer(objPurchase.CustomerID);

                strCustomerName = objCustomer.Name;

                if (objCustomer.Password == string.Empty)
                {
                    objCustomer.Password = GeneratePassword();
                }

                objCustomer.Update();

                strPassword = "\r\nSua senha de acesso ao nosso sistema é: " + objCustomer.Password + "\r\n";

            }
            else
            {
                strCustomerName = "Prezado Cliente";
            }

            System.Data.DataRowCollection drcProducts = RelPurchaseProduct.SelectByPurchaseID(objPurchase.ID).Tables[0].Rows;

            foreach (System.Data.DataRow drw in drcProducts)
            {
                strProducts += drw["product_name"].ToString() + "\r\n";
            }

            // {6} adds the plural "s" when there is more than one product row. The payment link
            // {4} appears before the optional password line {3}.
            string strMsg = string.Format(@"
{0},

Foi iniciado em nosso site um processo de compra do{6} seguinte{6} produto{6} de nossa empresa :

{1}

O valor total do seu pedido foi : R$ {2}

Por provável motivo técnico não foi possível finalizar seu pedido.
Caso queira terminar compra basta clicar no link abaixo :

{4}
{3}
Caso queira cancelar seu pedido clique no link abaixo :

{7}

A liberação de seus programas é imediata a confirmação do pagamento.
Nossa empresa se sente honrada em tê-lo como cliente, queremos pedir desculpas por eventuais transtornos e ficamos a disposição para esclarecimentos de dúvidas através do atendimento On Line e telefones de nosso site: http://www.empresa.example

Att,
Equipe {5}
                            ", strCustomerName, strProducts, strTotalValue, strPassword, strUrlPayment, objCompany.Name, drcProducts.Count > 1 ? "s" : "", strCancelPurchaseUrl);

            try
            {
                // Delivery is only queued, and an insert failure is ignored so the caller's
                // processing continues.
                EmailSender.SendOutbox(objPurchase.StartEmail, objCompany.Email, "Finalização de processo de compra", strMsg);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Encrypts the purchase ID and URL-encodes it so it travels as a single KEY value. Uri
        /// collapses the '..' segment, so the Store page resolves one level above the application
        /// folder.
        /// </summary>
        public static string GetPaymentUrl(long objPurchaseID)
        {
            string strPurhaseEncrypt = SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objPurchaseID.ToString(), Constants.CSTR_CRYPTO_KEY);
            Uri uPaymentUrl = new Uri(HttpUtil.GetApplicationUrl() + "../Store/Payment.aspx?KEY=" + System.Web.HttpUtility.UrlEncode(strPurhaseEncrypt));
            return uPaymentUrl.AbsoluteUri;
        }

        /// <summary>
        /// Built the same way as GetPaymentUrl, but points at the cancellation page.
        /// </summary>
        static string GetCancelPurchaseUrl(long objPurchaseID)
        {
            string strPurhaseEncrypt = SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objPurchaseID.ToString(), Constants.CSTR_CRYPTO_KEY);
            Uri uCancelPurchase = new Uri(HttpUtil.GetApplicationUrl() + "../Store/CancelPurchase.aspx?KEY=" + System.Web.HttpUtility.UrlEncode(strPurhaseEncrypt));
            return uCancelPurchase.AbsoluteUri;
        }

        /// <summary>
        /// Queues a payment reminder to the purchase's customer. Nothing is sent when the purchase
        /// has no product rows, or when any product name contains one particular text, compared in
        /// lower case.
        /// </summary>
        internal static void SendEmailToWaitingPayment(Purchase objPurchase)
        {
            Company objCompany = new Company(objPurchase.CompanyID);


            string strPurhaseEncrypt = SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objPurchase.ID.ToString(), Constants.CSTR_CRYPTO_KEY);

            string strUrlPayment = GetPaymentUrl(objPurchase.ID);

            string strCancelPurchaseUrl = GetCancelPurchaseUrl(objPurchase.ID);

            string strProducts = string.Empty;
            string strPassword = string.Empty;
            string strTotalValue = (objPurchase.TotalValue - objPurchase.Discount).ToString("n");

            Customer objCustomer = new Customer(objPurchase.CustomerID);

            System.Data.DataRowCollection drcProducts = RelPurchaseProduct.SelectByPurchaseID(objPurchase.ID).Tables[0].Rows;

            foreach (System.Data.DataRow drw in drcProducts)
            {
                strProducts += drw["product_name"].ToString() + "\r\n";
            }


            if (drcProducts.Count == 0)
            {
                //Não tem produtos!
                return;
            }


            if (strProducts.ToLower().IndexOf("intellibody") >= 0)
            {
                return;
            }

            // Uses the same net amount and plural handling as the unfinished-purchase reminder,
            // but never includes a password.
            string strMsg = string.Format(@"
{0},

Verificamos que fez um pedido em nosso site do{5} seguinte{5} produto{5} de nossa empresa :

{1}

O valor total do seu pedido foi : R$ {2}

Ainda não confirmamos o pagamento.
Caso queira emitir um boleto ou escolher outra forma de pagamento, poderá fazer pelo link abaixo :

{3}

Caso queira cancelar seu pedido, clique no link abaixo :

{6}

A liberação de seus programas é imediata a confirmação do pagamento.
Caso esteja desistindo dessa compra, seu pedido será cancelado automaticamente, não é necessário entrar em contato conosco.
Caso esteja com dificuldades pra efetuar o pagamento entre em contato e iremos ajudá-lo.
Nossa empresa se sente honrada em tê-lo como cliente, queremos pedir desculpas por eventuais transtornos e ficamos a disposição para esclarecimentos de dúvidas através do atendimento On Line e telefones de nosso site: http://www.empresa.example

Att,
Equipe {4}
                            ", objCustomer.Name, strProducts, strTotalValue, strUrlPayment, objCompany.Name, drcProducts.Count > 1 ? "s" : "", strCancelPurchaseUrl);

            try
            {
                EmailSender.SendOutbox(objCustomer.Email, objCompany.Email, "Compras pela internet - " + objCompany.Name, strMsg);
            }
            catch
            {

            }
        }




        #endregion

        #region Ore
        /// <summary>
        /// Mails an electronic invoice with its XML and PDF attached and returns whether SMTP
        /// accepted it. Both files are first downloaded and saved in the temp folder under the last
        /// segment of XmlPath, and the PDF name is made by replacing ".xml" with ".pdf". A download
        /// failure propagates before anything is sent or updated.
        /// </summary>
        public static bool SendTicketSaleEmail(TicketSale objTicketSale, string strFileDir)
        {
            Company objCompany = new Company(objTicketSale.CompanyID);
            Customer objCustomer = new Customer(objTicketSale.CustomerID);

            string strEmailSubject = "Nota Fiscal Eletrônica Nro " + objTicketSale.Number + " de " + objCompany.Name;

            string strBodyTemplate = @"Prezado Cliente,   

    Estamos enviando nesse email a nota fiscal emitida em {3} referente a compra de serviços ou mercadorias de nossa empresa.

    Caso esteja com dificuldades para acessar os anexos. Poderá acessar seus arquivos nos seguintes links :
        
    XML da nota : {0}

    DANFE       : {1}

    Atenciosamente,

    {2}";

            // The array order follows the template placeholders: {0} XML link, {1} PDF link, {2}
            // company name, {3} invoice date as dd/MM/yyyy.
            object[] param = new object[]{"http://www.empresa.example/ore/TicketSaleStore/" + objTicketSale.XmlPath,
                                        "http://www.empresa.example/ore/TicketSaleStore/" +objTicketSale.XmlPath.Replace(".xml",".pdf"),
                                         objCompany.Name,
                                         objTicketSale.TicketSaleDate.ToString("dd/MM/yyyy")
                                         };

            string strBodyContent = string.Format(strBodyTemplate, param);


            string[] strAttach = new string[2];


            System.Text.RegularExpressions.Regex ex = new System.Text.RegularExpressions.Regex(@"(?<name>[^\/]*$)");

            string strNameXML = ex.Match(objTicketSale.XmlPath).Groups["name"].ToString();

            // GetTempPath ends with a directory separator, which is why the file paths below are
            // built by plain concatenation.
            string strBackupDirectory = System.IO.Path.GetTempPath();

            System.Net.WebClient wcClient = new System.Net.WebClient();

            string strXmlData = (new System.Net.WebClient()).DownloadString("http://www.empresa.example/ore/ticketsalestore/" + objTicketSale.XmlPath);
            EmailSender.SaveLocalBackup(strBackupDirectory, strNameXML, strXmlData);

            string pathToXml = strBackupDirectory + strNameXML;



            byte[] strDataPdf = (new System.Net.WebClient()).DownloadData("http://www.empresa.example/ore/ticketsalestore/" + objTicketSale.XmlPath.Replace(".xml", ".pdf"));
            EmailSender.SaveLocalBackup(strBackupDirectory, strNameXML.Replace(".xml", ".pdf"), strDataPdf);

            string pathToPdf = strBackupDirectory + strNameXML.Replace(".xml", ".pdf");


            strAttach[0] = pathToXml;
            strAttach[1] = pathToPdf;

            // The financial address is used when it has at least three characters; otherwise the
            // customer's main address is used.
            string strCustomerEmail = Bridevan.Biblioteca.DatabaseLib.Util.DataConvert.ToString(objCustomer.FinancialEmail, "");
            if (strCustomerEmail.Length < 3)
            {
                strCustomerEmail = objCustomer.Email;
            }

            bool blnSent;
            // Success marks the customer as notified. Each failure increments Tries, and once
            // Tries goes past 3 (for example, from 3 to 4) the sale is marked notified anyway so
            // later runs stop retrying. The record is saved in both cases.
            if (EmailSender.SimpleSend(strCustomerEmail, objCompany.Email, strEmailSubject, strBodyContent, strAttach))
            {
                objTicketSale.CustomerNotified = 1;
                objTicketSale.Update();
                blnSent = true;
            }
            else
            {
                objTicketSale.Tries++;
                if (objTicketSale.Tries > 3)
                {
                    //Parei de tentar a coisa
                    objTicketSale.CustomerNotified = 1;
                }
                objTicketSale.Update();
                blnSent = false;
            }

            // The temporary copies are removed whether or not sending worked, and deletion errors
            // are ignored.
            foreach (string item in strAttach)
            {
                try
                {
                    System.IO.File.Delete(item);
                }
                catch
                {
                }
            }

            return blnSent;
        }

        /// <summary>
        /// Creates the folder if needed, removes any earlier file of that name and writes the text.
        /// The directory must end with a separator because the path is concatenated, and
        /// File.Delete does nothing when the file is absent.
        /// </summary>
        public static void SaveLocalBackup(string strBackupDirectory, string strXmlName, string xmlData)
        {

            if (!System.IO.Directory.Exists(strBackupDirectory))
            {
                System.IO.Directory.CreateDirectory(strBackupDirectory);
            }

            System.IO.File.Delete(strBackupDirectory + strXmlName);

            System.IO.File.WriteAllText(strBackupDirectory + strXmlName, xmlData);
        }

        /// <summary>
        /// Byte-array counterpart of the text overload, used for the PDF.
        /// </summary>
        public static void SaveLocalBackup(string strBackupDirectory, string strXmlName, byte[] data)
        {

            if (!System.IO.Directory.Exists(strBackupDirectory))
            {
                System.IO.Directory.CreateDirectory(strBackupDirectory);
            }

            System.IO.File.Delete(strBackupDirectory + strXmlName);

            System.IO.File.WriteAllBytes(strBackupDirectory + strXmlName, data);
        }

        /// <summary>
        /// Convenience overload with no attachments; the success flag is dropped.
        /// </summary>
        public static void SimpleSend(string strEmailTo, string strEmailFrom, string strSubject, string strBody)
        {
            EmailSender.SimpleSend(strEmailTo, strEmailFrom, strSubject, strBody, new string[0]);
        }


        /// <summary>
        /// Asks the customer, and the vendor when the purchase has one, to fill in missing data
        /// through a link carrying the encrypted purchase ID. Both mails are sent immediately from
        /// a fixed management address, and their results are not checked.
        /// </summary>
        public static void SendTicketSaleProblem(long lngPurchaseID, string strDados)
        {

            Purchase objPurchase = new Purchase(lngPurchaseID);
            Vendor objVendor = new Vendor(objPurchase.VendorID);
            Company objCompany = new Company(objPurchase.CompanyID);

            Customer objCustomer = new Customer(objPurchase.CustomerID);

            string strPurchaseEncrypt = SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objPurchase.ID.ToString(), Constants.CSTR_CRYPTO_KEY);

            string strUrlSaleData = @"http://www.empresa.example/ore/Store/TicketSale/UpdateCustomerData.aspx?KEY=" + HttpUtility.UrlEncode(strPurchaseEncrypt);


            string strEmailSubject = "Nota Fiscal Eletrônica  de " + objCompany.Name;

            string strBodyTemplate = @"Prezado Cliente {0},   

    Estamos enviando nesse email porque estamos tendo problemas para emitir a nota fiscal do pedido {4} feito em {1} referente a compra de serviços ou mercadorias de nossa empresa.

    Precisamos que entre nesse formulario e preencha os dados que estão faltando :
   
     {2}


    Atenciosamente,

    João Pereira
    Sócio-Gerente
    {3}";

            // Placeholders: {0} customer name, {1} purchase date, {2} form link, {3} company name,
            // {4} purchase ID.
            object[] param = new object[] { objCustomer.Name,
                                         objPurchase.PurchaseDate.ToString("dd/MM/yyyy"),
                                         strUrlSaleData,

                                        objCompany.Name,
                                        lngPurchaseID
            };

            string strBodyContent = string.Format(strBodyTemplate, param);

            string strCustomerEmail = Bridevan.Biblioteca.DatabaseLib.Util.DataConvert.ToString(objCustomer.FinancialEmail, "");
            if (strCustomerEmail.Length < 3)
            {
                strCustomerEmail = objCustomer.Email;
            }

            EmailSender.SimpleSend(strCustomerEmail, "gerencia@empresa.example", strEmailSubject, strBodyContent);

            if (objVendor.ID > 0)
            {
                EmailSender.SimpleSend(objVendor.Email, "gerencia@empresa.example", strEmailSubject, strBodyContent);
            }
        }


        /// <summary>
        /// Queues a renewal notice to the license's customer. The wording is "will expire" when
        /// ExpirationDate is still after now and "expired" otherwise. The renewal and cancellation
        /// links both carry CompanyID, ProductID and an encrypted key.
        /// </summary>
        public static void SendEmailLicensesCloseToExpiration(License objLicense)
        {
            Product objProduct = new Product(objLicense.ProductID);
            Company objCompany = new Company(objProduct.CompanyId);
            Customer objSeller = new Customer(objLicense.CustomerID);

            string strExpires = string.Empty;

            if (objLicense.ExpirationDate > DateTime.Now)
            {
                strExpires = string.Format("irá vencer em {0}", objLicense.ExpirationDate.ToString("dd/MM/yyyy"));
            }
            else
            {
                strExpires = string.Format("venceu em {0}", objLicense.ExpirationDate.ToString("dd/MM/yyyy"));
            }


            string strMsg = string.Format(@"
{0},

A licença do programa {1} {2} :

Você pode renovar sua licença clicando no link abaixo :

{3}

Caso queira cancelar seu pedido clique no link abaixo :

{4}

A após a renovação sua licença é expandida não perdendo dias restantes, quando houverem.
Nossa empres ase  sente honrada em tê-lo como cliente,  ficamos a disposição para esclarecimentos de dúvidas através do atendimento On Line e telefones de nosso site: http://www.empresa.example

Att,
Equipe {5}
                            ", objSeller.Name, objProduct.Name, strExpires, GetRenewLicenseUrl(objLicense, objCompany.ID, objSeller.Email), GetCancelLicenseUrl(objLicense, objCompany.ID, objSeller.Email), objCompany.Name);

            try
            {
                EmailSender.SendOutbox(new Customer(objLicense.CustomerID).Email, objCompany.Email, "Aviso de renovação de licença", strMsg);
            }
            catch { }
        }

        /// <summary>
        /// {0} is ProductID, {1} the company ID and {2} the encrypted, URL-encoded license ID. The
        /// domain constant is prepended to the format string itself.
        /// </summary>
        private static string GetCancelLicenseUrl(License objLicense, long lngCompanyID, string strEmail)
        {
            return string.Format(Constants.CSTR_ORE_DOMAIN + "/Store/CancelLicense.aspx?CompanyID={1}&ProductID={0}&Key={2}",
               objLicense.ProductID,
               lngCompanyID,
               HttpUtility.UrlEncode(SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(objLicense.ID.ToString(), Constants.CSTR_CRYPTO_KEY)));
        }

        /// <summary>
        /// Same layout as the cancel link, except that the key encrypts the string from
        /// MakeLicenseString.
        /// </summary>
        private static string GetRenewLicenseUrl(License objLicense, long lngSellerCompanyID, string strEmail)
        {
            return string.Format(Constants.CSTR_ORE_DOMAIN + "/Store/StartProcess.aspx?CompanyID={1}&ProductID={0}&Key={2}",
               objLicense.ProductID,
               lngSellerCompanyID,
               HttpUtility.UrlEncode(SoftwareERP.Lib.Security.RijnDaelEncryption.Encrypt(MakeLicenseString(objLicense, strEmail), Constants.CSTR_CRYPTO_KEY)));
        }


        /// <summary>
        /// Builds a query string from the license's first installation record. For email "u+v", key
        /// K1, product 7 and LicenseParams "x=1", it gives
        /// "email=u%2bv&amp;SecurityKey=K1&amp;productid=7&amp;x=1". Email and key are URL-encoded,
        /// while LicenseParams is appended as stored. With no installations, the result is empty.
        /// </summary>
        private static string MakeLicenseString(License objLicense, string strEmail)
        {
            System.Collections.Generic.List<LicenseInstalled> licenseInstalled = LicenseInstalled.SelectByLicense(objLicense.ID);

            string strData = string.Empty;
            if (licenseInstalled.Count > 0)
            {
                strData = string.Format("email={0}&SecurityKey={1}&productid={2}&{3}", HttpUtility.UrlEncode(strEmail), HttpUtility.UrlEncode(licenseInstalled[0].SecurityKey), objLicense.ProductID, objLicense.LicenseParams);
            }



            return strData;
        }

        #endregion
    }
}
