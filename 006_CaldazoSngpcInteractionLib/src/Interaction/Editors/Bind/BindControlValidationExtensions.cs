/*
 * Adds conditional and required-text rules to a BindControl by wrapping the supplied functions
 * into ordinary Validate rules. Each overload pair differs only in taking a fixed message or a
 * message function. The condition is evaluated at each validation, not when the rule is added, and
 * a false condition makes the rule pass.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind {
    using System;
    using System.Windows.Forms;

    using Utils;

    public static class BindControlValidationExtensions {
        public static BindControl<TControl, TModel> ValidateIf<TControl, TModel>(this BindControl<TControl, TModel> bindControl, Func<bool> condFunc, Func<TControl, bool> valFunc, string errorMessage = "") where TControl : Control {
            bindControl.Validate(x => condFunc() ? valFunc(x) : true, errorMessage);

            return bindControl;
        }

        /// <summary>
        /// Fails when the text read from the control is empty according to TalnoZa.Utils.String.IsEmpty.
        /// </summary>
        public static BindControl<TControl, TModel> Required<TControl, TModel>(this BindControl<TControl, TModel> bindControl, Func<TControl, string> func, string errorMessage = "") where TControl : Control {
            bindControl.Validate(x => !TalnoZa.Utils.String.IsEmpty(func(x)), errorMessage);

            return bindControl;
        }

        /// <summary>
        /// A null errorMessageFunc leaves the failure message empty, because ValidationInfo returns
        /// an empty string for it.
        /// </summary>
        public static BindControl<TControl, TModel> ValidateIf<TControl, TModel>(this BindControl<TControl, TModel> bindControl, Func<bool> condFunc, Func<TControl, bool> valFunc, Func<string> errorMessageFunc = null) where TControl : Control {
            bindControl.Validate(x => condFunc() ? valFunc(x) : true, errorMessageFunc);

            return bindControl;
        }

        public static BindControl<TControl, TModel> Required<TControl, TModel>(this BindControl<TControl, TModel> bindControl, Func<TControl, string> func, Func<string> errorMessageFunc = null) where TControl : Control {
            bindControl.Validate(x => !TalnoZa.Utils.String.IsEmpty(func(x)), errorMessageFunc);

            return bindControl;
        }
    }
}
