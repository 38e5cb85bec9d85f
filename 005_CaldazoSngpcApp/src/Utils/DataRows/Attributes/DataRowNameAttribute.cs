using System;

namespace Caldazo.Sngpc.App.Utils.DataRows.Attributes
{
    /// <summary>
    /// Coluna da linha de dados cujo valor vai para a propriedade marcada.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataRowNameAttribute : Attribute
    {
        public DataRowNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
