/*
 * Compares two objects by reading each public instance property and comparing the values.
 */
using System.Reflection;

namespace Caldazo.Psicotropicos.Lib.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Properties come from the static type T, not the runtime type. Values are compared with
        /// object.Equals, so two nulls count as equal, and reference types without an Equals
        /// override compare by identity. Returns false at the first difference.
        /// </summary>
        public static bool ComparePublicProperties<T>(this T objectA, T objectB)
        {
            var t = typeof(T);
            var publicPropertyInfos = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
            foreach (var publicProperty in publicPropertyInfos)
            {
                var value1 = publicProperty.GetValue(objectA, null);
                var value2 = publicProperty.GetValue(objectB, null);

                if (!Equals(value1, value2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
