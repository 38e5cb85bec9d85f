using System;
using System.ComponentModel;
using System.Data;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.Util;
using System.Web;
using System.Web.Security;
using System.Collections.Specialized;
using SoftwareERP.Lib.Security;
using SoftwareERP.Lib.Web.Email;

namespace SoftwareERP.Lib.Controllers
{
    [DataObject]
    public class CallServiceController
    {
        public static String DEFAULT_EMAIL = "support@helpdesk.example";

        public const long DEFAULT_CALLMAN = -1;
        public const long DEFAULT_STATUS = -1;

        private Customer AddProspectCustomer(string strEmail, string strContactName, string strTelephone)
        {
            Customer objCustomer = new Customer()
            {
                Status = 1,
                Email = strEmail,
                ContactName = strContactName,
                Telephone = strTelephone
            };

            objCustomer.Insert();

            return objCustomer;
        }

        private void SendEmailNotification(long lngCallServiceID)
        {
			String from = "info@helpdesk.example";
            String strTo = string.Empty;
            String strBody = string.Empty;

            String strSubject = "Foi alterada a situação do chamado " + lngCallServiceID;

            string strEmail = string.Empty;
            string strLink = string.Empty;

            CallService objCallService = new CallService(lngCallServiceID);

            switch (objCallService.Status)
            {
                case Constants.CALLSERVICE_STATUS.WAITING_CUSTOMER:
					strEmail = GetCustomerEmail(objCallService);
                    strLink = GetCustomerLink(objCallService);
                    break;
                case Constants.CALLSERVICE_STATUS.FINISHED:
                    strEmail = GetEmployeeEmail(objCallService);
                    strLink = GetEmployeeLink(objCallService);
                    break;
                case Constants.CALLSERVICE_STATUS.WAITING:
                    strEmail = GetCustomerEmail(objCallService);
                    strLink = GetCustomerLink(objCallService);
                    break;
                case Constants.CALLSERVICE_STATUS.CANCELED:
                    strEmail = GetCustomerEmail(objCallService);
                    strLink = GetCustomerLink(objCallService);
                    break;
                case Constants.CALLSERVICE_STATUS.QUEUED:
                    strEmail = GetEmployeeEmail(objCallService);
                    strLink = GetEmployeeLink(objCallService);
                    strSubject = "Entrada de novo chamado aguardando atendimento. Identificação : " + lngCallServiceID + " Solicitante:  " + objCallService.ContactName;
                    break;
                case Constants.CALLSERVICE_STATUS.READED:
                    strEmail = GetCustomerEmail(objCallService);
                    strLink = GetCustomerLink(objCallService);
                    break;
                case Constants.CALLSERVICE_STATUS.WAITING_TECH:
                    strEmail = GetEmployeeEmail(objCallService);
                    strLink = GetEmployeeLink(objCallService);
                    break;
            }

            if (strEmail == string.Empty)
            {
                strEmail = DEFAULT_EMAIL;
            }

            strBody = string.Format(" Situação do chamado : {0}\r\n Assunto do chamado  : {1}\r\n\r\n Link de acesso      : {2}\r\n\r\n ATENÇÃO: Não responda esse email.  Clique no link acima para interagir com nossos atendentes.\r\n\r\n Att Equipe de Suporte\r\n Caldazo\r\n Bridevan Technologies\r\n\r\n                        ",
                                    Constants.CALL_SERVICE_STATUS_CONST.GetNameByValue(objCallService.Status), objCallService.Title, strLink);

			EmailSender.Send(strEmail, from, strSubject, strBody);
        }

        private string GetCustomerEmail(CallService objCallService)
        {
            return objCallService.Email;
        }

        private string GetEmployeeEmail(CallService objCallService)
        {
            if (objCallService.EmployeeID <= 0)
            {
                return DEFAULT_EMAIL;
            }

            Employee objEmployee = new Employee(objCallService.EmployeeID);
            return objEmployee.Email;
        }

        private string GetCustomerLink(CallService objCallService)
        {
            NameValueCollection objParams = new NameValueCollection();

            Customer objCustomer = new Customer(objCallService.CustomerID);
            objParams["Email"] = objCustomer.Email;
            objParams["LicenseID"] = objCallService.LicenseID.ToString();
            objParams["CallServiceID"] = objCallService.ID.ToString();

            string strKey = HttpUtility.UrlEncode(RijnDaelEncryption.Encrypt(SoftwareERP.Lib.Util.Convert.CollectionToString(objParams, false), Constants.PUBLIC_KEY));

            //Código da aplicação em produção
            return "http://www.helpdesk.example/Ore/Customer/CallService/Default.aspx?key=" + strKey;
        }

