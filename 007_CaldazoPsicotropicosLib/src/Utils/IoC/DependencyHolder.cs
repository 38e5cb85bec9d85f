namespace Caldazo.Psicotropicos.Lib.Utils.IoC
{
    /// <summary>
    /// Holds the registered implementation of T, resolved through the container's D&lt;T&gt;.
    /// </summary>
    public class DependencyHolder<T>
    {
        private readonly global::IoC.D<T> _holder;

        public DependencyHolder(bool inhibitExceptions = false)
        {
            _holder = new global::IoC.D<T>(inhibitExceptions);
        }

        public T Dependency
        {
            get { return _holder.Ref; }
        }
    }
}
