// Stand-in for the maker's licence client, Caldazo.Sngpc.App.Validation.Validator (outside code,
// not served by any registry; its licence server can't be had). Written from its callers in 005
// (Program.cs, CallServiceSyncIdleProcess, CurrentConfig, SngpcApi). It ALWAYS refuses: no key,
// customer or licence id makes it pass, so the program stops at the licence check.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Validation
{
    public class Validator
    {
        public enum EnumStatus
        {
            NotRegistered
        }

        private static readonly Validator _instance = new Validator();

        private readonly Dictionary<string, string> _licenseParams = new Dictionary<string, string>();

        private Validator()
        {
            Status = EnumStatus.NotRegistered;
            Email = string.Empty;
        }

        public static Validator Instance
        {
            get { return _instance; }
        }

        public int ProductID { get; set; }

        public int SellerCompanyID { get; set; }

        public Dictionary<string, string> LicenseParams
        {
            get { return _licenseParams; }
        }

        public EnumStatus Status { get; private set; }

        public long CustomerID { get; private set; }

        public long LicenseID { get; private set; }

        public string Email { get; private set; }

        /// <summary>
        /// Refuses the licence of the given product and CNPJ, telling the user why.
        /// </summary>
        public bool RunInitialLicenseValidation()
        {
            Status = EnumStatus.NotRegistered;

            string cnpj;
            _licenseParams.TryGetValue("CNPJ", out cnpj);

            MessageBox.Show(string.Format("Não foi possível validar a licença do produto {0} para o CNPJ '{1}': o servidor de licenças não está disponível.{2}O programa será encerrado.",
                                          ProductID, cnpj, Environment.NewLine),
                            "Licença", MessageBoxButtons.OK, MessageBoxIcon.Stop);

            return false;
        }
    }
}
