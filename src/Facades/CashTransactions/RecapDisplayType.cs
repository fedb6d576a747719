/*
 * Chooses whether a recap shows local or originating amounts. Local is 0.
 */
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    public enum RecapDisplayType
    {
        Local,
        Originating,
    }
}
