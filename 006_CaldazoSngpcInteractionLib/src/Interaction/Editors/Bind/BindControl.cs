/*
 * Binds one WinForms control to a model through three optional callbacks, which Initialize, Load
 * and Save run with the control and the model, plus an ordered list of validation rules. Setup is
 * fluent: OnInitialize, OnLoad, OnSave and the rule-adding Validate overloads each return this
 * instance. Setting a callback again replaces the earlier one, while each rule-adding Validate
 * call appends a rule. Validate(out) checks the rules in the order they were added, stops at the
 * first failure, reports its message and moves focus to the control.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class BindControl<TControl, TModel> : IBindControlAccess<TModel> where TControl : Control {
        #region Nested Types

        /// <summary>
        /// Pairs a rule with a message function that runs only when ErrorMessageFunc is read after
        /// a failure, so the message can reflect state at that moment. A null message function
        /// yields an empty string.
        /// </summary>
        private class ValidationInfo {
            private readonly Func<string> _errorMessageFunc;
            private readonly Func<TControl, bool> _validationFunc;

            public ValidationInfo(Func<TControl, bool> validationFunc, Func<string> errorMessageFunc) {
                if (validationFunc == null) {
                    throw new ArgumentNullException("validationFunc");
                }

                _validationFunc = validationFunc;
                _errorMessageFunc = errorMessageFunc;
            }

            #region Properties

            public string ErrorMessageFunc {
                get {
                    if (_errorMessageFunc == null) {
                        return string.Empty;
                    }

                    return _errorMessageFunc();
                }
            }

            #endregion

            #region Methods

            public bool IsValid(TControl control) {
                return _validationFunc(control);
            }

            #endregion
        }

        #endregion Nested Types

        #region Fields

        private readonly TControl _control;
        private readonly List<ValidationInfo> _validationInfoList = new List<ValidationInfo>();

        private Action<TControl, TModel> _onInitializeAction;
        private Action<TControl, TModel> _onLoadAction;
        private Action<TControl, TModel> _onSaveAction;

        #endregion

        #region Constructors

        public BindControl(TControl control) {
            if (control == null) {
                throw new ArgumentNullException("control");
            }

            _control = control;
        }

        #endregion Constructors

        #region IBindControlAccess<TModel> Members

        public void Load(TModel model) {
            if (_onLoadAction != null) {
                _onLoadAction(_control, model);
            }
        }

        public void Initialize(TModel model) {
            if (_onInitializeAction != null) {
                _onInitializeAction(_control, model);
            }
        }

        public void Save(TModel model) {
            if (_onSaveAction != null) {
                _onSaveAction(_control, model);
            }
        }

        public bool Validate(out string errorMessage) {
            errorMessage = "";

            ValidationInfo errorControl = null;

            try {
                // FirstOrDefault stops at the first rule that returns false, so later rules do not
                // run. A null result means every rule passed or none were added.
                errorControl = _validationInfoList.FirstOrDefault(x => !x.IsValid(_control));
            }
            catch (Exception e) {
                // A rule that throws counts as a failure: a substitute entry carries the exception
                // message after a fixed prefix, so the error reaches the caller as a message
                // instead of propagating.
                errorControl = new ValidationInfo(control => false, () => "Erro de Validação: " + e.Message);
            }

            if (errorControl != null) {
                errorMessage = errorControl.ErrorMessageFunc;

                // Puts the user on the control that failed so the value can be corrected.
                _control.Focus();
                _control.Select();

                return false;
            }

            return true;
        }

        #endregion IBindControlAccess<TModel> Members

        #region Methods

        public BindControl<TControl, TModel> OnInitialize(Action<TControl, TModel> action) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            _onInitializeAction = action;
            return this;
        }

        public BindControl<TControl, TModel> OnLoad(Action<TControl, TModel> action) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            _onLoadAction = action;
            return this;
        }

        public BindControl<TControl, TModel> OnSave(Action<TControl, TModel> action) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            _onSaveAction = action;
            return this;
        }

        public BindControl<TControl, TModel> Validate(Func<TControl, bool> func, string errorMessage = "") {
            // The string is wrapped in a function so both overloads store rules the same way; the
            // empty default gives an empty message.
            var internalErrorMessage = errorMessage;

            return Validate(func, () => internalErrorMessage);
        }

        /// <summary>
        /// A null func is rejected by ValidationInfo's constructor with ArgumentNullException,
        /// while a null errorMessageFunc is allowed.
        /// </summary>
        public BindControl<TControl, TModel> Validate(Func<TControl, bool> func, Func<string> errorMessageFunc) {
            _validationInfoList.Add(new ValidationInfo(func, errorMessageFunc));
            return this;
        }

        #endregion Methods
    }
}
