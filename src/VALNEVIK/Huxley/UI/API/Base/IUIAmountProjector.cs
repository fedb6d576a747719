namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Gives the same amount with another value, in the same currency and rate.
    /// </summary>
    public interface IUIAmountProjector
    {
    }
}
