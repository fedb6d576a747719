// Business-layer stand-in.
namespace VALNEVIK.Huxley.RF.API.FormTemplates
{
    public enum FormCategories
    {
    }
}
