using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Creates wrappers and wrapper lists, so a caller can supply its own way of building them.
    /// </summary>
    public interface IFactory
    {
        object CreateInstance(Type type, params object[] args);

        T CreateInstance<T>(params object[] args);
    }
}
