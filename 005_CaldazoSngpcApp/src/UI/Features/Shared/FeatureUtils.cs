namespace Caldazo.Sngpc.App.UI.Features.Shared
{
    /// <summary>
    /// Passos de interface comuns às funcionalidades de envio.
    /// </summary>
    public static class FeatureUtils
    {
        /// <summary>
        /// Antes de um envio: sem os dados de acesso ao SNGPC preenchidos, pede-os ao usuário;
        /// false quando ele cancela.
        /// </summary>
        public static bool LoginOnSend()
        {
            return Program.IsDrugstoreFormFilled(false, true);
        }
    }
}
