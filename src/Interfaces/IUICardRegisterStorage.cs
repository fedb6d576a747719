/*
 * Declares stored card register data for one card, year and month, wrapping a card register
 * business object. Only Adjustment is settable, and IsDirty flags whether the data has changed.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.CardRegisters;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUICardRegisterStorage : IUIObject<ICardRegister>
    {
        int CardId { get; }
        int Year { get; }
        UIMonthsOfYear Month { get; }
        decimal Activity { get; }
        decimal Adjustment { get; set; }
        bool IsDirty { get; }
    }
}
