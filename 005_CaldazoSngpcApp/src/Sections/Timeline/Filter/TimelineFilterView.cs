/*
 * Collects the timeline search text and an optional start and end date, and passes them to the
 * section presenter. The presenter must be set before any search runs. Each date picker is enabled
 * only while its check box is ticked. Each picker's value bounds the other, so the start cannot be
 * moved past the end or the end before the start. Pressing Enter in the text box and clicking the
 * button run the same search.
 */
using System;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Timeline.Section;

namespace Caldazo.Sngpc.App.Sections.Timeline.Filter
{
    /// <summary>
    /// Filtro da linha do tempo: texto de pesquisa e datas inicial e final (cada uma só vale
    /// quando marcada).
    /// </summary>
    public partial class TimelineFilterView : UserControl, ITimelineFilterView
    {
        public TimelineFilterView()
        {
            InitializeComponent();

            // Both check boxes start unticked, so the pickers start disabled to match them.
            DisableInitialDate();
            DisableFinalDate();
        }

        /// <summary>
        /// The owning section view assigns this. ExecuteSearch dereferences it, so a search run
        /// before it is set throws NullReferenceException.
        /// </summary>
        internal ITimelineSectionPresenter Presenter { get; set; }

        public void DisableInitialDate()
        {
            dtpInitialDate.Enabled = false;
        }

        public void EnableInitialDate()
        {
            dtpInitialDate.Enabled = true;
        }

        public void DisableFinalDate()
        {
            dtpFinalDate.Enabled = false;
        }

        public void EnableFinalDate()
        {
            dtpFinalDate.Enabled = true;
        }

        /// <summary>
        /// Always asks for page 0, because a new filter changes which rows exist. The search text
        /// is trimmed, and the dates are cut to midnight with .Date.
        /// </summary>
        public void ExecuteSearch()
        {
            // An unchecked date sends the widest bound, which replaces the one searched before.
            Presenter.Refresh(0, txtSearch.Text.Trim(),
                chkInitialDate.Checked ? dtpInitialDate.Value.Date : DateTime.MinValue,
                chkFinalDate.Checked ? dtpFinalDate.Value.Date : DateTime.MaxValue.Date);
        }

        /// <summary>
        /// Called on every change of the final date, so the start picker's upper limit follows it.
        /// </summary>
        public void ChangeInitialDateBoundaries()
        {
            dtpInitialDate.MaxDate = dtpFinalDate.Value;
        }

        /// <summary>
        /// Called on every change of the initial date. For example, picking the 10th as the start
        /// makes the 9th unreachable in the end picker.
        /// </summary>
        public void ChangeFinalDateBoundaries()
        {
            dtpFinalDate.MinDate = dtpInitialDate.Value;
        }

        private void chkInitialDate_CheckedChanged(object sender, EventArgs e)
        {
            if (chkInitialDate.Checked)
                EnableInitialDate();
            else
                DisableInitialDate();
        }

        private void chkFinalDate_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFinalDate.Checked)
                EnableFinalDate();
            else
                DisableFinalDate();
        }

        private void dtpInitialDate_ValueChanged(object sender, EventArgs e)
        {
            ChangeFinalDateBoundaries();
        }

        private void dtpFinalDate_ValueChanged(object sender, EventArgs e)
        {
            ChangeInitialDateBoundaries();
        }

        /// <summary>
        /// Only Enter starts a search; every other key is typed into the box as usual.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ExecuteSearch();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ExecuteSearch();
        }
    }
}
