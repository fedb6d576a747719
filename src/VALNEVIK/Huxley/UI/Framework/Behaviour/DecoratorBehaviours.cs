using System;
using VALNEVIK.Huxley.UI.Decorators;

namespace VALNEVIK.Huxley.UI.Framework.Behaviour
{
    public static class DecoratorBehaviours
    {
        /// <summary>
        /// Gets the behaviour with the given name: it records each service call under its name in
        /// the diagnostics log.
        /// </summary>
        public static IDecoratorBehaviour GetBehaviour(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            return new NamedBehaviour(name);
        }

        private class NamedBehaviour : IDecoratorBehaviour
        {
            public NamedBehaviour(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public void OnServiceCall(Type serviceType, string methodName)
            {
                DiagnosticLogger.WriteLine(string.Format("{0} {1}.{2}", Name, serviceType.Name, methodName));
            }
        }
    }
}
