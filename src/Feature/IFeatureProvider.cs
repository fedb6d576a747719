/*
 * Declares a provider that returns a feature's values as a name-to-object dictionary, optionally
 * for one client.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    public interface IFeatureProvider
    {
        IDictionary<string, object> Get(string feature, string clientIdentifier = null);
    }
}
