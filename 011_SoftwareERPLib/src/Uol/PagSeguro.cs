using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ControlsLib.WebControls;

namespace SoftwareERP.Lib.Uol
{
    public class PagSeguro
    {
        public List<PagSeguroPurchase> PagSeguroPurchaseList { get { return mobjPagSeguroPurchaseList; } }

        public void LoadPurchasesStatus()
        {
            Uri url = new Uri("https://acesso.uol.com.br/login.html");

            NameValueCollection requestParams = new NameValueCollection();
            requestParams["entrar"] = "submit";
            requestParams["skin"] = "ps";
            requestParams["dest"] = "REDIR|https://pagseguro.uol.com.br/transaction/search.jhtml";
            requestParams["userName"] = "user@helpdesk.example";
            requestParams["password"] = "<password>";

            string strContent = Post(url, requestParams);

            mobjPagSeguroPurchaseList.Clear();
            Parse(mobjPagSeguroPurchaseList, strContent);
        }

        ControlsLib.WebControls.HttpMethods webMethods = new ControlsLib.WebControls.HttpMethods();
        private List<PagSeguroPurchase> mobjPagSeguroPurchaseList = new List<PagSeguroPurchase>();

        private void Parse(List<PagSeguroPurchase> objPagSeguroPurchaseList, string strContent)
        {
            Regex objRegExp = new Regex(@"\<a title\=""detalhes da transação"" href\=""\/transaction\/details\.jhtml\?id\=(?<id>[a-z0-9]+)""\>De\<\/a\>");
            foreach (Match match in objRegExp.Matches(strContent))
            {
                PagSeguroPurchase objPurchase = new PagSeguroPurchase();
                objPurchase.mstrId = match.Groups["id"].ToString();

                Uri url = new Uri("https://pagseguro.uol.com.br/transaction/details.jhtml?id=" + objPurchase.mstrId);

                NameValueCollection requestParams = new NameValueCollection();

                string strPage = Post(url, requestParams);

                Parse(objPurchase, strPage);

                objPagSeguroPurchaseList.Add(objPurchase);
            }
        }

        private void Parse(PagSeguroPurchase objPurchase, string strContent)
        {
            Regex objRegExp = new Regex(@"<div id\=\'codtrans\'>(?<codtrans>[\W\w]+)<\/div><\!\-\- fecha codtrans \-\->");
            Match match = objRegExp.Match(strContent);

            if (match.Success)
            {
                Regex objRegExp2 = new Regex(@"<dt>(?<key>[^<]+)<\/dt>\W*<dd>(?<value>[^<]+)");
                foreach (Match match2 in objRegExp2.Matches(match.Groups["codtrans"].ToString()))
                {
                    if (match2.Groups["key"].ToString() == "Status da transação:")
                    {
                        objPurchase.mstrStatus = match2.Groups["value"].ToString().Trim();
                    }
                    else if (match2.Groups["key"].ToString() == "Código da transação:")
                    {
                        objPurchase.mstrPagSeguroCode = match2.Groups["value"].ToString();
                    }
                    else if (match2.Groups["key"].ToString() == "Código de Referência:")
                    {
                        objPurchase.mReferenceCode = match2.Groups["value"].ToString();
                    }
                    else if (match2.Groups["key"].ToString() == "Valor:")
                    {
                        objPurchase.mstrValue = match2.Groups["value"].ToString();
                    }
                    else if (match2.Groups["key"].ToString() == "Taxas:")
                    {
                        objPurchase.mstrRates = match2.Groups["value"].ToString();
                    } 
                    else if (match2.Groups["key"].ToString() == "Meio de pagamento:")
                    {
                        objPurchase.mstrPaymentType = match2.Groups["value"].ToString();
                    }
                }
            }
        }

        private string Post(Uri uri, NameValueCollection keyValues)
        {
            return Post(3, uri, keyValues);
        }

        private string Post(int maxRetries, Uri uri, NameValueCollection keyValues)
        {
            DateTime start = DateTime.Now;
            TimeSpan duration = TimeSpan.MaxValue;

            for (int i = 0; i < maxRetries; i++)
            {
                Uri temp = new Uri(uri.AbsoluteUri);
                try
                {
                    string result = string.Empty;

                    System.Diagnostics.Trace.WriteLine("-> " + temp.ToString());
                    Stream response = webMethods.Post(ref temp, ref result, keyValues);

                    duration = DateTime.Now - start;

                    using (StreamReader reader = new StreamReader(response, Encoding.UTF7))
                    {
                        string strContent = reader.ReadToEnd();

                        System.Diagnostics.Trace.WriteLine(duration.ToString() + " - " + temp.ToString());
                        
                        return strContent;
                    }
                }
                catch (Exception excp)
                {
                    System.Diagnostics.Trace.WriteLine(excp.ToString());
                }
            }

            throw new Exception("A conexão foi perdida");
        }
    }

    public class PagSeguroPurchase
    {
        public DateTime mdtDate;
        public string mstrPagSeguroCode;
        public string mReferenceCode;
        public string mstrStatus;
        public string mstrId;
        public string mstrPaymentType;
        public string mstrValue;
        public string mstrRates;
        public bool mblnConfirmed;
    }
}
