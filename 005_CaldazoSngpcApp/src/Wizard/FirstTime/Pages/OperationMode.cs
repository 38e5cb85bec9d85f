/*
 * Reads the three radio buttons into the model's operation mode on Forward, then opens the data
 * confirmation page; Back returns to enterprise selection.
 */
using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// O que a drogaria movimenta: medicamentos, insumos ou os dois (FirstTimeWizard.OM_*).
    /// </summary>
    public partial class OperationMode : FirstTimePageBase
    {
        public OperationMode()
        {
            InitializeComponent();

            SetOnForward(page =>
            {
                // Any state other than the two single-kind buttons maps to both kinds, the same
                // option the designer checks by default.
                Controller.Model.OperationMode = rdbDrugsOnly.Checked ? FirstTimeWizard.OM_DRUGS_ONLY
                    : rdbChemistriesOnly.Checked ? FirstTimeWizard.OM_CHEMISTRIES_ONLY
                    : FirstTimeWizard.OM_DRUGS_AND_CHEMISTRIES;
                Controller.ShowDataConfirmationPage();
                return null;
            });
            SetOnBack(page =>
            {
                Controller.ShowEnterpriseSelectionPage(Directions.Prior);
                return null;
            });
        }
    }
}
