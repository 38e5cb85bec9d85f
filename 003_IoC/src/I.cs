/*
 * Static service locator that keeps one shared map from dependency type to injection node and
 * fills fields marked with InjectAttribute from it. Registrations go through the Reg overloads or
 * SetupDependencies, which scans an assembly for DependencyForSetupAttribute. Each creates a node
 * and stores it under the dependency type, replacing any earlier one. Solve walks an object's
 * fields, looks up each field's declared type in the map and sets the field to the node's
 * instance. Registrations must happen before Solve, since an unregistered field type throws unless
 * exceptions are inhibited.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using IoC.Attributes;
using IoC.Exceptions;
using IoC.Impl;
using IoC.Interfaces;

namespace IoC
{
    public class I
    {
        #region Static and vars

        private const string CONTAINER_NAME = "IOCNodeContainer";

        /// <summary>
        /// Shared by all registration and lookup calls; Cleanup swaps in a fresh empty container
        /// rather than clearing this one.
        /// </summary>
        private static INodeContainer _nodeContainer = new NodeContainer();

        #endregion

        #region Static members

        /// <summary>
        /// Removes all regs from ioc
        /// </summary>
        public static void Cleanup()
        {
            _nodeContainer = new NodeContainer();
        }

        public static IInjectionNode Reg<TDependency>(Func<TDependency> creatorFunc) where TDependency : class
        {
            // The lambda adapts Func<TDependency> to the Func<object> the node expects;
            // creatorFunc runs lazily on the first injection, not here.
            IInjectionNode node = new InjectionNode(_nodeContainer, typeof(TDependency), () => creatorFunc.Invoke());
            _nodeContainer.SetNode(typeof(TDependency), node);
            return node;
        }

        public static IInjectionNode Reg<TDependency>(TDependency dependencyInstance) where TDependency : class
        {
            // The instance is captured, so the first injection returns this very object and the
            // node caches it.
            return Reg(() => dependencyInstance);
        }

        public static IInjectionNode Reg<TDependency>() where TDependency : class
        {
            return Reg(typeof (TDependency), typeof (TDependency));
        }

        public static IInjectionNode Reg<TDependency, TImplementation>()
            where TDependency : class
            where TImplementation : class
        {
            return Reg(typeof (TDependency), typeof (TImplementation));
        }

        public static IInjectionNode Reg(Type dependencyType)
        {
            return Reg(dependencyType, dependencyType);
        }

        public static IInjectionNode Reg(Type dependencyType, Type instanceType)
        {
            // Uses the node constructor that builds instanceType through Activator, so
            // instanceType needs a public parameterless constructor; a failure surfaces at the
            // first injection, not at registration.
            IInjectionNode node = new InjectionNode(_nodeContainer, instanceType);
            _nodeContainer.SetNode(dependencyType, node);
            return node;
        }

        #endregion

        #region Object members and constructor

        public static void Solve(Object o)
        {
            Solve(o, false, false);
        }

        public static void Solve(Object o, bool recursive, bool inhibitExceptions = false)
        {
            InjectHierarchy(o.GetType(), o, recursive, inhibitExceptions);
        }

        /// <summary>
        /// Invokes method Inject on current object, and, if recursive, on its base types.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="o"></param>
        private static void InjectHierarchy(Type type, Object o, Boolean recursive, bool inhibitExceptions = false)
        {
            var fieldInfos = from x in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) where x.GetCustomAttributes(typeof(InjectAttribute), false).Any() select x;

            foreach (var fieldInfo in fieldInfos)
            {
                // InjectAttribute does not allow multiple use on one member, so Single finds
                // exactly the one attribute matched by the filter above.
                InjectAttribute attr = fieldInfo.GetCustomAttributes(typeof(InjectAttribute), false).OfType<InjectAttribute>().Single();
                Inject(fieldInfo, fieldInfo.FieldType, o, attr.State, inhibitExceptions);
            }

            // recursive call
            if (recursive && type.BaseType != null)
            {
                // Private fields of base classes are not returned by GetFields on the derived
                // type, so each base type is visited on its own; the walk ends at object, whose
                // BaseType is null.
                InjectHierarchy(type.BaseType, o, true, inhibitExceptions);
            }
        }
        #region Etc...
        /// <summary>
        /// inject on specific field the state/implementation
        /// </summary>
        /// <param name="field"></param>
        /// <param name="type"></param>
        /// <param name="o"></param>
        /// <param name="state"></param>
        private static void Inject(FieldInfo field, Type type, Object o, ContainerStates state, bool inhibitExceptions = false)
        {
            INodeContainer container = _nodeContainer;

            // Dependency container don't exists
            if (container == null)
            {
                if (inhibitExceptions)
                {
                    return;
                }

                throw new IoCDependencyContainerDoesNotExistsException();
            }

            // Dependency don't exists
            if (!container.ExistsKey(type))
            {
                // The field then keeps its current value, such as the default(T) in D<T>.
                if (inhibitExceptions)
                {
                    return;
                }

                throw new IoCDependencyDoesNotExistsException(type);
            }

            // Lookup is by the field's exact declared type, so a field typed as a base or derived
            // type of a registered key does not match.
            IInjectionNode node = container.GetNode(type);
            var creationType = node.CreationType;
            switch (creationType)
            {
                case CreationTypes.Singleton:
                    // Singleton nodes cache their first instance, so every field of this type in
                    // every solved object gets the same object.
                    field.SetValue(o, node.CreateInstance());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #endregion

        #region Preload of node arch

        public static void SetupDependencies(Assembly assembly)
        {
            SetupDependencies(null, assembly);
        }

        public static void SetupDependencies(string setupName, Assembly assembly)
        {
            var typesForSetup = from x in assembly.GetTypes()
                                where x.GetCustomAttributes(typeof(DependencyForSetupAttribute), false).Any()
                                select x;

            foreach (var type in typesForSetup)
            {
                // setupName is compared by string equality, and null selects attributes built with
                // the one-argument constructor. E.g. [DependencyForSetup(typeof(IFoo))] on Foo
                // registers IFoo to Foo when setupName is null.
                var attrs = from x in type.GetCustomAttributes(typeof(DependencyForSetupAttribute), false).Cast<DependencyForSetupAttribute>()
                            where x.SetupName == setupName
                            select x;

                foreach (var attr in attrs)
                {
                    Trace.WriteLine("IOC> reg-dep " + type.Name + "::" + attr.Type.Name);
                    // A later registration for the same dependency type overwrites an earlier one,
                    // so the last type processed wins.
                    Reg(attr.Type, type);
                }
            }
        }
        #endregion

        #region Static Methods

        public static Boolean HasDependency<T>()
        {
            return _nodeContainer.ExistsKey(typeof (T));
        }

        #endregion
    }
}
