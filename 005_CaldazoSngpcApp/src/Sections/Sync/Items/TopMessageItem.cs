using System.Drawing;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Sections.Sync.Items
{
    /// <summary>
    /// Uma mensagem da lista da seção de transmissão: o modelo lido de TOP_MESSAGE com o título e
    /// a cor do seu estado (ValidationUtils).
    /// </summary>
    public class TopMessageItem
    {
        public TopMessageItem(TopMessageItemModel model)
        {
            Model = model;
        }

        public TopMessageItemModel Model { get; private set; }

        public TopMessageStates State
        {
            get { return ValidationUtils.GetMessageState(Model.Row); }
        }

        public string Title
        {
            get
            {
                string title = null, description = null;
                ValidationUtils.GetValidationText(Model.Row, ref title, ref description);
                return title;
            }
        }

        public Color Color
        {
            get { return ValidationUtils.GetValidationColor(Model.Row); }
        }
    }
}
