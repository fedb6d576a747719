// Business-layer stand-in.
using Newtonsoft.Json;

namespace VALNEVIK.Huxley.ServiceModel.Serialization
{
    /// <summary>
    /// Reads JSON through Json.NET, which honours the [DataMember] names of a data contract.
    /// </summary>
    public class JsonSerializer
    {
        public T Deserialize<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
