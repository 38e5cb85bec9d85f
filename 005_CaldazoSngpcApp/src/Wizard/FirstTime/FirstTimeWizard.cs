/*
 * Runs a first-time setup wizard in a modal dialog. The constructor creates the dialog first and
 * then a controller bound to that same dialog. ShowWizard sets the title, shows a Welcome page
 * linked to the controller, and then blocks until the dialog closes. Dispose releases the dialog.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App.Wizard.FirstTime.Impl;
using Caldazo.Sngpc.App.Wizard.FirstTime.Interfaces;
using Caldazo.Sngpc.App.Wizard.FirstTime.Pages;

namespace Caldazo.Sngpc.App.Wizard.FirstTime
{
    #region FirstTimeWizard

    public class FirstTimeWizard : IDisposable
    {

        public const int OM_DRUGS_AND_CHEMISTRIES = 0;
        public const int OM_DRUGS_ONLY = 1;
        public const int OM_CHEMISTRIES_ONLY = 2;

        private const string _WIZARD_TITLE = "Assistente de Cadastro Inicial";

        private readonly IFirstTimeWizardController _controller;

        private readonly DlgSimpleWizard _dlgWizard;

        #region Constructors

        public FirstTimeWizard()
        {
            _dlgWizard = new DlgSimpleWizard();
        
            // The controller takes the dialog instance, so the dialog has to exist before this
            // line runs.
            _controller = new FirstTimeWizardController(_dlgWizard);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // After this call, ShowWizard can no longer show the dialog.
            _dlgWizard.Dispose();
        }

        #endregion

        #region Public

        public DialogResult ShowWizard()
        {
            _dlgWizard.Text = _WIZARD_TITLE;
            
            var welcome = new Welcome
            {
                Controller = _controller
            };
            // The Welcome page gets its controller before it is displayed.
            _dlgWizard.ShowPage(welcome, false);

            // This call blocks until the user closes the dialog, and its result goes back to the
            // caller.
            return _dlgWizard.ShowDialog();
        }

        #endregion
    }

    #endregion

}
