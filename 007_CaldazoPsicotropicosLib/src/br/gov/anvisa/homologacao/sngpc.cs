namespace Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao {
    using System.ComponentModel;
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the agency's SNGPC web service in homologation mode (only the operations in use). Its address is
    /// the "Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao.sngpc" key of the program's appSettings.
    /// </summary>
    [WebServiceBinding(Name = "sngpcSoap", Namespace = sngpc.NAMESPACE)]
    public partial class sngpc : SoapHttpClientProtocol {

        public const string NAMESPACE = "http://sngpc.anvisa.gov.br/webservice/";

        public sngpc() {
            this.Url = ConfigurationManager.AppSettings["Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao.sngpc"];
        }

        /// <summary>
        /// Sends a message file with its identification hash; the answer is the service's receipt text.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "EnviaArquivoSNGPC", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string EnviaArquivoSNGPC(string email, string senha, [XmlElement(DataType = "base64Binary")] byte[] arquivo, string hash) {
            object[] results = this.Invoke("EnviaArquivoSNGPC", new object[] { email, senha, arquivo, hash });
            return ((string)(results[0]));
        }

        /// <summary>
        /// Checks the login; the service answers "ok" for a known user.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "ValidarUsuario", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ValidarUsuario(string email, string senha) {
            object[] results = this.Invoke("ValidarUsuario", new object[] { email, senha });
            return ((string)(results[0]));
        }

        /// <summary>
        /// Asks what the service holds of the file sent by the CNPJ with the given hash.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "ConsultaDadosArquivoSNGPC", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ConsultaDadosArquivoSNGPC(string email, string senha, string cnpj, string hash) {
            object[] results = this.Invoke("ConsultaDadosArquivoSNGPC", new object[] { email, senha, cnpj, hash });
            return ((string)(results[0]));
        }
    }

    /// <remarks/>
    public partial class EnviaArquivoSNGPCCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal EnviaArquivoSNGPCCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    public partial class ValidarUsuarioCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ValidarUsuarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    public partial class ConsultaDadosArquivoSNGPCCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ConsultaDadosArquivoSNGPCCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
