using System;

namespace Caldazo.Sngpc.App.Notifications
{
    /// <summary>
    /// Aviso de que a ANVISA aceitou as movimentações enviadas na data dada.
    /// </summary>
    public class PopupAccepted : PopupBase
    {
        public PopupAccepted()
        {
            Title = "Movimentações aceitas";
        }

        public DateTime MovimentationDate
        {
            set { Message = string.Format("As movimentações enviadas em {0:dd/MM/yyyy} foram aceitas pela ANVISA.", value); }
        }
    }
}
