// Stand-in for the maker's wizard library Caldazo.Psicotropicos.Wizard (not served by any registry):
// the wizard dialog, one page at a time with its buttons. Written from its callers in 005 (Wizard/).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Caldazo.Psicotropicos.Wizard
{
    /// <summary>
    /// Assistente que mostra uma página por vez. Avançar vai à página que a atual dá em
    /// SetOnForward; Voltar à de SetOnBack ou, sem ela, à última página de onde se avançou;
    /// Concluir fecha com OK e Cancelar com Cancel.
    /// </summary>
    public partial class DlgSimpleWizard : Form, IWizardContext
    {
        private readonly Stack<WizardPageControl> _history = new Stack<WizardPageControl>();
        private WizardPageControl _current;

        public DlgSimpleWizard()
        {
            InitializeComponent();
        }

        public void ShowPage(WizardPageControl page, bool backwards)
        {
            // A page change that arrives after the wizard was closed (a background job) is dropped.
            if (IsDisposed)
                return;

            if (backwards)
            {
                if (_history.Count > 0)
                    _history.Pop();
            }
            else if (_current != null && _current != page)
            {
                _history.Push(_current);
            }

            pnlPage.Controls.Clear();
            page.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(page);
            _current = page;

            SetControlButtons(page.Buttons);
            page.OnPageShown();
        }

        public void SetControlButtons(ControlButtons buttons)
        {
            if (IsDisposed)
                return;

            btnBack.Visible = (buttons & ControlButtons.Back) != 0;
            btnBack.Enabled = _current != null && (_current.HasBack || _history.Count > 0);
            btnNext.Visible = (buttons & ControlButtons.Next) != 0;
            btnFinish.Visible = (buttons & ControlButtons.Finish) != 0;
            btnCancel.Visible = (buttons & ControlButtons.Cancel) != 0;
            btnClose.Visible = (buttons & ControlButtons.Close) != 0;
        }

        private void GoBack()
        {
            var target = _current.HasBack ? _current.Back() : (_history.Count > 0 ? _history.Peek() : null);
            if (target != null)
                ShowPage(target, true);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            var target = _current.Forward();
            if (target != null)
                ShowPage(target, false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_current.HasBack || _history.Count > 0)
                GoBack();
            else
                DialogResult = DialogResult.Cancel;
        }
    }
}
