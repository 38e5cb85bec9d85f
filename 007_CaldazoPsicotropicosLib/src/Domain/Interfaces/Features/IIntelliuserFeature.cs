/*
 * Feature contract with a single call that shows advanced configuration.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    public interface IIntelliuserFeature {
        void ShowAdvancedConfig();
    }
}
