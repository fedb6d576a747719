namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Values shared across the model.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A zero amount.
        /// </summary>
        public const decimal Zero = 0m;
    }
}
