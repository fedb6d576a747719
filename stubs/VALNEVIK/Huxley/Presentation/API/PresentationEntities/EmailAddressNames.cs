// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public enum EmailAddressNames
    {
        EmailAddress1,
        EmailAddress2,
        EmailAddress3,
        EmailAddress4,
        EmailAddress5,
    }
}
