using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.Framework.Behaviour;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Hands out services and entities for the UI model and keeps the behaviours switched on for
    /// calls through them. A service is handed out inside a <see cref="ServiceDecorator"/>, which
    /// applies the behaviours and reports the faults of its calls; entities are handed out as they
    /// are, their calls reporting faults through <see cref="DecoratorSiteExecutor"/>.
    /// </summary>
    public static class DecoratorFactory
    {
        private static readonly List<IDecoratorBehaviour> Behaviours = new List<IDecoratorBehaviour>();
        private static readonly object BehavioursLock = new object();
        private static readonly ProxyGenerator ProxyGenerator = new ProxyGenerator();

        /// <summary>
        /// Switches a behaviour on; one of the same name already on is kept.
        /// </summary>
        public static void AddBehaviour(IDecoratorBehaviour behaviour)
        {
            if (behaviour == null)
                throw new ArgumentNullException(nameof(behaviour));

            lock (BehavioursLock)
            {
                if (Behaviours.All(x => x.Name != behaviour.Name))
                    Behaviours.Add(behaviour);
            }
        }

        public static void RemoveBehaviour(string name)
        {
            lock (BehavioursLock)
            {
                Behaviours.RemoveAll(x => x.Name == name);
            }
        }

        /// <summary>
        /// The behaviours switched on now.
        /// </summary>
        internal static IDecoratorBehaviour[] GetBehaviours()
        {
            lock (BehavioursLock)
            {
                return Behaviours.ToArray();
            }
        }

        /// <summary>
        /// Gets the entity the UI model works with for <paramref name="entity"/>.
        /// </summary>
        public static T GetDecoratedEntity<T>(T entity)
        {
            return entity;
        }

        /// <summary>
        /// Gets the service the UI model works with for <paramref name="service"/> of
        /// <paramref name="serviceType"/>: one that also answers to every interface of the service
        /// and to <see cref="IUIDecoratorService"/>.
        /// </summary>
        public static IServiceBase GetDecoratoredService(Type serviceType, IServiceBase service)
        {
            if (service == null || service is IUIDecoratorService)
                return service;

            var interfaces = service.GetType().GetInterfaces().Where(x => x.IsPublic || x.IsNestedPublic).Concat(new[] { typeof(IUIDecoratorService) }).ToArray();
            return (IServiceBase)ProxyGenerator.CreateInterfaceProxyWithTarget(serviceType, interfaces, service, new ServiceDecorator(serviceType));
        }
    }
}
