/*
 * Singleton of feature switches and limits that decide how the application behaves. Callers pick a
 * profile by running LoadCovisaConfig or LoadDefaultConfig, which assign the flags in one pass.
 * The last call wins, and properties can still be set one by one afterwards. Before any preset
 * runs, booleans are false, integers zero, strings null and TimeSpans zero. Only the two RT
 * blocking properties write a trace line, and they do so on every assignment.
 */
using System;
using System.Diagnostics;
using System.Linq;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Psicotropicos.Lib.Configurations {
    /// <summary>
    /// The shared instance comes from SingletonPattern, so every reader sees the flags the last
    /// preset wrote.
    /// </summary>
    public class MainConfig : SingletonPattern<MainConfig> {
        public bool HaveEmployersRegister { get; set; }
        public bool OnlyRtEmployeeChangeData { get; set; }
        public bool RequiredConfirmAllChangeData { get; set; }
        public bool RequiredPasswordToSendXML { get; set; }
        public bool ChangeMainDrugstoreDataBlocked { get; set; }
        public bool LogEnable { get; set; }
        public bool LockChangePreviousMovimentations { get; set; }

        /// <summary>
        /// Each set, including the ones made by both presets, traces the new value.
        /// </summary>
        public bool ChangeRTDataBlocked {
            get { return _changeRtDataBlocked; }
            set {
                Trace.WriteLine(string.Format("ChangeRtDataBlocked={0}", value));
                _changeRtDataBlocked = value;
            }
        }

        /// <summary>
        /// Traced the same way as ChangeRTDataBlocked.
        /// </summary>
        public bool ChangeRTBlocked {
            get { return _changeRtBlocked; }
            set {
                Trace.WriteLine(string.Format("ChangeRtBlocked={0}", value));
                _changeRtBlocked = value;
            }
        }

        /// <summary>
        /// Backing fields of the two traced properties.
        /// </summary>
        bool _changeRtBlocked;
        bool _changeRtDataBlocked;


        public bool ConfigSenderDataBlocked { get; set; }
        public bool UseBook { get; set; }

        /// <summary>
        /// Covisa sets 60 days; the default profile sets 10000 days, about 27 years.
        /// </summary>
        public TimeSpan PasswordExpirationTime { get; set; }

        public bool RequiredManufactureGroupExpiration { get; set; }

        public bool RequiredDosage { get; set; }
        public bool RequeridBackupOnClosing { get; set; }
        public string DemoEmailUser { get; set; }
        public string DemoPasswordUser { get; set; }
        public bool HaveProductionMode { get; set; }
        /// <summary>
        /// Covisa sets 7 days and the default profile 1000.
        /// </summary>
        public int DaysToBlockMovimentationChange { get; set; }
        public bool ShowTicketSaleSection { get; set; }
        public bool LockChangeClock { get; set; }
        public bool LockChangeCustomerSendedData { get; set; }
        /// <summary>
        /// Plain get and set over _mblnRequiredAddSellData, with no extra logic.
        /// </summary>
        public bool RequiredAddSellData {
            get { return _mblnRequiredAddSellData; }
            set { _mblnRequiredAddSellData = value; }
        }

        public bool ExpandedSell { get; set; }
        public bool RequiredStateRecipe { get; set; }
        public bool RequiredPatientAddress { get; set; }
        public bool RequiredBuyerAddress { get; set; }
        public bool ShowPatientAndBuyerOnSell { get; set; }
        public bool RequiredManualSync { get; set; }
        public bool IsChemistriesEnabled { get; set; }
        public bool RequiredValidateAssociations { get; set; }
        public bool RequiredMovReadonlyMode { get; set; }
        public bool RequiredJustifyInAdjusts { get; set; }
        public bool ShowDescriptionInLosts { get; set; }
        public bool AllowChangeOnlyJustificationPreviousAdjust { get; set; }
        public bool ExecuteCovisaIdleProcesses { get; set; }
        public bool NeedsToValidateProductsApproval { get; set; }
        public bool HasMonitorSync { get; set; }
        public bool RequireCovisaImports { get; set; }
        public bool UseBaseLogin { get; set; }

        bool _mblnRequiredAddSellData;

        /// <summary>
        /// Public fields, not properties. Covisa gives SendBlockedToDate one day and the default
        /// profile zero, while both presets give SessionPermissonPassword five minutes.
        /// </summary>
        public TimeSpan SendBlockedToDate = TimeSpan.Zero;
        public TimeSpan SessionPermissonPassword = TimeSpan.Zero;

        /// <summary>
        /// Stricter profile. It turns on required addresses, recipes, dosage, justifications,
        /// read-only movements and the RT-only change rule, and it blocks main drugstore and sender
        /// data. It also disables chemistries and is the only preset that sets the demo
        /// credentials. It leaves ChangeRTDataBlocked and ChangeRTBlocked false, like the default.
        /// </summary>
        public void LoadCovisaConfig() {
            RequireCovisaImports = true;
            HasMonitorSync = true;
            ExecuteCovisaIdleProcesses = false;

            IsChemistriesEnabled = false;
            RequiredManualSync = true;
            ShowPatientAndBuyerOnSell = true;
            UseBook = true;
            HaveEmployersRegister = true;
            UseBaseLogin = false;
            OnlyRtEmployeeChangeData = true;
            RequiredConfirmAllChangeData = true;
            RequiredPasswordToSendXML = true;
            RequiredStateRecipe = true;
            RequiredPatientAddress = true;
            RequiredBuyerAddress = true;
            ChangeMainDrugstoreDataBlocked = true;
            ChangeRTDataBlocked = false;
            ChangeRTBlocked = false;
            ConfigSenderDataBlocked = true;
            PasswordExpirationTime = TimeSpan.FromDays(60);
            RequiredManufactureGroupExpiration = true;
            RequiredAddSellData = true;
            ExpandedSell = true;
            DemoEmailUser = "rt@demo.example";
            DemoPasswordUser = "<demo-password>";
            HaveProductionMode = true;
            RequeridBackupOnClosing = true;
            DaysToBlockMovimentationChange = 7;
            SessionPermissonPassword = TimeSpan.FromMinutes(5);
            ShowTicketSaleSection = false;
            LockChangeClock = true;
            RequiredDosage = true;
            SendBlockedToDate = TimeSpan.FromDays(1);
            LockChangeCustomerSendedData = true;
            LogEnable = true;
            LockChangePreviousMovimentations = true;
            RequiredValidateAssociations = true;
            RequiredMovReadonlyMode = true;
            RequiredJustifyInAdjusts = true;
            ShowDescriptionInLosts = true;
            AllowChangeOnlyJustificationPreviousAdjust = true;
            NeedsToValidateProductsApproval = false;
        }

        /// <summary>
        /// Relaxed profile: most requirements and locks are off, while chemistries and base login
        /// are on. It does not touch DemoEmailUser or DemoPasswordUser, so running it after
        /// LoadCovisaConfig keeps the demo credentials from that call. Settings shared with Covisa
        /// include HasMonitorSync, HaveEmployersRegister and LogEnable set to true, and
        /// ExecuteCovisaIdleProcesses set to false.
        /// </summary>
        public void LoadDefaultConfig() {
            RequireCovisaImports = false;
            HasMonitorSync = true;
            ExecuteCovisaIdleProcesses = false;
            IsChemistriesEnabled = true;
            RequiredManualSync = false;
            ShowPatientAndBuyerOnSell = false;
            UseBook = false;
            HaveEmployersRegister = true;
            UseBaseLogin = true;
            OnlyRtEmployeeChangeData = false;
            RequiredConfirmAllChangeData = false;
            RequiredPasswordToSendXML = false;
            ChangeMainDrugstoreDataBlocked = false;
            RequiredStateRecipe = false;
            RequiredPatientAddress = false;
            RequiredBuyerAddress = false;
            ChangeRTDataBlocked = false;
            ChangeRTBlocked = false;
            ConfigSenderDataBlocked = false;
            PasswordExpirationTime = TimeSpan.FromDays(10000);
            RequiredManufactureGroupExpiration = false;
            ExpandedSell = false;
            RequiredAddSellData = false;
            HaveProductionMode = false;
            RequeridBackupOnClosing = false;
            DaysToBlockMovimentationChange = 1000;
            SessionPermissonPassword = TimeSpan.FromMinutes(5);
            ShowTicketSaleSection = true;
            LockChangeClock = false;
            RequiredDosage = false;
            SendBlockedToDate = TimeSpan.FromDays(0);
            LockChangeCustomerSendedData = false;
            LogEnable = true;
            LockChangePreviousMovimentations = false;
            RequiredValidateAssociations = false;
            RequiredMovReadonlyMode = false;
            RequiredJustifyInAdjusts = false;
            ShowDescriptionInLosts = false;
            AllowChangeOnlyJustificationPreviousAdjust = false;
            NeedsToValidateProductsApproval = false;
        }

        /// <summary>
        /// Goes through every TopMessage from SelectAll and reports whether at least one has
        /// Accepted set; an empty result gives false.
        /// </summary>
        bool TopMessageVerify() {
            return
                TopMessage.SelectAll().Any(objTopMessage => objTopMessage.Accepted);
        }
    }
}
