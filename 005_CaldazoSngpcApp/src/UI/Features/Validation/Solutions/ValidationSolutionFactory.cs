/*
 * Builds a lookup from values of the enum TEnum to solution controls, then hands out the control
 * for a given validation error. Construction scans the executing assembly by reflection for
 * subclasses of ValidationSolutionControl whose namespace starts with that class's namespace and
 * that carry ValidationSolutionAttribute. Only attributes whose ErrorType is a TEnum count; each
 * such class is instantiated once and mapped. CreateSolutionControl looks up the error's type,
 * loads the error into that stored control and returns it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Sngpc.App.UI.Features.Validation.Solutions.Attributes;

#endregion

namespace Caldazo.Sngpc.App.UI.Features.Validation.Solutions
{
    /// <summary>
    ///     Factory que fabrica controles de soluções de validação
    /// </summary>
    public class ValidationSolutionFactory<TEnum> where TEnum: struct
    {
        /// <summary>
        /// Holds one control instance per enum value, created during construction and reused for
        /// every later request.
        /// </summary>
        private readonly Dictionary<TEnum, ValidationSolutionControl> _solutionControls = new Dictionary<TEnum, ValidationSolutionControl>();

        public ValidationSolutionFactory()
        {
            // TEnum is constrained only to struct, so the enum requirement is checked at runtime,
            // before any scanning.
            if (!typeof (TEnum).IsEnum) throw new ArgumentNullException("enumType deve ser um enumerador");

            InitializeSolutions();
            AssertSolutions();
        }

        private void MapSolution(TEnum movimentationErrorType, ValidationSolutionControl control)
        {
            // If two attributed controls name the same value, construction fails instead of the
            // later one replacing the earlier.
            if (_solutionControls.ContainsKey(movimentationErrorType))
                throw new InvalidOperationException(string.Format("Já existe um controle de solução cadastrado para o tipo de erro '{0}'", movimentationErrorType));

            _solutionControls[movimentationErrorType] = control;
        }

        /// <summary>
        ///     Método para garantir que todas as soluções possuam uma representação
        /// </summary>
        private void AssertSolutions()
        {
        }

        private static IEnumerable<Type> GetMarkedTypes()
        {
            var @namespace = typeof (ValidationSolutionControl).Namespace;

            // The namespace test is a prefix match, so controls in nested namespaces are found
            // too.
            var controls = Assembly.GetExecutingAssembly().GetTypes()
                .Where(x => x.IsClass && (x.Namespace ?? "").StartsWith(@namespace))
                .Where(x => x.IsSubclassOf(typeof (ValidationSolutionControl)))
                .Where(x => x.GetCustomAttributes(typeof (ValidationSolutionAttribute), false).Any());

            return controls;
        }

        /// <summary>
        ///     Inicializa os UserControls derivados de <see cref="ValidationSolutionControl" />
        /// </summary>
        private void InitializeSolutions()
        {
            foreach (var type in GetMarkedTypes())
            {
                // GetMarkedTypes already kept only types with this attribute, so First finds one.
                var attr = (ValidationSolutionAttribute) type.GetCustomAttributes(typeof (ValidationSolutionAttribute), false).First();

                // Uses an exact type comparison, so attributes naming another enum's values are
                // skipped and their controls are never created here.
                if (attr.ErrorType.GetType() != typeof (TEnum)) continue;

                // Requires the control type to have a public parameterless constructor.
                var solutionControl = Activator.CreateInstance(type);

                MapSolution((TEnum) attr.ErrorType, (ValidationSolutionControl) solutionControl);
            }
        }

        /// <summary>
        /// Cria um controle associado a erro em específico.
        /// </summary>
        /// <param name="validationError">Erro de validação</param>
        /// <returns></returns>
        public ValidationSolutionControl CreateSolutionControl(ValidationError<TEnum> validationError)
        {
            if (!_solutionControls.ContainsKey(validationError.ErrorType))
                throw new InvalidOperationException(
                    string.Format("Não foi cadastrado um controle de solução para o erro '{0}'", validationError.ErrorType));

            var userControl = _solutionControls[validationError.ErrorType];
            // The instance is shared, so loading a new error replaces what an earlier returned
            // control displayed.
            userControl.LoadError(validationError);

            return userControl;
        }
    }
}
