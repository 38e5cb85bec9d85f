/*
 * Implements ISendNewMessageView with Windows Forms dialogs: it asks for a date range, shows
 * message boxes and leaves the Anvisa login prompt to FeatureUtils.LoginOnSend. Most calls run
 * their UI through the _ui service, which also supplies the owner form, and one date dialog is
 * shared across calls.
 */
using System;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Movimentations;
using Caldazo.Sngpc.App.Sections;
using Caldazo.Sngpc.App.UI.Features.Shared;

namespace Caldazo.Sngpc.App.UI.Features.Movimentations
{
    [DependencyForSetup(
        typeof(ISendNewMessageView),
        "caldazo.sngpc.release"
    )]
    public class SendNewMessageView : ISendNewMessageView
    {
        public SendNewMessageView()
        {
            I.Solve(this);
        }

        [Inject]
        private IUiThreadService _ui;

        /// <summary>
        /// This dialog lives as long as the view, so every AskForDates call reuses it and sets its
        /// properties again first.
        /// </summary>
        private readonly DlgDateSelection _dlgDateSelection = new DlgDateSelection();

        /// <summary>
        /// Returns true only when the dialog closes with OK. On cancel, both dates come back as
        /// default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public bool AskForDates(out DateTime startDate, out DateTime endDate)
        {
            // Lambdas cannot capture out parameters, so the dialog writes into these locals, which
            // are copied out after _ui.Func returns.
            DateTime internalStartDate = default(DateTime);
            DateTime internalEndDate = default(DateTime);

            bool datesWereSelected = _ui.Func(
                () =>
                {
                    _dlgDateSelection.GetDateFromInternet = true;
                    // Overwrites, on each call, whatever start date the reused dialog kept from
                    // the previous call.
                    _dlgDateSelection.StartDate = TopMessage.SelectLastEndDate();

                    if (_dlgDateSelection.ShowDialog(_ui.MainForm) == DialogResult.OK)
                    {
                        internalStartDate = _dlgDateSelection.StartDate;
                        internalEndDate = _dlgDateSelection.EndDate;

                        return true;
                    }

                    return false;
                }
            );

            startDate = internalStartDate;
            endDate = internalEndDate;

            return datesWereSelected;
        }

        public void ShowSuccess()
        {
            MessageBox.Show(
                "Movimentações marcadas para envio com sucesso.",
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
            );
        }

        public void ShowMessage(string message)
        {
            _ui.Action(
                () => MessageBox.Show(
                    message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                )
            );
        }

        public bool AskForAnvisaLogin()
        {
            return _ui.Func(FeatureUtils.LoginOnSend);
        }
    }
}
