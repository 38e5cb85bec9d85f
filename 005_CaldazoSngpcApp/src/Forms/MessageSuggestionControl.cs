using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Forms
{
    /// <summary>
    /// Sugestão em texto para um erro da ANVISA.
    /// </summary>
    public partial class MessageSuggestionControl : UserControl
    {
        public MessageSuggestionControl()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }
    }
}
