using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Sngpc.App.Utils
{
    public static class WaitThread
    {
        /// <summary>
        /// A janela de progresso em uso, quando há uma; os backups e cópias informam o andamento
        /// nela.
        /// </summary>
        public static IProgressView CurrentProgressView { get; set; }
    }
}
