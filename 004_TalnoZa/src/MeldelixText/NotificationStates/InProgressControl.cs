using System.Windows.Forms;

namespace TalnoZa.MeldelixText.NotificationStates
{
  /// <summary>
  /// Conteúdo da lista enquanto a busca roda.
  /// </summary>
  public partial class InProgressControl : UserControl
  {
    public InProgressControl()
    {
      InitializeComponent();
    }
  }
}
