using System;

namespace Caldazo.Sngpc.App.Lib.Enums
{
    /// <summary>
    /// Tipo do estabelecimento gravado no remetente (SENDER.TYPE); os valores se combinam.
    /// </summary>
    [Flags]
    public enum DrugstoreType
    {
        None = 0,
        Departament = 1,
        Pharmacy = 2
    }
}
