/*
 * Sends an XML movement file to the ANVISA service. Send hashes the XML as ISO-8859-1 through
 * IAnvisaService, submits it with the caller's email and password, and keeps the reply in Response
 * with a status header in front of it. A failure of the submission reaches the caller wrapped in
 * AnvisaOutOfRangeException.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class XmlNotification : INotification
    {
        #region Members

        public const string USER_AGENT = "iToolsPsico1.0";
        private readonly string _email;
        private readonly string _password;
        private readonly string _xml;
        /// <summary>
        /// Null until a Send succeeds; a failed submission leaves the previous value in place.
        /// </summary>
        private string _response;
        [Inject]
        private IAnvisaService _anvisaService;
        #endregion

        #region Constructors
        public XmlNotification(string email, string password, string xml)
        {
            // Runs before the fields are assigned; _anvisaService must be non-null by the time
            // Send is called, because Send dereferences it without a check.
            IoC.I.Solve(this);

            this._email = email;
            this._password = password;
            this._xml = xml;
        }
        #endregion

        #region Properties
        public string Response
        {
            get { return _response; }
        }
        #endregion

        #region Methods

        public void Send()
        {
            var mobjSb = new StringBuilder("Status de Envio de Arquivo:\r\n\r\n");
            // Computed outside the try, so a failure here propagates as is rather than as
            // AnvisaOutOfRangeException.
            var hash = _anvisaService.GenerateHash(this._xml, Encoding.GetEncoding("ISO-8859-1"));
            try
            {
                _response = _anvisaService.SendMovimentations(
                        _email,
                        _password,
                        _xml,
                        hash
                    );

                mobjSb.Append(_response);
                // Example: a reply "OK" yields "Status de Envio de Arquivo:" followed by two CRLF
                // pairs and then "OK".
                _response = mobjSb.ToString();
            }
            catch (Exception e)
            {
                throw new AnvisaOutOfRangeException(e);
            }
        }

        public void SendBackup()
        {
            var anvisa = new sngpc();
            var mobjSb = new StringBuilder();
            mobjSb.Append("Status de Envio de Arquivo:").Append("\r\n").Append("\r\n");
            var hash = _anvisaService.GenerateHash(this._xml, Encoding.GetEncoding("ISO-8859-1"));
            mobjSb.Append(_response);
            _response = mobjSb.ToString();
        }

        #endregion

        #region Inner Classes

        public class TrustAllCertificatePolicy : System.Net.ICertificatePolicy
        {
            public TrustAllCertificatePolicy() {}

            public bool CheckValidationResult(
                System.Net.ServicePoint sp,
                X509Certificate cert,
                System.Net.WebRequest req,
                int problem)
            {
                // Accepts a certificate only when the reported problem code is 0, meaning no
                // validation problem; any nonzero code rejects it.
                return problem == 0;
            }
        }

        #endregion
    }
}
