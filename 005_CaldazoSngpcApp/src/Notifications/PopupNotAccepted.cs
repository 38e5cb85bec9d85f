using System;

namespace Caldazo.Sngpc.App.Notifications
{
    /// <summary>
    /// Aviso de que a ANVISA não aceitou as movimentações enviadas na data dada; o link chama
    /// ViewMovimentationsCallback para mostrá-las.
    /// </summary>
    public class PopupNotAccepted : PopupBase
    {
        public PopupNotAccepted()
        {
            Title = "Movimentações não aceitas";
            LinkText = "Ver as movimentações...";
        }

        public DateTime MovimentationDate
        {
            set { Message = string.Format("As movimentações enviadas em {0:dd/MM/yyyy} não foram aceitas pela ANVISA.", value); }
        }

        public EventHandler ViewMovimentationsCallback
        {
            set { LinkCallback = value; }
        }
    }
}
