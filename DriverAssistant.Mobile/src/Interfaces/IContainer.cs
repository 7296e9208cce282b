/*
 * Dependency-resolution contract: resolve by runtime type, by generic type, or by generic type
 * with one typed parameter.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;

    public interface IContainer
    {
        object Resolve(Type t);

        T Resolve<T>();

        T Resolve<T, T1>(T1 parameter);
    }
}
