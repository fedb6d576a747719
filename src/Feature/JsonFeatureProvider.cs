namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.ServiceModel.Serialization;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Reads feature switches from a JSON stream, falling back to an inner provider.
    /// </summary>
    /// <seealso cref="IFeatureProvider" />
    public abstract class JsonFeatureProvider : IFeatureProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonFeatureProvider" /> class.
        /// </summary>
        /// <param name="innerProvider">The inner provider.</param>
        /// <exception cref="System.ArgumentNullException">innerProvider</exception>
        internal JsonFeatureProvider(IFeatureProvider innerProvider)
        {
            // FileFeatureProvider checks this again, but the check here covers every derived
            // class.
            if (innerProvider == null)
            {
                throw new ArgumentNullException("innerProvider");
            }

            Serializer = new JsonSerializer();
            InnerProvider = innerProvider;
            // The stream is read once, on the first Get while Enabled. Later edits to the file are
            // not seen by this instance, and a load that throws surfaces from that Get.
            Features = new Lazy<IEnumerable<FeatureSwitchDto>>(() => Load(Stream));
        }

        /// <summary>
        /// Gets the feature switch stream.
        /// </summary>
        protected abstract Stream Stream { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this provider reads its own stream.
        /// </summary>
        public bool Enabled { get; protected set; }

        /// <summary>
        /// Gets the inner provider.
        /// </summary>
        public IFeatureProvider InnerProvider { get; }

        /// <summary>
        /// Gets the serializer.
        /// </summary>
        protected JsonSerializer Serializer { get; }

        /// <summary>
        /// Gets the features loaded from the stream.
        /// </summary>
        protected Lazy<IEnumerable<FeatureSwitchDto>> Features { get; }

        /// <summary>
        /// Gets the feature switch.
        /// </summary>
        /// <param name="name">The feature name.</param>
        /// <param name="clientIdentifier">Additional information required when making requests. It is optional</param>
        /// <returns>Feature settings for the specified feature, and null if not found.</returns>
        public virtual IDictionary<string, object> Get(string name, string clientIdentifier = null)
        {
            // When disabled, the stream is never touched and the Lazy is never forced.
            if (!Enabled)
            {
                return InnerProvider.Get(name, clientIdentifier);
            }

            // SingleOrDefault throws if the file lists the same name twice. A name missing from
            // the file, or a null list, falls through to the inner provider.
            var result = Features.Value?.SingleOrDefault(x => x.Name == name)?.ToModel();
            if (result != null)
            {
                return result;
            }

            return InnerProvider.Get(name, clientIdentifier);
        }

        /// <summary>
        /// Loads the feature switches from the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The feature switches.</returns>
        protected virtual IEnumerable<FeatureSwitchDto> Load(Stream stream)
        {
            // Disposing the reader also disposes the stream it was handed.
            using (var reader = new StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                return Serializer.Deserialize<IEnumerable<FeatureSwitchDto>>(json);
            }
        }
    }
}
