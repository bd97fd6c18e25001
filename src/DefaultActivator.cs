/*
 * Creates objects by forwarding to System.Activator.CreateInstance, which uses the type's
 * parameterless constructor.
 */
using System;

namespace Telravio.Common.Abstractions
{
    internal class DefaultActivator : IActivator
    {
        public object CreateInstance(Type type) => Activator.CreateInstance(type);
    }
}
