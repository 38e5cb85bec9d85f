using System.Linq;
using System.Reflection;

namespace Caldazo.Sngpc.App.Utils.Extensions
{
    /// <summary>
    /// Leitura dos atributos das propriedades (os atributos Grid* das listas).
    /// </summary>
    public static class PropertyInfoExtensions
    {
        /// <summary>
        /// O primeiro atributo do tipo, herdado ou não; null quando não há.
        /// </summary>
        public static TAttribute GetFirstAttribute<TAttribute>(this PropertyInfo propertyInfo) where TAttribute : class
        {
            return propertyInfo.GetCustomAttributes(typeof(TAttribute), true).OfType<TAttribute>().FirstOrDefault();
        }

        public static bool HasAttribute<TAttribute>(this PropertyInfo propertyInfo) where TAttribute : class
        {
            return propertyInfo.IsDefined(typeof(TAttribute), true);
        }
    }
}
