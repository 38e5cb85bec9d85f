namespace Caldazo.Sngpc.App.Backup
{
    using System;
    using System.Collections.Specialized;

    /// <summary>
    /// Backup provider contract; disposable, so the owner must dispose it once backups and restores
    /// are done.
    /// </summary>
    public interface IBackupProvider : IDisposable
    {
        #region Propriedades

        /// <summary>
        /// Intervalo de backup
        /// </summary>
        TimeSpan Interval { get; }

        /// <summary>
        /// Executar backup assim que possível
        /// </summary>
        bool DoBackupAtStartup { get; }

        /// <summary>
        /// Se o provedor necessita que a aplicação seja reiniciada após o restore
        /// </summary>
        bool RequireRestart { get; }

        /// <summary>
        /// Se o backup necessita de restauração inicial
        /// </summary>
        bool NeedsInitialRestore { get; }

        #endregion

        #region Métodos

        /// <summary>
        /// Executa a restauração inicial
        /// </summary>
        /// <remarks>
        /// Caso o provedor não necessite de restauração inicial, retornar TRUE.
        /// </remarks>
        /// <returns>Um valor booleano que indica se todos os restores foram bem sucedidos</returns>
        bool InitialRestore();

        /// <summary>
        /// Executa a restauração pelo usuário.
        /// </summary>
        void DoUserRestore();

        /// <summary>
        /// Restaura um arquivo.
        /// </summary>
        /// <param name="fileName">Nome do arquivo de backup.</param>
        /// <returns>Verdadeiro caso a operação seja bem sucedida.</returns>
        bool Restore(string fileName);

        /// <summary>
        /// Executa o backup dos arquivos listados em background, utilizando as configurações de programação.
        /// </summary>
        /// 
        /// <param name="fileNames">
        /// Lista de caminhos para backup.
        /// </param>
        bool Backup(string[] fileNames);

        /// <summary>
        /// Executa o backup dos arquivos listados imediatamente.
        /// </summary>
        /// 
        /// <param name="fileNames">
        /// Lista de caminhos para backup.
        /// </param>
        /// 
        /// <param name="parms">
        /// Parâmetros do backup.
        /// </param>
        bool BackupNow(string[] fileNames, NameValueCollection parms);

        #endregion
    }
}
