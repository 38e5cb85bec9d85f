using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Registro
{
    /// <summary>
    /// Aviso mostrado pela Validacao quando restam 15 dias ou menos de licença.
    /// </summary>
    public partial class fVencimento : Form
    {
        public fVencimento()
        {
            InitializeComponent();
        }

        public void Inicializar(int intDiasRestantes, String strUrlRenovacao)
        {
            lblMensagem.Text = String.Format("A licença deste software vence em {0} dia(s). Renove-a no endereço:", intDiasRestantes);
            lblRenovacao.Text = strUrlRenovacao;
        }
    }
}
