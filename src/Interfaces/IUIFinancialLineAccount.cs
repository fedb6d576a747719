/*
 * Declares setting a default account from an id that may be null.
 */
using VALNEVIK.Huxley.UI.Model.Facades.PaymentTerms;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIFinancialLineAccount
    {
        void SetDefaultAccount(int? accountId);  
    }
}
