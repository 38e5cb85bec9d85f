using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Registro
{
    /// <summary>
    /// Aviso mostrado pela Validacao enquanto o software está em demonstração.
    /// </summary>
    public partial class fRegistre : Form
    {
        public fRegistre()
        {
            InitializeComponent();
        }

        public void MostraTelaDeRegistro(int intDiasRestantes, int intDiasDeDemonstracao)
        {
            lblMensagem.Text = String.Format("Este software está em demonstração: restam {0} de {1} dias. Registre-o para continuar a usá-lo depois deste prazo.",
                                             intDiasRestantes, intDiasDeDemonstracao);
            ShowDialog();
        }
    }
}
