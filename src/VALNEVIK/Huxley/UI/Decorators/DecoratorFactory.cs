using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.Framework.Behaviour;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Hands out services and entities for the UI model and keeps the behaviours switched on for
    /// calls through them. No decorator type is registered for any service or entity, so both are
    /// handed out as they are.
    /// </summary>
    public static class DecoratorFactory
    {
        private static readonly List<IDecoratorBehaviour> Behaviours = new List<IDecoratorBehaviour>();
        private static readonly object BehavioursLock = new object();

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
        /// Gets the entity the UI model works with for <paramref name="entity"/>.
        /// </summary>
        public static T GetDecoratedEntity<T>(T entity)
        {
            return entity;
        }

        /// <summary>
        /// Gets the service the UI model works with for <paramref name="service"/> of <paramref name="serviceType"/>.
        /// </summary>
        public static IServiceBase GetDecoratoredService(Type serviceType, IServiceBase service)
        {
            return service;
        }
    }
}
