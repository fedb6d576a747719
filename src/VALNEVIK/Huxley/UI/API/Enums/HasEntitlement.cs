namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// What the signed-in user may do with an entitlement.
    /// </summary>
    public enum HasEntitlement
    {
        NoEntitlement,
        Readonly,
        Writable
    }
}
