using System;
using System.Globalization;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Registro
{
    /// <summary>
    /// Tela de registro mostrada pela Validacao quando o período de demonstração acabou: mostra a
    /// chave do software e o endereço onde se retira a senha, e pede a senha. A conferência da
    /// senha com a chave é do fabricante e não existe aqui: nenhuma senha é aceita e a validade
    /// da licença (DataVencimento) nunca é dada.
    /// </summary>
    public partial class fProtecao : Form
    {
        public fProtecao()
        {
            InitializeComponent();
        }

        public DateTime DataVencimento { get; private set; }

        public bool Validar(long lngRegData, long lngChaveSoftware, String strNomeDoArquivoDeConfirmacao, String strUrlRetiradaDeSenha,
                            long lngChaveRegistroManual, String strUrlRenovacao)
        {
            txtChave.Text = lngChaveSoftware.ToString(CultureInfo.InvariantCulture) + "-" + lngRegData.ToString(CultureInfo.InvariantCulture);
            lblRetiradaDeSenha.Text = strUrlRetiradaDeSenha;
            txtSenha.Text = String.Empty;

            if (ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            MessageBox.Show("A senha informada não confere com a chave do software.");
            return false;
        }
    }
}
