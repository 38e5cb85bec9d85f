/*
 * Shows DlgFeedback and emails the answer to support. Only an OK result goes on. The subject
 * follows HasProblem, and the body starts with the CNPJ and company name from CurrentDrugstore,
 * followed by the user's comment.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Maintenance;
using Caldazo.Sngpc.App.Singleton;

namespace Caldazo.Sngpc.App.Domain.Implementation.Features
{
    /// <summary>
    /// Ao fechar o programa, pergunta ao usuário como foi o uso e manda a resposta ao suporte por
    /// e-mail.
    /// </summary>
    public class FeedbackFeature : IFeedbackFeature
    {
        public void AskForFeedback()
        {
            using (var dlg = new DlgFeedback())
            {
                // Close, Escape or closing the window gives Cancel, and nothing is sent.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                var subject = dlg.HasProblem ? "-- Opinião: Problema --" : "-- Opinião: Tudo Certo --";
                var body = string.Format("CNPJ: {0} Empresa: {1}\r\n\r\n{2}",
                                         CurrentDrugstore.Instance.CompanyCNPJ, CurrentDrugstore.Instance.CompanyName, dlg.Comment);

                // A failed send is shown to the user in a warning box and not rethrown, so the
                // caller keeps running.
                try
                {
                    new Maintenance().SendMail(subject, body);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Não foi possível enviar a sua opinião." + Environment.NewLine + ex.Message,
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
