using System.Windows.Forms;

namespace TalnoZa.MeldelixText.NotificationStates
{
  /// <summary>
  /// Conteúdo da lista antes de qualquer busca.
  /// </summary>
  public partial class EmptyControl : UserControl
  {
    public EmptyControl()
    {
      InitializeComponent();
    }
  }
}
