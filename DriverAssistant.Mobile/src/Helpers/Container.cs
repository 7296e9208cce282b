using Autofac;
using DriverAssistant.Mobile.Interfaces;
using System;

namespace DriverAssistant.Mobile.Helpers
{
    /// <summary>
    /// Wraps either a built Autofac container or a component context; each constructor sets only
    /// one, and resolution goes to the context whenever the container is null.
    /// </summary>
    public class Container : Interfaces.IContainer
    {
        readonly Autofac.IContainer autofactContainer;
        readonly IComponentContext componentContext;

        public Container(IComponentContext componentContext)
        {
            this.componentContext = componentContext;
        }

        public Container(Autofac.IContainer container)
        {
            autofactContainer = container;
        }

        public T Resolve<T>()
        {
            if (autofactContainer == null)
            {
                return componentContext.Resolve<T>();
            }
            return autofactContainer.Resolve<T>();
        }

        public T Resolve<T, T1>(T1 parameter)
        {
            if (autofactContainer == null)
            {
                // The TypedParameter is matched by its type T1 against the constructor parameters
                // of T.
                return componentContext.Resolve<T>(new TypedParameter(typeof(T1), parameter));
            }
            return autofactContainer.Resolve<T>(new TypedParameter(typeof(T1), parameter));
        }

        public object Resolve(Type t)
        {
            if (autofactContainer == null)
            {
                return componentContext.Resolve(t);
            }
            return autofactContainer.Resolve(t);
        }
    }
}
