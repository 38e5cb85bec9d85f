/*
 * Controller contract for the first-time wizard: it shows the login, data confirmation, enterprise
 * selection, operation mode and welcome pages, exposes the model, syncs enterprises and opens
 * contacts in a browser.
 */
using Caldazo.Sngpc.App.Wizard.Common;
using Caldazo.Sngpc.App.Wizard.FirstTime.Models;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Interfaces
{
    public interface IFirstTimeWizardController
    {
        /// <summary>
        /// Each Show method defaults to Directions.Next when no direction is given.
        /// </summary>
        void ShowLoginPage(Directions direction = Directions.Next);

        void ShowDataConfirmationPage(Directions direction = Directions.Next);

        void ShowEnterpriseSelectionPage(Directions direction = Directions.Next);

        void ShowOperationModePage(Directions direction = Directions.Next);

        void ShowWelcomePage(Directions direction = Directions.Next);

        FirstTimeWizardModel Model { get; }

        void SyncEnterprises();

        void OpenContactsOnBrowser();
    }
}
