namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The outcome of processing a container.
    /// </summary>
    public class SaveResult
    {
        /// <summary>
        /// True unless the container was found unchanged since it was loaded, in which case
        /// nothing was saved.
        /// </summary>
        public bool HasBeenEdited { get; set; } = true;
    }
}
