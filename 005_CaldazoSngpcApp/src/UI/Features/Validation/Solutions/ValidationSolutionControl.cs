using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Validation.Solutions
{
    /// <summary>
    /// Base dos controles de solução de um tipo de erro de validação (marcados com
    /// ValidationSolutionAttribute e achados pela ValidationSolutionFactory). LoadError recebe o
    /// ValidationError&lt;TEnum&gt; a mostrar; cada solução o lê com o seu tipo de erro.
    /// </summary>
    public partial class ValidationSolutionControl : UserControl
    {
        public ValidationSolutionControl()
        {
            InitializeComponent();
        }

        public virtual void LoadError(object validationError)
        {
        }
    }
}
