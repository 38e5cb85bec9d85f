using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Exceptions
{
    /// <summary>
    /// Exceção genérica para erros que envolvem uma Feature.
    /// Onde, basicamente, para esses tipos de erros, não é necessário "re-executabilidade" da feature.
    /// </summary>
    public class FeatureException : Exception
    {
        public FeatureException()
        {

        }
    }
}
