using System.Data;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.SubSections
{
    /// <summary>
    /// Controle de cadastro que a DlgInputControlContainer hospeda: insere um registro novo ou
    /// altera o registro de InputDataRow; Save grava e diz se os dados estavam completos.
    /// </summary>
    public class InputControl : UserControl
    {
        public enum InputRoles
        {
            Insert,
            Edit
        }

        public InputRoles InputRole { get; set; }

        public virtual DataRow InputDataRow { get; set; }

        public virtual bool Save()
        {
            return true;
        }
    }
}
