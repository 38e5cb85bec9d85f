namespace TalnoZa.MeldelixText.Data.TextBox
{
    using System;

    public partial class DataLockerFactory
    {
        /// <summary>
        /// Trava mantida enquanto uma consulta das caixas de texto roda; liberada no Dispose.
        /// </summary>
        public interface IDataLocker : IDisposable
        {
        }
    }
}
