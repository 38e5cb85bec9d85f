/*
 * Links the associations view to its model. A refresh stores the page and query in the model,
 * loads the page and shows it, reading the page position back from the model after loading.
 * Changing the selection either shows the item and enables removal or clears the detail and
 * disables it. Removal asks for confirmation, then queues one transaction that deletes the
 * association's product links and then the association. That transaction runs through WaitThread,
 * and the list is refreshed afterwards.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Associations.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Utils;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    /// <summary>
    /// Controlador
    /// </summary>
    public class AssociationsSectionPresenter : IAssociationsSectionPresenter
    {
        private readonly IAssociationsSectionModel _model;
        private readonly IAssociationsSectionView _view;
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="view"></param>
        /// <param name="model"></param>
        public AssociationsSectionPresenter(IAssociationsSectionView view, IAssociationsSectionModel model)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");

            _view = view;
            _model = model;
        }

        /// <summary>
        /// Enviar para a página com a query
        /// </summary>
        /// <param name="page"></param>
        /// <param name="query"></param>
        public void Refresh(int page, string query)
        {
            // The page passed in is only a request; SelectByPage may move it into the valid range.
            _model.CurrentPage = page;
            _model.Query = query;
            Refresh();
        }

        /// <summary>
        /// Atualizar listagem
        /// </summary>
        public void Refresh()
        {
            var items = _model.SelectByPage();
            _view.Fill(items);
            // CurrentPage is read after SelectByPage so the view shows the position the model
            // settled on.
            _view.ShowPage(_model.CurrentPage, _model.PagesCount);
        }

        /// <summary>
        /// Mudar o item selecionado
        /// </summary>
        /// <param name="item"></param>
        public void ChangeSelectionItem(AssociationItem item)
        {
            _model.SelectedItem = item;

            // A null item clears the detail panel and disables removal.
            if (_model.SelectedItem != null)
            {
                _view.ShowItem(_model.SelectedItem);
                _view.EnableRemoveButton();
            }
            else
            {
                _view.ShowEmptyItem();
                _view.DisableRemoveButton();
            }
        }

        /// <summary>
        /// Editar o item selecionado
        /// </summary>
        public void EditSelectedItem()
        {
            // SelectedItem is passed as it stands and can be null.
            _view.EditItem(_model.SelectedItem);
        }

        /// <summary>
        /// Remover o item selecionado
        /// </summary>
        public void RemoveSelectedItem()
        {
            if (_model.SelectedItem != null)
            {
                var result = MessageBox.Show("Deseja remover a associação?", Application.ProductName, MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question);

                if (result == DialogResult.No)
                    return;

                // The id is copied into a local so the queued action captures a value and not the
                // current selection.
                var associationId = _model.SelectedItem.Model.Id;

                var queue = new TransactionQueue();
                queue.Enqueue(
                   (trans) =>
                   {
                       var association = Association.SelectById(associationId, trans);
                       // Setting Transaction makes the later Delete calls run in the same
                       // transaction as the select.
                       association.Transaction = trans;

                       // Product links are deleted before the association they belong to.
                       foreach (var rap in association.GetRelAssociationProducts())
                       {
                           rap.Transaction = trans;

                           rap.Delete();
                       }

                       association.Delete();
                   }
                );

                WaitThread.Action(() =>
                {
                    queue.Execute();
                }, null);

                // The list is reloaded with the same page and query; if the last page is emptied,
                // the model moves CurrentPage back.
                Refresh();
            }
        }
    }
}
