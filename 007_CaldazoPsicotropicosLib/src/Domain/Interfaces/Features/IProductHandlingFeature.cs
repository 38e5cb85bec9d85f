namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    /// <summary>
    /// Product handling feature; it has no members yet.
    /// </summary>
    public interface IProductHandlingFeature {
    }
}
