namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// A resource that is signed in to through OAuth; each keeps its own authentication result.
    /// </summary>
    public enum OAuthResource
    {
    }
}
