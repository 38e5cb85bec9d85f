/*
 * Shows the user the result of a sent message's validation. It clears a grid cache, looks up the
 * message by its hash, and then, on the UI thread, shows an accepted or a not-accepted popup that
 * carries the message's send date. The not-accepted popup gets a callback that opens that
 * message's view. The injected UI thread service is filled in by the constructor.
 */
using System.Linq;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Sngpc.App.Notifications;

namespace Caldazo.Sngpc.App.UI.Services.Synchronizer
{
    [DependencyForSetupAttribute(typeof(ISngpcSynchronizerView), "caldazo.sngpc.release")]
    public class SngpcSynchronizerView : ISngpcSynchronizerView
    {
        [Inject]
        private Psicotropicos.Lib.Domain.Interfaces.Services.IUiThreadService _ui;

        public SngpcSynchronizerView()
        {
            // Field injection fills _ui here, so the constructor must run before MessageValidated
            // uses the service.
            IoC.I.Solve(this);
        }

        public void MessageValidated(string hash, bool accepted)
        {
            ViewMedicine.ResetSelectToGridViewCache();
            // First throws if no stored message matches the hash, so a hash that was never saved
            // stops the method before any popup is built.
            TopMessage message = TopMessage.SelectByHash(hash).First();
            // The popup is created and shown inside the action handed to the UI thread service;
            // the lookup above stays on the calling thread.
            _ui.ActionAsync(() =>
                            {
                                PopupBase popupBase;
                                if (accepted)
                                {
                                    popupBase = new PopupAccepted { MovimentationDate = message.SendDate };
                                }
                                else
                                {
                                    popupBase = new PopupNotAccepted
                                                {
                                                    ViewMovimentationsCallback = (sender, args) =>
                                                                                 {
                                                                                     // The callback captures the hash, so "view
                                                                                     // movimentations" opens the same message that failed
                                                                                     // validation.
                                                                                     FrmMain.ShowTopMessage(hash);
                                                                                 },
                                                    MovimentationDate = message.SendDate
                                                };
                                }
                                popupBase.Show();
                            });
        }
    }
}
