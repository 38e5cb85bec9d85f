/*
 * Returns the first attribute of type TAttribute on a property, searching inherited ones too, or
 * default when none is present.
 */
using System.Linq;
using System.Reflection;

namespace Caldazo.Psicotropicos.Lib.Extensions
{
    public static class AttributesExtensions
    {
        public static TAttribute GetCustomAttribute<TAttribute>(this PropertyInfo propertyInfo)
        {
            return (TAttribute)propertyInfo.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault();
        }
    }
}
