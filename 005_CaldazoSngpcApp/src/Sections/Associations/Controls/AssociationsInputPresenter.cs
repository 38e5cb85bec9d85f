/*
 * Drives the association editor by holding a model with the name, the ingredient list and the
 * selected ingredient, and redrawing the view through Refresh. LoadItem replaces the model, so it
 * must run before any other call in an editing session. Before every change that redraws, the
 * typed name is copied into the model so the redraw keeps it. Confirm validates the input, then
 * writes the rename, the removed links and the new links in one queued transaction. Both Confirm
 * and Cancel finish by resetting the model and the view; the view's Reset raises Finished, which
 * closes the editor.
 */
using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Associations.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Utils;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    /// <summary>
    /// Controlador da edição de uma associação (nova ou existente)
    /// </summary>
    public class AssociationsInputPresenter : IAssociationsInputPresenter
    {
        private readonly IAssociationsInputView _view;
        /// <summary>
        /// Not readonly because LoadItem replaces it on every edit. The model given to the
        /// constructor only serves until the first LoadItem.
        /// </summary>
        private IAssociationsInputModel _model;

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="view"></param>
        /// <param name="model"></param>
        public AssociationsInputPresenter(IAssociationsInputView view, IAssociationsInputModel model)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");

            _view = view;
            _model = model;
        }

        /// <summary>
        /// Carregar a associação para edição; sem associação, começa uma nova
        /// </summary>
        /// <param name="selectedItem"></param>
        public void LoadItem(AssociationItem selectedItem)
        {
            // A model built from an existing association carries its id and current links. The
            // empty model has no id, which makes Confirm insert a new association.
            _model = selectedItem != null ? new AssociationsInputModel(selectedItem) : new AssociationsInputModel();
            Refresh();
            _view.FocusOnAssociationName();
        }

        /// <summary>
        /// Gravar a associação com os princípios ativos da lista
        /// </summary>
        /// <returns></returns>
        public bool Confirm()
        {
            // The text box is the source of the name while the user types, so it is read before it
            // is validated.
            _model.AssociationName = _view.AssociationName;

            // A null name becomes "", and a name such as "   " trims to empty, so both are
            // rejected.
            if (string.IsNullOrEmpty((_model.AssociationName ?? "").Trim()))
            {
                _view.ShowMessage("Informe o nome da associação.");
                _view.FocusOnAssociationName();
                return false;
            }

            if (!_model.Items.Any())
            {
                _view.ShowMessage("Insira pelo menos um princípio ativo na associação.");
                return false;
            }

            // These values are copied into locals so the queued lambda works with the values
            // validated here, including the already trimmed name.
            var associationId = _model.AssociationId;
            var name = _model.AssociationName.Trim();
            var items = _model.Items;

            // The rename, the link deletions and the link inserts are enqueued as a single action
            // that receives one shared transaction.
            var queue = new TransactionQueue();
            queue.Enqueue(
               (trans) =>
               {
                   Association association;
                   if (associationId != null)
                   {
                       // The existing association is reloaded inside the transaction and bound to
                       // it before it is renamed.
                       association = Association.SelectById(associationId.Value, trans);
                       association.Transaction = trans;
                       association.Name = name;
                       association.Update();

                       // Os princípios ativos tirados da lista saem da associação.
                       foreach (var rap in association.GetRelAssociationProducts())
                       {
                           // A link survives only if some list item has its Id. Example: links 5,
                           // 7 and 9 are stored, and the list holds items with ids 5 and 9 plus
                           // one new item with a null id. Link 7 is deleted and one new link is
                           // inserted.
                           if (items.Any(x => x.Id == rap.Id))
                               continue;

                           rap.Transaction = trans;
                           rap.Delete();
                       }
                   }
                   else
                   {
                       // The new association is inserted before the loop below, which reads
                       // association.Id for every link.
                       association = new Association { Name = name, Transaction = trans };
                       association.Insert();
                   }

                   // Os inseridos nesta edição ainda não têm o vínculo.
                   foreach (var item in items.Where(x => x.Id == null))
                   {
                       // Each link ties the association to the item's product under the same
                       // transaction. For a new association, every item has a null Id, so all of
                       // them are inserted here.
                       var rap = new RelAssociationProduct
                       {
                           AssociationId = association.Id.Value,
                           ProductId = item.ProductId,
                           Transaction = trans
                       };
                       rap.Insert();
                   }
               }
            );

            WaitThread.Action(() =>
            {
                queue.Execute();
            }, null);

            // The success message shows only after the queue has run. The model is then emptied
            // and its id cleared so nothing from this association carries over. The view's Reset
            // then raises Finished.
            _view.ShowInfo("Associação gravada.");
            _model.Reset();
            _model.AssociationId = null;
            _view.Reset();
            return true;
        }

        /// <summary>
        /// Descartar a edição, se o usuário concordar
        /// </summary>
        public void Cancel()
        {
            // If the user declines, the model and the form stay as they are.
            if (!_view.AskForResetForm())
                return;

            _model.Reset();
            _model.AssociationId = null;
            _view.Reset();
        }

        /// <summary>
        /// Inserir o princípio ativo que o usuário escolher
        /// </summary>
        public void InsertChemistry()
        {
            var item = _view.SelectChemistry();
            if (item == null)
                return;

            // A duplicate ingredient is refused with a message, and the list is left unchanged.
            if (_model.ContainsItem(item))
            {
                _view.ShowMessage("Este princípio ativo já faz parte da associação.");
                return;
            }

            // Refresh writes the model's name back into the text box, so without this copy the
            // name the user typed would be overwritten. The same applies in
            // RemoveSelectedChemistry.
            _model.AssociationName = _view.AssociationName;
            _model.InsertItem(item);
            Refresh();
        }

        /// <summary>
        /// Remover o princípio ativo selecionado
        /// </summary>
        public void RemoveSelectedChemistry()
        {
            // Nothing happens when no ingredient is selected.
            if (_model.SelectedItem == null)
                return;

            _model.AssociationName = _view.AssociationName;
            _model.RemoveItem(_model.SelectedItem);
            Refresh();
        }

        /// <summary>
        /// Mudar o princípio ativo selecionado
        /// </summary>
        /// <param name="item"></param>
        public void ChangeSelectedItem(AssociationChemistryItem item)
        {
            _model.SelectedItem = item;

            // The remove button follows the selection, so it can only be used when an ingredient
            // is selected.
            if (_model.SelectedItem != null)
                _view.EnableRemoveButton();
            else
                _view.DisableRemoveButton();
        }

        /// <summary>
        /// Mostrar o nome e a lista de princípios ativos
        /// </summary>
        public void Refresh()
        {
            _view.AssociationName = _model.AssociationName;
            _view.FillList(_model.Items);
            // Refilling the list drops its selection, so the selection is cleared in the model too
            // and the remove button is disabled.
            ChangeSelectedItem(null);
        }
    }
}
