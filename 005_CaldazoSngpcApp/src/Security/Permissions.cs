/*
 * Gates data-changing operations by combining MainConfig flags with the logged employee's rights,
 * and checks the system clock against a persisted last-access time. VerifyPermissionChangeData can
 * show an error or prompt for a master password, and keeps the confirmation time in static state
 * shared for the whole process. VerifyClock calls UpdateClock first, so mdtValidClock reflects the
 * stored last access before it is compared.
 */
using System;

using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Security.Passwords;
using Caldazo.Sngpc.App.Singleton;
using System.Windows.Forms;
using Version = Caldazo.Psicotropicos.Lib.DataObjects.Version;

namespace Caldazo.Sngpc.App.Security
{
    internal class Permissions
    {
        /// <summary>
        /// Starts ten years back, so the first check after startup finds the session expired unless
        /// the configured window is longer than that.
        /// </summary>
        private static DateTime mdtLastPasswordConfirmed = DateTime.Now.AddYears(-10);
        private static DateTime mdtValidClock = DateTime.Now;
        private static int mintUpdateClockCunter = 5;

        internal static bool VerifyPermissionChangeData()
        {
            if (SingletonPattern<MainConfig>.Instance.OnlyRtEmployeeChangeData && !SingletonPattern<LoggedEmployee>.Instance.CanChangeData)
            {
                MessageBox.Show("O usuário logado não é o RT do estabelecimento. Somente o RT tem permissão para essa operação.",
                        "Permissão negada", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // With a 15-minute window and a confirmation at 10:00, calls pass until 10:15; after
            // that the dialog is shown again.
            if (SingletonPattern<MainConfig>.Instance.RequiredConfirmAllChangeData &&
                    (mdtLastPasswordConfirmed.Add(SingletonPattern<MainConfig>.Instance.SessionPermissonPassword)
                        < DateTime.Now))
            {
                using (DlgMasterPassword dlg = new DlgMasterPassword())
                    if (dlg.ShowDialog(FrmMain.MainForm) != DialogResult.OK)
                        return false;

                // Stamped only after OK; a cancelled dialog keeps the old time, so the next call
                // prompts again.
                mdtLastPasswordConfirmed = DateTime.Now;
            }

            return true;
        }

        internal static bool VerifyPermissionChangeMainDrugstoreData(long lngCompanyID)
        {
            // Denies only when the target is the current drugstore and the employee lacks the
            // right; other company IDs always pass.
            if ((SingletonPattern<MainConfig>.Instance.ChangeMainDrugstoreDataBlocked) &&
                (CurrentDrugstore.Instance.CompanyID == lngCompanyID) &&
                (!SingletonPattern<LoggedEmployee>.Instance.CanChangeMainDrugstoreData))
                return false;

            return true;
        }

        internal static bool VerifyPermissionChangeRTData(long lngEmployeeID)
        {
            if ((SingletonPattern<MainConfig>.Instance.ChangeRTDataBlocked) &&
                (CurrentDrugstore.Instance.RtEmployeeID == lngEmployeeID) &&
                (!SingletonPattern<LoggedEmployee>.Instance.CanChangeRTData))
                return false;

            return true;
        }

        internal static bool VerifyPermissionChangeRT()
        {
            if ((SingletonPattern<MainConfig>.Instance.ChangeRTBlocked) &&
                (!SingletonPattern<LoggedEmployee>.Instance.CanChangeRTData))
                return false;

            return true;
        }

        internal static void UpdateClock()
        {
            DateTime dt = Version.LastAccess;

            // Example: stored 12:00 with the clock at 11:30 leaves the stored value alone and sets
            // mdtValidClock to 12:00, which VerifyClock then rejects.
            if (DateTime.Now > dt)
            {
                Version.LastAccess = DateTime.Now;
                mdtValidClock = DateTime.Now;
            }
            else
            {
                mdtValidClock = dt;
            }
        }
        internal static bool VerifyClock()
        {
            UpdateClock();

            if (SingletonPattern<MainConfig>.Instance.LockChangeClock)
            {
                // A clock exactly equal to mdtValidClock still passes.
                if (DateTime.Now < mdtValidClock)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
