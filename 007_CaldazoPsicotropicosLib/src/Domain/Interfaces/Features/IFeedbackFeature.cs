/*
 * Feature contract with a single action that asks for feedback.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    public interface IFeedbackFeature {
        void AskForFeedback();
    }
}
