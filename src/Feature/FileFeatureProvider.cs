namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads a feature switch file from disk.
    /// </summary>
    public class FileFeatureProvider : JsonFeatureProvider
    {
        private readonly string _fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileFeatureProvider" /> class.
        /// </summary>
        /// <param name="innerProvider">The inner provider.</param>
        /// <param name="fileName">The file name.</param>
        /// <exception cref="System.ArgumentNullException">
        /// fileName
        /// or
        /// innerProvider
        /// </exception>
        public FileFeatureProvider(IFeatureProvider innerProvider, string fileName)
            : base(innerProvider)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            if (innerProvider == null)
            {
                throw new ArgumentNullException("innerProvider");
            }

            _fileName = fileName;

            // The file is read only if it already exists when the provider is built and its
            // extension is exactly ".json" in lower case. A file made later, or named
            // "FEATURES.JSON", leaves the provider passing every call to the inner provider.
            Enabled = File.Exists(_fileName) && Path.GetExtension(_fileName).Equals(".json");
        }

        /// <summary>
        /// Gets or sets the feature switch stream.
        /// </summary>
        /// <value>
        /// The feature switch stream.
        /// </value>
        protected override Stream Stream
        {
            get
            {
                // Each read opens a new file stream; Load disposes it through its reader.
                return !Enabled ? Stream.Null : File.OpenRead(_fileName);
            }
        }
    }
}
