// Stand-in for the maker's wizard library Caldazo.Psicotropicos.Wizard (not served by any registry):
// a wizard page that says where the wizard goes from it. Written from its callers in 005 (Wizard/).
using System;

namespace Caldazo.Psicotropicos.Wizard
{
    /// <summary>
    /// Página que diz ao assistente para onde ir: SetOnForward dá a página seguinte (Avançar) e
    /// SetOnBack a anterior (Voltar, Fechar). Uma função que devolve null deixa o assistente na
    /// página (ela mesma já mostrou outra, ou recusou seguir).
    /// </summary>
    public class WizardPageControl : PageCommon
    {
        private Func<PageCommon, WizardPageControl> _onForward;
        private Func<PageCommon, WizardPageControl> _onBack;

        public void SetOnForward(Func<PageCommon, WizardPageControl> onForward)
        {
            _onForward = onForward;
        }

        public void SetOnBack(Func<PageCommon, WizardPageControl> onBack)
        {
            _onBack = onBack;
        }

        /// <summary>
        /// Botões que o assistente mostra com esta página.
        /// </summary>
        public virtual ControlButtons Buttons
        {
            get { return ControlButtons.Default; }
        }

        internal bool HasBack
        {
            get { return _onBack != null; }
        }

        internal WizardPageControl Forward()
        {
            return _onForward == null ? null : _onForward(this);
        }

        internal WizardPageControl Back()
        {
            return _onBack == null ? null : _onBack(this);
        }

        /// <summary>
        /// Chamado cada vez que o assistente passa a mostrar a página.
        /// </summary>
        protected internal virtual void OnPageShown()
        {
        }
    }
}
