using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions
{
    /// <summary>
    /// Um lançamento recusado por uma regra da operação; a mensagem é mostrada ao usuário.
    /// </summary>
    public class OperationValidationException : Exception
    {
        public OperationValidationException(string message) : base(message)
        {
        }
    }
}
