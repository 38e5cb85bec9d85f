/*
 * Holds how to build one registered type and caches the first non-null result, handing the same
 * object to every later request.
 */
using System;
using IoC.Interfaces;

namespace IoC.Impl
{
    internal class InjectionNode : IInjectionNode
    {
        private readonly INodeContainer _container;
        private readonly Type _myType;
        private CreationTypes _creationType = CreationTypes.Singleton;
        private Boolean _isInstanceTypeLocked = false;
        private Object _object;
        private Func<Object> _creatorFunc;

        /// <summary>
        /// Without a creator, Activator.CreateInstance builds the type through its public
        /// parameterless constructor.
        /// </summary>
        public InjectionNode(INodeContainer container, Type type)
            : this(container, type, () =>Activator.CreateInstance(type))
        {
        }

        public InjectionNode(INodeContainer container, Type type, Func<object> creatorFunc)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (creatorFunc == null)
            {
                throw new ArgumentNullException("creatorFunc");
            }

            _creatorFunc = creatorFunc;
            _container = container;
            _myType = type;
        }

        public CreationTypes CreationType
        {
            get { return _creationType; }
        }

        public Object CreateInstance()
        {
            // The lock makes concurrent first calls run the creator only once.
            lock (this)
            {
                // A null result is not cached, so the creator runs again on the next call.
                if (_object == null)
                {
                    _object = _creatorFunc.Invoke();
                }
                return _object;
            }
        }
    }
}
