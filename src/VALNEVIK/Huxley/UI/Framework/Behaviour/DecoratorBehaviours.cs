using System;

namespace VALNEVIK.Huxley.UI.Framework.Behaviour
{
    public static class DecoratorBehaviours
    {
        /// <summary>
        /// Gets the behaviour with the given name.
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
        }
    }
}
