/*
 * Connects an InteractionItem to a BindHelper for TModel, casting the item's model to TModel for
 * each initialize, load, save and validity call. After saving into the model, it calls item.Load()
 * on the item.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors {
    using Bind;

    using Items;

    public class BinderInfo<TModel> : IBinderInfo where TModel : class, new() {
        #region Fields

        private readonly BindHelper<TModel> _bindHelper = new BindHelper<TModel>();

        #endregion

        public BindHelper<TModel> BindHelper {
            get { return _bindHelper; }
        }

        void IBinderInfo.LoadModel(InteractionItem item) {
            // A model that is not a TModel makes this cast throw InvalidCastException.
            _bindHelper.Load((TModel) item.GetModel());
        }

        void IBinderInfo.SaveModel(InteractionItem item) {
            _bindHelper.Save((TModel) item.GetModel());

            item.Load();
        }

        #region Methods

        public void Initialize(InteractionItem item) {
            _bindHelper.Initialize((TModel) item.GetModel());
        }

        public bool IsValid(out string errorMessage) {
            return _bindHelper.IsValid(out errorMessage);
        }

        #endregion
    }
}
