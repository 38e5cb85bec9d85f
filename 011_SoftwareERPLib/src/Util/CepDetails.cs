/*
 * Looks up Brazilian postal-code (CEP) data by posting to external web services and pulling values
 * out of the HTML or XML replies with regular expressions. The HTML lookups all go through the
 * private Post overloads, which retry the shared HttpMethods instance and return the body as a
 * string. CalcCep calls that instance once, without retries, and parses XML instead. LoadSiciliano
 * writes what it finds into the address properties, so those properties hold whatever the most
 * recent successful call on the instance set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Web.Security;
using System.Diagnostics;

namespace SoftwareERP.Lib.Util
{
    public class CepDetails
    {

        public void Load(string strCEP)
        {
            Uri uri = new Uri(string.Format("http://www.buscarcep.com.br/?CEP={0}&formato=xml&chave=BUSCARCEP_API_KEY", strCEP));

            string strPath = string.Empty;

            NameValueCollection keyValues = new NameValueCollection();

            string str = this.Post(uri, keyValues);


            // Singleline lets .* cross line breaks. The named group faixa captures the second cell
            // of the first row with this background colour that follows the introductory text.
            Regex RegEx = new System.Text.RegularExpressions.Regex(@"Utilize o CEP abaixo para enviar correspond.*ncia a  qualquer endere.*o(.*?)\<table.*?\>(.*?)\<tr bgcolor=""\#ECF3F6""\>(.*?)\<td\>(.*?)\<\/td\>(.*?)\<td\>(?<faixa>(.*?))\<\/td\>(.*?)\<\/tr\>(.*?)\<\/table\>", RegexOptions.Singleline);
            Match m = RegEx.Match(str);

            string strData = string.Empty;

            if (m.Success)
            {
                strData = m.Groups["faixa"].ToString();
            }
        }

        private void LoadSiciliano(string strCEP)
        {
            Uri uri = new Uri("http://www.livrariasaraiva.com.br/cesta/cesta.dll/buscacep");

            string strPath = string.Empty;

            NameValueCollection keyValues = new NameValueCollection();

            keyValues["CEP"] = strCEP;

            string str = this.Post(uri, keyValues);

            // [\W\w]+ matches any character and is greedy, so this captures everything from the
            // checked input cell with this fixed value up to the last closing tr in the reply.
            Regex RegEx = new Regex(@"value\=""82820150"" checked\>\<\/td\>(?<endereco>[\W\w]+)\<\/tr\>");

            Match m = RegEx.Match(str);

            if (m.Success)
            {
                string strAux = m.Groups["endereco"].ToString();

                // Only cells whose entire text is letters, whitespace, apostrophes, hyphens or the
                // listed accented vowels match. A cell with any other character, such as a digit,
                // is skipped and does not use up one of the slots below.
                Regex RegExAux = new Regex(@"\>(?<value>[A-Za-z\s\'\-ÁáÉéÍíÓóÚúÜüÂâÊê]*)\<\/td\>");

                int i = 0;

                foreach (Match mAux in RegExAux.Matches(strAux))
                {
                    // Matches fill the slots in order: State, City, Neighborhood, Address. Matches
                    // after the fourth are ignored, and if there are fewer than four, the
                    // remaining properties keep their earlier values.
                    switch (i++)
                    {
                        case 0:
                            this.State = mAux.Groups["value"].ToString();
                            break;
                        case 1:
                            this.City = mAux.Groups["value"].ToString();
                            break;
                        case 2:
                            this.Neighborhood = mAux.Groups["value"].ToString();
                            break;
                        case 3:
                            this.Address = mAux.Groups["value"].ToString();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the city's CEP ranges, taken from the first matching result row, as a flat array
        /// of start/end pairs, with pair i at indexes 2i and 2i+1.
        /// </summary>
        public string[] FaixaCEP(string strCity, string strUF)
        {
            Uri uri = new Uri(@"http://www.buscacep.correios.com.br/servicos/dnec/consultaFaixaCepAction.do");

            string strPath = string.Empty;

            NameValueCollection keyValues = new NameValueCollection();

            keyValues["Localidade"] = strCity;
            keyValues["UF"] = strUF;
            keyValues["cmf"] = "1";
            keyValues["Metodo"] = "listaFaixaCEP";
            keyValues["TipoConsulta"] = "faixaCep";
            keyValues["StartRow"] = "1";
            keyValues["EndRow"] = "10";




            string str = this.Post(uri, keyValues);


            Regex RegEx = new System.Text.RegularExpressions.Regex(string.Format(@" \<tr bgcolor=""#ECF3F6""\>(.*?)\<td\>(.*?)\<\/td\>(.*?)\<td\>(?<faixa>(.*?))\<\/td\>(.*?)\<\/tr\>"), RegexOptions.Singleline);
            Match m = RegEx.Match(str);

            string strData = string.Empty;

            if (m.Success)
            {
                strData = m.Groups["faixa"].ToString();
            }

            // Trace: "01000-000&nbsp;a&nbsp;05999-999" becomes "01000-000a05999-999", the split on
            // 'e' leaves one piece, and that piece yields "01000-000" and "05999-999". If nothing
            // matched, the empty string takes the else branch and the result is two empty strings.
            strData = strData.Replace("&nbsp;", "");

            string[] strCeps = strData.Split('e');

            ArrayList ceps = new ArrayList();

            foreach (string strCep in strCeps)
            {
                // A piece whose only 'a' sits at index 0 falls to the else branch. With several
                // 'a' characters, only the text before the first and the text between the first
                // and second are kept.
                if (strCep.IndexOf("a") > 0)
                {

                    ceps.Add(strCep.Split('a')[0].Trim());
                    ceps.Add(strCep.Split('a')[1].Trim());
                }
                else
                {
                    // A single value is added twice so it forms a range with itself and the
                    // start/end pairing stays aligned.
                    ceps.Add(strCep.Trim());
                    ceps.Add(strCep.Trim());
                }

            }


            return (string[])ceps.ToArray(typeof(string));
        }

        public string City { get; set; }
        public string CityCode { get; set; }
        public string State { get; set; }
        public string StateCode { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string Address { get; set; }
        public string Neighborhood { get; set; }

        private string Post(Uri uri, NameValueCollection keyValues)
        {
            return this.Post(3, uri, keyValues);
        }

        /// <summary>
        /// Each attempt gets a fresh copy of the URI because the call takes it by ref, so nothing
        /// written back can carry into the next try. Exceptions are traced and the loop continues.
        /// The method throws only after every attempt fails, or at once when maxRetries is zero or
        /// less.
        /// </summary>
        private string Post(int maxRetries, Uri uri, NameValueCollection keyValues)
        {

            DateTime begin = DateTime.Now;
            TimeSpan espent = TimeSpan.MaxValue;

            for (int i = 0; i < maxRetries; i++)
            {

                Uri tryURI = new Uri(uri.AbsoluteUri);
                try
                {
                    string strPath = String.Empty;

                    Trace.WriteLine("-> " + tryURI.ToString());

                    Stream doc = webMethods.Post(ref tryURI, ref strPath, keyValues);



                    espent = DateTime.Now - begin;

                    StreamReader sr = new StreamReader(doc, System.Text.Encoding.UTF7);

                    string ret = sr.ReadToEnd();

                    Trace.WriteLine(espent.ToString() + " - " + tryURI.ToString());

                    return ret;

                }
                catch (Exception ex)
                {

                    Trace.WriteLine(ex.ToString());

                }

            }

            throw new System.Exception("A conexão foi perdida");
        }

        /// <summary>
        /// Queries with fixed 10x10x10 dimensions and the caller's values inserted as given. It
        /// returns preco_postal from the first Dados_Postais row with '.' swapped for ',', so
        /// "23.40" becomes "23,40". A reply without that table or row makes an exception propagate.
        /// </summary>
        public string CalcCep(string strCepOrigem, string strCepDestino, string strPeso, string servico_nome)
        {
            Uri uri = new Uri("http://www.correios.com.br/encomendas/precos/calculo.cfm?altura=10&largura=10&comprimento=10&formato=1&cepOrigem=" + strCepOrigem + "&cepDestino=" + strCepDestino + "&peso=" + strPeso + "&resposta=xml&servico=" + servico_nome);

            string strPath = String.Empty;

            NameValueCollection keyValues = new NameValueCollection();

            Stream doc = webMethods.Post(ref uri, ref strPath, keyValues);

            DataSet ds = new DataSet();
            ds.ReadXml(doc);


            return ds.Tables["Dados_Postais"].Rows[0]["preco_postal"].ToString().Replace(".", ",");
        }

        /// <summary>
        /// One HttpMethods instance serves every request made through this object.
        /// </summary>
        private ControlsLib.WebControls.HttpMethods webMethods = new ControlsLib.WebControls.HttpMethods();
    }
}
