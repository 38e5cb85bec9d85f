namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    /// <summary>
    /// Marca se a espera por uma conexão recuperada ainda está em andamento.
    /// </summary>
    public class ConnectionMessageHandle
    {
        public bool IsRunning { get; set; }
    }
}
