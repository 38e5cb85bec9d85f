using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Exceptions
{
    /// <summary>
    /// Lançada quando o usuário cancela a operação em andamento.
    /// </summary>
    public class CanceledByUserException : Exception
    {
        public CanceledByUserException() : base("Operação cancelada pelo usuário.")
        {
        }
    }
}
