/*
 * Shows a set of validation errors in a diagnostic view and offers a fix for the one the user
 * picks. RefreshErrorList turns each error into a list item whose Tag holds the error itself.
 * SelectErrorItem later reads that Tag back to build a solution control for the chosen error.
 */
namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
    using Caldazo.Sngpc.App.UI.Features.Validation.Solutions;

    internal class DiagnosticErrorPresenter<TEnum> : IDiagnosticErrorPresenter
        where TEnum : struct
    {
        /// <summary>
        /// Kept as given, not copied, and enumerated again on every RefreshErrorList call, so later
        /// changes to the source show up on the next refresh.
        /// </summary>
        private readonly IEnumerable<ValidationError<TEnum>> _errors;
        private readonly IDiagnosticErrorView _view;

        private readonly ValidationSolutionFactory<TEnum> _solutionFactory =
            new ValidationSolutionFactory<TEnum>();

        public DiagnosticErrorPresenter(
            IDiagnosticErrorView view,
            IEnumerable<ValidationError<TEnum>> errors)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (errors == null)
            {
                throw new ArgumentNullException("errors");
            }

            this._view = view;
            this._errors = errors;
        }

        public void RefreshErrorList()
        {
            // Each item shows the error description with image index 0, and its Tag keeps the
            // error for SelectErrorItem to read back.
            var items = this._errors
                .Select(x => new ListViewItem(x.ErrorDescriptor.Description, 0)
                                 {
                                     Tag = x
                                 })
                .ToArray();

            this._view.ApplyItems(items);
        }

        public void SelectErrorItem(ListViewItem item)
        {
            // A null item means nothing is selected, so the view clears the solution area instead.
            if (item == null)
            {
                this._view.ShowEmptySolution();
                return;
            }

            // The cast assumes the item was built by RefreshErrorList; an item with any other Tag
            // throws InvalidCastException.
            var error = (ValidationError<TEnum>)item.Tag;
            var solutionControl = this._solutionFactory.CreateSolutionControl(error);
            this._view.ShowSolution(error.ErrorDescriptor.Description, solutionControl);
        }
    }
}
