namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Acompanha a importação do inventário da ANVISA como o envio: cada passo numa linha; em caso de erro, o ícone de erro.
    /// </summary>
    public class DlgImportInventory : DlgExportInventory
    {
        public DlgImportInventory()
        {
            Name = "DlgImportInventory";
            Text = "Importação do inventário";
        }

        public void WriteLine(string line)
        {
            WriteConsole(line);
        }
    }
}
