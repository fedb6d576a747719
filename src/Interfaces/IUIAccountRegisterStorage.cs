/*
 * Declares stored account register data for one account, year and month, wrapping an account
 * register business object. Only Adjustment is settable, and IsDirty flags whether the data has
 * changed.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIAccountRegisterStorage : IUIObject<IAccountRegister>
    {
        int AccountId { get; }
        int Year { get; }
        UIMonthsOfYear Month { get; }
        decimal Activity { get; }
        decimal Adjustment { get; set; }
        bool IsDirty { get; }
    }
}
