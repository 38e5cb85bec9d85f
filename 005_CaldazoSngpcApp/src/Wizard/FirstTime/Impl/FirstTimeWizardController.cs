/*
 * Runs the first-time setup wizard. The constructor fills injected services, builds every page
 * once and wires each page back to this controller, so pages call back here to move between
 * themselves via the wizard context. The controller owns a single model that the pages share.
 * SyncEnterprises shows the wait page, then on a thread-pool thread validates the entered
 * credentials, stores the fetched enterprises in the model and returns to the UI thread to show
 * the selection page. Any failure shows as an error on the same wait page.
 */
using System;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Wizard.Common;
using Caldazo.Sngpc.App.Wizard.FirstTime.Models;
using Caldazo.Sngpc.App.Wizard.FirstTime.Pages;

using IFirstTimeWizardController = Caldazo.Sngpc.App.Wizard.FirstTime.Interfaces.IFirstTimeWizardController;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Impl
{
    /// <summary>
    /// Pages get navigation and shared data from this controller through their Controller property.
    /// </summary>
    internal class FirstTimeWizardController : IFirstTimeWizardController
    {
        private readonly FirstTimeWizardModel _model;
        private readonly IWizardContext _wizardContext;

        /// <summary>
        /// Each page instance is created once in InitializePages and reused on every visit, so its
        /// state carries across navigation.
        /// </summary>
        private DataConfirmation _dataConfirmationPage;
        private EnterpriseSelection _enterpriseSelectionPage;
        private Login _loginPage;
        private Message _messagePage;
        private OperationMode _operationModePage;
        private Wait _waitPage;
        private Welcome _welcomePage;

        /// <summary>
        /// Filled by IoC.I.Solve in the constructor, not by a constructor argument.
        /// </summary>
        [IoC.Attributes.Inject]
        private IInventoryFeature _inventoryFeature;

        [IoC.Attributes.Inject]
        private IExternalAppsService _externalAppsService;

        public FirstTimeWizardController(IWizardContext wizardContext)
        {
            // Injection runs before the argument check, so the injected fields are already set
            // when a null context throws.
            IoC.I.Solve(this); //Resolve our dependencies with all the registered dependencies

            if (wizardContext == null)
            {
                throw new ArgumentNullException("wizardContext");
            }

            _wizardContext = wizardContext;
            // The single model instance is exposed through Model and holds the Email, Password and
            // Enterprises the pages and SyncEnterprises read and write.
            _model = new FirstTimeWizardModel();

            InitializePages();
        }

        /// <summary>
        /// The flag given to ShowPage is true only for Directions.Prior; Next and any other value
        /// pass false.
        /// </summary>
        public void ShowLoginPage(Directions direction = Directions.Next)
        {
            this._wizardContext.ShowPage(this._loginPage, direction == Directions.Prior);
        }

        public void ShowDataConfirmationPage(Directions direction = Directions.Next)
        {
            this._wizardContext.ShowPage(this._dataConfirmationPage, direction == Directions.Prior);
        }

        public void ShowEnterpriseSelectionPage(Directions direction = Directions.Next)
        {
            this._wizardContext.ShowPage(this._enterpriseSelectionPage, direction == Directions.Prior);
        }

        public void ShowOperationModePage(Directions direction = Directions.Next)
        {
            this._wizardContext.ShowPage(this._operationModePage, direction == Directions.Prior);
        }

        public void ShowWelcomePage(Directions direction = Directions.Next)
        {
            this._wizardContext.ShowPage(this._welcomePage, direction == Directions.Prior);
        }

        public FirstTimeWizardModel Model
        {
            get { return this._model; }
        }

        public void OpenContactsOnBrowser()
        {
            _externalAppsService.StartOnBrowser("http://www.suporte-produto.example/sngpc/suporte");
        }

        public void SyncEnterprises()
        {
            // Shown on the calling thread before the background work starts, with the login page
            // set as the wait page's Last.
            ShowWaitPage("Recuperando dados da ANVISA.\r\nEste processo pode levar alguns minutos, por favor, aguarde...",
                         Wait.ImageTypes.Transfering, this._loginPage);

            // Login validation and the fetch run off the UI thread, so any page change inside must
            // be queued through the UI thread service.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                // A holder is created in each work item and used for both the success and error
                // paths below.
                var uiThreadServiceDependency = new DependencyHolder<IUiThreadService>();

                try
                {
                    // Credentials are checked before the fetch. A failed check throws, so it
                    // reaches the user through the same catch path as fetch or network errors.
                    if (CheckLogin(_model.Email, _model.Password))
                    {
                        var webAnvisa = new WebAnvisa();
                        // The model is written from the worker thread before the page change is
                        // queued, so the selection page sees the new list.
                        _model.Enterprises = webAnvisa.GetEnterprises(_model.Email, _model.Password);

                        uiThreadServiceDependency.Dependency.ActionAsync(() =>
                                                                             {
                                                                                 ShowEnterpriseSelectionPage();
                                                                             });
                    }
                    else
                    {
                        throw new InvalidOperationException("Email e/ou senha inválido.");
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including the invalid-login one, is shown on the wait page
                    // with the Error image and the login page as Last. The wizard buttons are then
                    // reduced to Close.
                    uiThreadServiceDependency.Dependency.ActionAsync(() =>
                                                                         {
                                                                             var message =
                                                                                 string.Format(
                                                                                     "Erro ao tentar recuperar dados da ANVISA.\r\n({0})",
                                                                                     e.Message);
                                                                             ShowWaitPage(message, Wait.ImageTypes.Error, _loginPage);

                                                                             this._wizardContext.SetControlButtons(
                                                                                 ControlButtons.Close);
                                                                         });
                }
            });
        }

        /// <summary>
        /// Reuses the single wait page by overwriting its message, image and Last page before
        /// showing it with the flag set to false.
        /// </summary>
        private void ShowWaitPage(string message, Wait.ImageTypes imageTypes, FirstTimePageBase lastPage)
        {
            this._waitPage.Message = message;
            this._waitPage.ImageType = imageTypes;
            this._waitPage.Last = lastPage; 
            this._wizardContext.ShowPage(this._waitPage, false);
        }

        /// <summary>
        /// Succeeds when the lowercased reply contains "ok" anywhere. For example, "OK" becomes
        /// "ok" at index 0, giving true. A reply without those two letters gives -1, so the result
        /// is false.
        /// </summary>
        private bool CheckLogin(string email, string password)
        {
            return new Psicotropicos.Lib.br.gov.anvisa.sngpc.sngpc().ValidarUsuario(email, password)
                       .ToLower()
                       .IndexOf("ok") != -1;
        }

        /// <summary>
        /// Must run before any Show method, because those methods pass these fields to the wizard
        /// context.
        /// </summary>
        private void InitializePages()
        {
            this._dataConfirmationPage = new DataConfirmation();
            this._enterpriseSelectionPage = new EnterpriseSelection();
            this._loginPage = new Login();
            this._messagePage = new Message();
            this._operationModePage = new OperationMode();
            this._waitPage = new Wait();
            this._welcomePage = new Welcome();

            // The chained assignment evaluates right to left, so every page ends up with this
            // controller as its Controller.
            this._dataConfirmationPage.Controller =
                this._enterpriseSelectionPage.Controller =
                this._loginPage.Controller =
                this._messagePage.Controller =
                this._operationModePage.Controller =
                this._waitPage.Controller =
                this._welcomePage.Controller = this;
        }
    }
}
