/*
 * Wraps one injected value: the constructor solves its own private field, typed T, from
 * registrations made before construction.
 */
using IoC.Attributes;

namespace IoC
{
    public class D<T>
    {
        public D(bool inhibitExceptions = false)
        {
            I.Solve(this, false, inhibitExceptions);
        }

        [Inject]
        private T _ref = default(T);
        public T Ref
        {
            get { return _ref; }
        }
    }
}
