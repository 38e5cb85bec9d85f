using System.Windows.Forms;

namespace TalnoZa.MeldelixText.NotificationStates
{
  /// <summary>
  /// Conteúdo da lista quando a busca não encontra itens.
  /// </summary>
  public partial class NoItemsResultsControl : UserControl
  {
    public NoItemsResultsControl()
    {
      InitializeComponent();
    }
  }
}
