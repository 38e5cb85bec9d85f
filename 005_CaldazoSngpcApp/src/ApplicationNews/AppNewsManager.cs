/*
 * Asks an Updater whether there is news for the "caldazo.psicotropicos" application and, if so,
 * shows it in a modal dialog.
 */
namespace Caldazo.Sngpc.App.ApplicationNews
{
    using Caldazo.Sngpc.App.Messages;
    using Caldazo.Sngpc.App.Update;
    using System;

    public class AppNewsManager
    {
        public void VerifyNews()
        {
            try
            {
                Updater updater = new Updater();
                // The check uses the InfoKey from the shared UpdateConfiguration instance.
                if (updater.HaveApplicationNews("caldazo.psicotropicos", UpdateConfiguration.Instance.InfoKey))
                {
                    new DlgAppNews { AppNamespace = "caldazo.psicotropicos" }.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                MessageProvider.Instance.ShowMessage(MessageIcon.Warning, exception, "Erro ao tentar verificar se há noticias no site.\r\nO Erro está descrito a seguir: " + exception.Message);
            }
        }
    }
}
