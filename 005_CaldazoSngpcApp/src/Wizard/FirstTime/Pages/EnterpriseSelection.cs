/*
 * Lets the user pick one of the enterprises held in the model. Forward stores the pick in the
 * model and opens the operation mode page.
 */
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Escolha, entre as empresas que a ANVISA devolveu para o login, da que o programa vai controlar.
    /// </summary>
    public partial class EnterpriseSelection : FirstTimePageBase
    {
        public EnterpriseSelection()
        {
            InitializeComponent();

            SetOnForward(page =>
            {
                // With nothing selected, Forward leaves the model unchanged and opens no page.
                if (lstEnterprises.SelectedItem == null)
                    return null;

                Controller.Model.SelectedEnterprise = (WebAnvisa.EnterpriseStruct)lstEnterprises.SelectedItem;
                Controller.ShowOperationModePage();
                return null;
            });
            SetOnBack(page =>
            {
                Controller.ShowLoginPage(Directions.Prior);
                return null;
            });
        }

        protected override void OnPageShown()
        {
            // The list is rebuilt every time the page is shown, so coming back resets the choice
            // to the first enterprise; a null list gives an empty box.
            lstEnterprises.Items.Clear();
            lstEnterprises.Items.AddRange(Controller.Model.Enterprises ?? new WebAnvisa.EnterpriseStruct[0]);
            if (lstEnterprises.Items.Count > 0)
                lstEnterprises.SelectedIndex = 0;
        }
    }
}