        private string GetEmployeeLink(CallService objCallService)
        {
            //Código da aplicação em produção
            return "http://www.helpdesk.example/Ore/Control/CallService/Default.aspx?CallServID=" + objCallService.ID;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public long CreateNewCustomerCall(long lngLicenseID, long lngCategoryID, string strEmail, string strContactName, string strContactEmail, string strTelephone, string strTitle, string strContent, string strDataHide)
        {
            Customer objCustomer = Customer.SelectByEmail(strEmail);
            if (lngLicenseID <= 0)
            {
                lngLicenseID = 0;
                if (objCustomer.ID <= 0)
                {
                    objCustomer = AddProspectCustomer(strEmail, strContactName, strTelephone);
                    SoftwareAvaliation.UpdateCustomer(strEmail, objCustomer.ID);
                }
            }

            CallService objCallService = CallService.SelectByStatusAndCutommer((int)DEFAULT_STATUS, objCustomer.ID, Constants.CALLSERVICE_TYPE.INSERV);

            objCallService.ContactName = strContactName;
            objCallService.Email = strContactEmail;
            objCallService.CategoryId = lngCategoryID;
            if (objCallService.CreateDate == DateTime.MinValue)
            {
                objCallService.CreateDate = DateTime.Now;
            }
            objCallService.EstimateFinishDate = DateTime.Now.AddDays(2);
            objCallService.Telephone = strTelephone;
            objCallService.Title = strTitle;
            objCallService.DataHidden = strDataHide;
            objCallService.LicenseID = lngLicenseID;
            objCallService.CustomerID = objCustomer.ID;
            objCallService.MyType = Constants.CALLSERVICE_ORIGIN.FROM_CUSTOMER; // externa
            objCallService.Status = (int)DEFAULT_STATUS;
            objCallService.EmployeeID = DEFAULT_CALLMAN;
            objCallService.Nature = Constants.CALLSERVICE_TYPE.INSERV;

            if (objCallService.ID <= 0)
            {
                objCallService.Insert();
            }
            else
            {
                objCallService.Update();
            }

            CallServiceController objController = new CallServiceController();
            objController.AddInteraction(objCallService.ID, strContactName,
               strContent, Constants.CALLSERVICE_DIRECTION.INCOMING);

            return objCallService.ID;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public void CreateNewEmployeeCall(long lngLicenseID, long lngCategoryID, string strEmail, string strContactName, string strContactEmail, string strTelephone, string strTitle, string strContent, string strDataHide, long lngEmployeeID, int intType, int intNature, long lngCompanyID)
        {
            Customer objCustomer = Customer.SelectByEmail(strEmail);
            if (lngLicenseID <= 0)
            {
                lngLicenseID = 0;
                if (objCustomer.ID <= 0)
                {
                    objCustomer = AddProspectCustomer(strEmail, strContactName, strTelephone);
                    SoftwareAvaliation.UpdateCustomer(strEmail, objCustomer.ID);
                }
            }

            CallService objCallService = new CallService();

            objCallService.ContactName = strContactName;
            objCallService.Email = strContactEmail;
            objCallService.CategoryId = lngCategoryID;
            objCallService.CreateDate = DateTime.Now;
            objCallService.EstimateFinishDate = DateTime.Now.AddDays(2);
            objCallService.Telephone = strTelephone;
            objCallService.Title = strTitle;
            objCallService.DataHidden = strDataHide;
            objCallService.LicenseID = lngLicenseID;
            objCallService.CustomerID = objCustomer.ID;
            objCallService.MyType = intType;

            objCallService.Nature = intNature;
            objCallService.CompanyID = lngCompanyID;

            objCallService.Status = Constants.CALLSERVICE_STATUS.READED; // atendendo

            objCallService.EmployeeID = lngEmployeeID;

            objCallService.Insert();

            CallServiceController objController = new CallServiceController();
            objController.AddInteraction(objCallService.ID, new Employee(lngEmployeeID).Name,
               strContent, Constants.CALLSERVICE_DIRECTION.OUTGOING, objCallService.EmployeeID, objCallService.Status);
        }

        public bool ChangeStatus(long lngCallServiceID, int udtStatus)
        {
            return ChangeStatus(lngCallServiceID, udtStatus, true);
        }

        public bool ChangeStatus(long lngCallServiceID, int udtStatus, bool blnSendEmail)
        {
            CallService objCallService = new CallService(lngCallServiceID);
            if (udtStatus == Constants.CALLSERVICE_STATUS.FINISHED || udtStatus == Constants.CALLSERVICE_STATUS.CANCELED)
            {
                objCallService.FinishDate = DateTime.Now;
            }

            if (udtStatus != objCallService.Status)
            {
                objCallService.Status = udtStatus;
                objCallService.Update();

                if (blnSendEmail)
                {
                    SendEmailNotification(lngCallServiceID);
                }
                return true;
            }

            return false;
        }

        public static Boolean IsCustomerSide(object CustomerParameter)
        {
            if (CustomerParameter == null)
            {
                return false;
            }

            return true;
        }

        public void UpdateData(long lngCallServiceID, string strTitle, string strContactName, string strContactEmail, string strTelephone)
        {
            CallService objCallService = new CallService(lngCallServiceID);

            objCallService.ContactName = strContactName;
            objCallService.Email = strContactEmail;
            objCallService.Telephone = strTelephone;
            objCallService.Title = strTitle;

            objCallService.Update();
        }

        public void UpdateData(long lngCallServiceID, long lngEmployeeID, int intStatus)
        {
            CallService objCallService = new CallService(lngCallServiceID);

            if (lngEmployeeID > 0)
            {
                objCallService.EmployeeID = lngEmployeeID;
            }

            objCallService.Update();

            ChangeStatus(lngCallServiceID, intStatus);
        }

        public void AddInteraction(long lngCallServiceID, string strAuthor, string strContent, int udtDirection, long lngEmployee, int intStatus)
        {
            CallService objCallService = new CallService(lngCallServiceID);
            CallInteraction objCallInteraction = new CallInteraction();
            bool blnSendEmail = false;

            /*** caso o analista altere somente a situação ou o responsavel pelo chamado é atualizado o
             * histórico de acordo ***/
            if (strContent == string.Empty)
            {
                if (lngEmployee != objCallService.EmployeeID && lngEmployee > 0)
                {
                    strContent = strContent + "\nFoi alterado o responsável pelo atendimento. Responsável atual :" +
                            new Employee(lngEmployee).Name;
                    blnSendEmail = true;
                }

                if (intStatus != objCallService.Status)
                {
                    strContent = strContent + "\nFoi alterada a situação do atendimento. Situação atual :" +
                        Constants.CALL_SERVICE_STATUS_CONST.GetNameByValue(intStatus);
                    blnSendEmail = true;
                }
            }

            if (intStatus == SoftwareERP.Lib.Constants.CALLSERVICE_STATUS.CANCELED)
            {
                strContent += "\nO chamado foi finalizado pelo Sistema";
                blnSendEmail = true;
            }


            // ajusta os campos necessários
            objCallInteraction.CallServiceId = lngCallServiceID;
            objCallInteraction.Content = strContent;
            objCallInteraction.Author = strAuthor;
            objCallInteraction.Date = DateTime.Now;
            objCallInteraction.Direction = udtDirection;
            objCallInteraction.Insert();

            // se o sentido for de fora para dentro
            // coloca o status como Aguardando Fornecedor
            if (udtDirection == Constants.CALLSERVICE_DIRECTION.INCOMING)
            {
                if (lngEmployee > 0)
                {
                    if (ChangeStatus(lngCallServiceID, Constants.CALLSERVICE_STATUS.WAITING_TECH, false))
                    {
                        blnSendEmail = true;
                    }
                }
                else
                {
                    if (ChangeStatus(lngCallServiceID, Constants.CALLSERVICE_STATUS.QUEUED, false))
                    {
                        blnSendEmail = true;
                    }
                }
            }

            // atualiza algumas informações do chamado 
            UpdateData(lngCallServiceID, lngEmployee, intStatus);

            if (blnSendEmail)
            {
                SendEmailNotification(lngCallServiceID);
            }
        }

        public void AddInteraction(long lngCallServiceID, string strAuthor, string strContent, int udtDirection)
        {
            if (strContent == string.Empty)
            {
                SendEmailNotification(lngCallServiceID);
            }
            else
            {
                CallInteraction objCallInteraction = new CallInteraction();

                // ajusta os campos necessários
                objCallInteraction.CallServiceId = lngCallServiceID;
                objCallInteraction.Content = strContent;
                objCallInteraction.Author = strAuthor;
                objCallInteraction.Date = DateTime.Now;
                objCallInteraction.Direction = udtDirection;
                objCallInteraction.Insert();

                CallService objCallService = new CallService(lngCallServiceID);

                // se o sentido for de fora para dentro
                // coloca o status como Aguardando Fornecedor
                if (udtDirection == Constants.CALLSERVICE_DIRECTION.INCOMING)
                {
                    if (objCallService.EmployeeID > 0)
                    {
                        ChangeStatus(lngCallServiceID, Constants.CALLSERVICE_STATUS.WAITING_TECH);
                    }
                    else
                    {
                        ChangeStatus(lngCallServiceID, Constants.CALLSERVICE_STATUS.QUEUED);
                    }
                }
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public long UpdateCustomerCall(long lngCallID, string strDataHide)
        {
            CallService objCallService = new CallService(lngCallID);

            objCallService.DataHidden = strDataHide;
            objCallService.Update();

            return objCallService.ID;
        }

        public DataSet GetWaitingCustomerCalls(string email, long licenseId)
        {
            Customer objCustomer = Customer.SelectByEmail(email);
            return CallService.SelectByFindCustomer("", (int)DEFAULT_STATUS, Constants.CALLSERVICE_STATUS.CLOSED, objCustomer.ID, licenseId);
        }
    }
}
