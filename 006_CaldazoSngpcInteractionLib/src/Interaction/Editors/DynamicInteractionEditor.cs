namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors {
    using System.Windows.Forms;

    using Items;

    using Queues;

    /// <summary>
    /// Inline editor that a DynamicInteractionQueue lays over the item being edited. A subclass binds
    /// its controls through CreateBinder; Enter commits the item and Escape closes the editor.
    /// </summary>
    public partial class DynamicInteractionEditor : UserControl {
        #region Fields

        private IBinderInfo _binderInfo;
        private DynamicInteractionQueue _parentQueue;

        #endregion

        #region Constructors

        public DynamicInteractionEditor() {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The binder made last is the one the editor loads, checks and saves.
        /// </summary>
        protected BinderInfo<TModel> CreateBinder<TModel>() where TModel : class, new() {
            var binderInfo = new BinderInfo<TModel>();
            _binderInfo = binderInfo;

            return binderInfo;
        }

        /// <summary>
        /// Called by the queue once the editor is shown over the item, so Parent is the queue.
        /// </summary>
        public void LoadItemForEdit(InteractionItem item) {
            _parentQueue = Parent as DynamicInteractionQueue;

            if (_binderInfo != null) {
                _binderInfo.Initialize(item);
                _binderInfo.LoadModel(item);
            }
        }

        /// <summary>
        /// Returns false, and keeps the editor open, when a binding is not valid. A committed item is
        /// no longer empty.
        /// </summary>
        public bool CommitEditedItem(DynamicInteractionItem item) {
            if (_binderInfo != null) {
                string errorMessage;

                if (!_binderInfo.IsValid(out errorMessage)) {
                    MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            item.ClearEmpty();

            if (_binderInfo != null) {
                _binderInfo.SaveModel(item);
            }

            return true;
        }

        public void ClearParent(DynamicInteractionQueue queue) {
            if (_parentQueue == queue) {
                _parentQueue = null;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (_parentQueue != null) {
                switch (keyData) {
                    case Keys.Return:
                        _parentQueue.CommitSelectedItem();
                        return true;
                    case Keys.Escape:
                        _parentQueue.CloseEditor();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion Methods
    }
}
