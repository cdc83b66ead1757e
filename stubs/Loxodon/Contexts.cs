// Stand-in for Loxodon Framework's contexts and service container (Loxodon.Framework.Contexts,
// Loxodon.Framework.Services): one process-wide application context whose container keeps
// services by type.
using System;
using System.Collections.Generic;
using Loxodon.Framework.Services;

namespace Loxodon.Framework.Services
{
    public interface IServiceLocator
    {
        T Resolve<T>();
    }

    public interface IServiceRegistry
    {
        void Register<T>(T target);
        void Unregister<T>();
    }

    public interface IServiceContainer : IServiceLocator, IServiceRegistry
    {
    }

    public class ServiceContainer : IServiceContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>A second registration of the same type replaces the first.</summary>
        public void Register<T>(T target)
        {
            services[typeof(T)] = target;
        }

        public void Unregister<T>()
        {
            services.Remove(typeof(T));
        }

        public T Resolve<T>()
        {
            object service;
            if (services.TryGetValue(typeof(T), out service))
                return (T)service;
            return default(T);
        }
    }
}

namespace Loxodon.Framework.Contexts
{
    public class Context
    {
        private static ApplicationContext context;
        private readonly IServiceContainer container;

        public Context() : this(new ServiceContainer())
        {
        }

        public Context(IServiceContainer container)
        {
            this.container = container ?? new ServiceContainer();
        }

        public static ApplicationContext GetApplicationContext()
        {
            if (context == null)
                context = new ApplicationContext();
            return context;
        }

        public virtual IServiceContainer GetContainer()
        {
            return container;
        }

        public virtual T GetService<T>()
        {
            return container.Resolve<T>();
        }
    }

    public class ApplicationContext : Context
    {
    }
}
