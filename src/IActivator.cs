/*
 * Contract for creating an object from a runtime Type, which lets the construction strategy be
 * swapped.
 */
using System;

namespace Telravio.Common.Abstractions
{
    public interface IActivator
    {
        object CreateInstance(Type type);
    }   
}
