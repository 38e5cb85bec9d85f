/*
 * Sets up validation of stock movements for a date interval. The interval is held here and passed
 * to a new MovimentationsContext, which is initialized before it is returned. Seven context
 * validators are registered, covering registrations, inconsistencies, prescriptions, therapeutic
 * use, ticket sales, and chemical and medicine movements.
 */
using IoC.Attributes;
using System;

using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators;

using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations
{
    /// <summary>
    /// Validador de movimentações.
    /// </summary>
    public class MovimentationsValidator
        : Validator<MovimentationErrorTypes, MovimentationsContext>
    {
        private readonly DateTime _endDate;
        private readonly DateTime _startDate;

        /// <summary>
        /// Inicializa a classe de validação de movimentações.
        /// </summary>
        public MovimentationsValidator(DateTime startDate, DateTime endDate, IWriteableView writeableView)
            : base(writeableView)
        {
            // Solve runs before the dates are stored, so anything it triggers still sees default
            // dates.
            IoC.I.Solve(this);
            _startDate = startDate;
            _endDate = endDate;
        }
        
        protected override MovimentationsContext CreateContext()
        {
            var context = new MovimentationsContext(_startDate, _endDate, WriteableView);
            // Initialize loads stock and movements here, so callers of CreateContext get a context
            // whose lists and dictionaries are already filled.
            context.Initialize();

            return context;
        }
        
        protected override void LoadContextValidators()
        {
            // The validators are registered in this fixed order, and each one is a new instance
            // per call.
            AddContextValidator(new InvalidRegisterMsValidator());
            AddContextValidator(new InconsistenciesValidator());
            AddContextValidator(new PrescriptionValidator());
            AddContextValidator(new InvalidTherapeuticUseValidator());
            AddContextValidator(new TicketSaleValidator());
            AddContextValidator(new ChemistryMovimentationsValidator());
            AddContextValidator(new MedicineMovimentationsValidator());
        }
    }
}
