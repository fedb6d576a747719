/*
 * Converts a UI term into a string within a UI context.
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    public interface IUITermStringConverter
    {
        string ConvertTermString(UITerm uITerm, IUIContext context);
    }
}
