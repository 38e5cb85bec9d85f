using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App.Wizard.FirstTime.Interfaces;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Página do assistente de cadastro inicial: passa de uma página a outra pelo controlador, que
    /// também guarda o modelo que as páginas preenchem.
    /// </summary>
    public class FirstTimePageBase : WizardPageControl
    {
        public IFirstTimeWizardController Controller { get; set; }
    }
}
