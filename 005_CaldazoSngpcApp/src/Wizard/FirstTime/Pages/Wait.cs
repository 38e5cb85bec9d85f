using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App.Properties;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Espera por um trabalho com a ANVISA, ou o erro dele; Voltar (ou Fechar, no erro) leva à
    /// página de onde se veio (Last).
    /// </summary>
    public partial class Wait : FirstTimePageBase
    {
        public enum ImageTypes
        {
            Transfering,
            Error
        }

        public Wait()
        {
            InitializeComponent();

            SetOnBack(page => Last);
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public ImageTypes ImageType
        {
            set { picImage.Image = value == ImageTypes.Error ? Resources.TransferError : Resources.Transfer; }
        }

        public FirstTimePageBase Last { get; set; }

        public override ControlButtons Buttons
        {
            get { return ControlButtons.Cancel; }
        }
    }
}
