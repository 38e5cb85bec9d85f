/*
 * Exception whose message, built before the base constructor runs, reports a medicine, named by
 * its formatted MS registration and its batch, as not found in the pre-validation evaluation.
 */
using System;

namespace Caldazo.Sngpc.App.Domain.Implementation.Exceptions
{
    public class MedicineNotFoundAnywhereException : Exception
    {
        public MedicineNotFoundAnywhereException(string regMs, string manGroup)
            : base(BuildErrorMessage(regMs, manGroup))
        {
        }
 
        /// <summary>
        /// Static because it runs in the base-constructor call, before the instance exists.
        /// </summary>
        static string BuildErrorMessage(string regMs, string manGroup)
        {
            return string.Format(
                "O medicamento do registro MS '{0}' de lote '{1}' não foi encontrado na avaliação para pré-validação.",
                regMs.ToRegMsFormat(), manGroup);
        }
    }
}
