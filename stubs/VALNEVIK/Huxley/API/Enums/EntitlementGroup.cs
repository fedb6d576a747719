// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums
{
    /// <summary>
    /// The groups entitlements are shown under when a role is edited.
    /// </summary>
    public enum EntitlementGroup
    {
    }
}
