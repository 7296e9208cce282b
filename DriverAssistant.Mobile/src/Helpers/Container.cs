/*
 * Wraps Autofac behind the app's own IContainer interface. Each Resolve call goes to a full
 * Autofac container or to a component context, whichever one the chosen constructor supplied.
 */
using Autofac;
using DriverAssistant.Mobile.Interfaces;
using System;

namespace DriverAssistant.Mobile.Helpers
{
    public class Container : Interfaces.IContainer
    {
        /// <summary>
        /// Only one of these two fields is set, depending on which constructor ran. Resolve checks
        /// this one for null to pick the source.
        /// </summary>
        readonly Autofac.IContainer autofacContainer;
        readonly IComponentContext componentContext;

        public Container(IComponentContext componentContext)
        {
            this.componentContext = componentContext;
        }

        public Container(Autofac.IContainer container)
        {
            autofacContainer = container;
        }

        public T Resolve<T>()
        {
            if (autofacContainer == null)
            {
                return componentContext.Resolve<T>();
            }
            return autofacContainer.Resolve<T>();
        }

        /// <summary>
        /// The argument goes in as a TypedParameter keyed by T1, so Autofac can fill a constructor
        /// parameter of type T1 when it builds T.
        /// </summary>
        public T Resolve<T, T1>(T1 parameter)
        {
            if (autofacContainer == null)
            {
                return componentContext.Resolve<T>(new TypedParameter(typeof(T1), parameter));
            }
            return autofacContainer.Resolve<T>(new TypedParameter(typeof(T1), parameter));
        }

        public object Resolve(Type t)
        {
            if (autofacContainer == null)
            {
                return componentContext.Resolve(t);
            }
            return autofacContainer.Resolve(t);
        }
    }
}
