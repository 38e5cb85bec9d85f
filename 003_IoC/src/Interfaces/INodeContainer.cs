using System;

namespace IoC.Interfaces
{
    /// <summary>
    /// Node map keyed by dependency type, used by DependencyContainer.
    /// </summary>
    internal interface INodeContainer
    {
        void SetNode(Type type, IInjectionNode value);
        IInjectionNode GetNode(Type type);
        Boolean ExistsKey(Type type);
        void Move(Type oldType, Type newType);
    }
}
