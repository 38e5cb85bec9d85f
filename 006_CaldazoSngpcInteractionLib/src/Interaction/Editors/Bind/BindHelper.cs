/*
 * Keeps an ordered list of control-to-model bindings and passes each model operation to all of
 * them in registration order. Bind registers a new binding and returns it so the caller can
 * configure it. Validation stops at the first binding that fails and reports only that binding's
 * message.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind
{
    public class BindHelper<TModel> where TModel : new()
    {
        private readonly List<IBindControlAccess<TModel>> _bindControlList = new List<IBindControlAccess<TModel>>();

        public BindControl<TControl, TModel> Bind<TControl>(TControl control) where TControl : Control
        {
            var bindControl = new BindControl<TControl, TModel>(control);
            _bindControlList.Add(bindControl);

            return bindControl;
        }

        public void Load(TModel model)
        {
            foreach (var item in _bindControlList)
            {
                item.Load(model);
            }
        }

        public void Initialize(TModel model)
        {
            foreach (var item in _bindControlList)
            {
                item.Initialize(model);
            }
        }

        internal void Save(TModel model)
        {
            foreach (var item in _bindControlList)
            {
                item.Save(model);
            }
        }

        /// <summary>
        /// Returns true with an empty message when every binding passes, including when none are
        /// registered.
        /// </summary>
        internal bool IsValid(out string errorMessage)
        {
            errorMessage = "";
            foreach (var item in _bindControlList)
            {
                var err = "";
                if (!item.Validate(out err))
                {
                    errorMessage = err;
                    return false;
                }
            }

            return true;
        }
    }
}
