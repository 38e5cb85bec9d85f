/*
 * Node contract: its creation policy and a method producing the instance to inject.
 */
using System;

namespace IoC.Interfaces
{
    public enum CreationTypes
    {
        Singleton
    }

    public interface IInjectionNode
    {
        CreationTypes CreationType { get; }
        Object CreateInstance();
    }
}
