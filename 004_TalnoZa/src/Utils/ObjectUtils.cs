/*
 * Provides reflection helpers. TryChange assigns a property through a lambda such as () =>
 * obj.Prop and reports whether the value changed. Coalesce picks the first choice that differs
 * from a given value.
 */
namespace TalnoZa.Utils
{
    using System.Linq.Expressions;
    using System.Reflection;

    public class ObjectUtils
    {
        public static bool TryChange<T>(Expression<System.Func<T>> expr, T value)
        {
            if (expr == null)
                throw new System.ArgumentNullException("expr");

            var lambda = expr.Body as MemberExpression;
            if (lambda == null)
                throw new System.InvalidOperationException("Só é possível passar Propriedades no parâmetro expr");

            // Compiles and invokes the member's owner expression to obtain the instance whose
            // property is set.
            var container = Expression.Lambda(lambda.Expression).Compile().DynamicInvoke();
            var property = lambda.Member as PropertyInfo;

            if (property == null)
                throw new System.InvalidOperationException("Só é possível passar Propriedades no parâmetro expr");

            T newValue = (T)property.GetValue(container, null);
            // The setter runs even when the value is unchanged; only the return value reflects the
            // comparison.
            bool changed = !object.Equals(newValue, value);
            property.SetValue(container, value, null);

            return changed;
        }

        public static T Coalesce<T>(T value, params T[] choices)
        {
            if (choices == null)
                throw new System.ArgumentNullException("choices");

            // Returns the first choice not equal to value, so Coalesce(0, 0, 5, 7) returns 5; if
            // no choice differs, value is returned.
            foreach (var item in choices)
                if (!object.Equals(item, value))
                    return item;

            return value;
        }
    }
}
