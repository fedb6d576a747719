/*
 * Numbers the months 1 to 12, so each value casts directly to its calendar month number.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.CardRegisters
{
    public enum UIMonthsOfYear
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
