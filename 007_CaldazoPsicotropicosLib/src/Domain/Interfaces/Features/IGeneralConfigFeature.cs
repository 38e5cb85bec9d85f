namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    /// <summary>
    /// Entry point for the feature options form.
    /// </summary>
    public interface IGeneralConfigFeature {
        /// <summary>
        /// Displays the features options form
        /// </summary>
        void ShowFeaturesOptions();
    }
}
