namespace VALNEVIK.Huxley.UI.Model.Facades.Reimburse
{
    /// <summary>
    /// The markup a reimbursement adds to the expense; its settings are held on the wrapper.
    /// </summary>
    public interface IMarkup
    {
    }
}
