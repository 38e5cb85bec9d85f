namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Chave global ligada na inicialização, depois que a instância única do programa foi
    /// garantida.
    /// </summary>
    public static class SwitchCriticalSection
    {
        public static bool SwitchLock { get; set; }
    }
}
