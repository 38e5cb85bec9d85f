using System;

namespace Caldazo.Sngpc.App.Utils.DataRows.Attributes
{
    /// <summary>
    /// A propriedade marcada recebe a própria linha de dados de onde o objeto foi lido.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataRowPersistAttribute : Attribute
    {
    }
}
