// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ValueObjects
{
    /// <summary>
    /// The currency a tax calculation is for when it is not the local one; callers pass null for
    /// local currency.
    /// </summary>
    public class ForeignCurrencyDetails
    {
    }
}
