// Stand-in for the .NET Framework runtime's [ComEventInterface] support, which Mono lacks.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Stubs
{
    /// <summary>
    /// Does the runtime's part of [ComEventInterface], which Mono lacks: creates the event provider
    /// that an event interface names, for a COM object.
    /// </summary>
    public static class ComEvents
    {
        public static object Provider(Type eventInterface, object source)
        {
            var attribute = (ComEventInterfaceAttribute)eventInterface.GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            return Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { source }, null);
        }

        public static T Provider<T>(object source)
        {
            return (T)Provider(typeof(T), source);
        }
    }
}
