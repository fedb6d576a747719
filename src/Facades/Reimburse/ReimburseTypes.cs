/*
 * Enumerations for reimbursement markup: whether it applies to all or selected entries, how a
 * price is rounded and in which direction, and whether markup is an amount or a percent.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Reimburse
{
    public enum MarkupType
    {
        All,
        Selected,
    }

    public enum RoundingMethod
    {
        Calculated,
        MultipleOf,
        EndIn,
    }

    public enum RoundingDirection
    {
        Down,
        Nearest,
        Up,
    }

    public enum CalculationMethod
    {
        Amount,
        Percent,
    }
}
