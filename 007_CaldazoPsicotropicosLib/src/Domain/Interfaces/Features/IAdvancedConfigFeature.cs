namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    /// <summary>
    /// Admin and user modes switch what the current session may do.
    /// </summary>
    public interface IAdvancedConfigFeature {
        /// <summary>
        /// Displays the config view
        /// </summary>
        void ShowConfig();

        /// <summary>
        /// Switches the user to the administrator mode
        /// </summary>
        void SwitchToAdminMode();

        /// <summary>
        /// Switches the user to the user mode
        /// </summary>
        void SwitchToUserMode();

        /// <summary>
        /// Gets the database directory path
        /// </summary>
        string DatabaseDirPath { get; set; }
    }
}
