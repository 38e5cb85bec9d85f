// Stand-in for the maker's wizard library Caldazo.Psicotropicos.Wizard (not served by any registry):
// what a wizard offers to the code that drives its pages. Written from its callers in 005 (Wizard/).
namespace Caldazo.Psicotropicos.Wizard
{
    public interface IWizardContext
    {
        /// <summary>
        /// Mostra a página; backwards indica que se está voltando a uma página anterior.
        /// </summary>
        void ShowPage(WizardPageControl page, bool backwards);

        /// <summary>
        /// Troca os botões mostrados com a página atual.
        /// </summary>
        void SetControlButtons(ControlButtons buttons);
    }
}
