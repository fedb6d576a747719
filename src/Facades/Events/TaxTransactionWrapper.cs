using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Handle the construction of the the Tax transaction facade when it needs to be, 
    /// so we do not have to rebuild it every time
    /// </summary>
    internal class TaxTransactionWrapper
    {
        /// <summary>
        /// Built lazily on first request and reused while the tax code stays the same.
        /// </summary>
        private UITaxTransaction _uiTaxTransaction = null;

        /// <summary>
        /// Get a new version of the UITaxTransaction or apply the new TaxTransaction based on
        /// whether the facade is null or the Tax transaction is different to anything the facade 
        /// already has
        /// </summary>
        /// <param name="uiObject"></param>
        /// <param name="taxTransaction"></param>
        /// <returns></returns>
        public UITaxTransaction GetUITaxTransaction(UIObject uiObject, ITaxTransaction taxTransaction)
        {
            // A null transaction, a first call or a changed TaxCodeId builds a new facade. A
            // different instance with the same tax code keeps the old one;
            // InjectTaxTransactionWheneverChanges handles that case.
            if (_uiTaxTransaction == null || taxTransaction is null || (_uiTaxTransaction.BusinessObject.TaxCodeId != taxTransaction.TaxCodeId))
            {
                _uiTaxTransaction = uiObject.BuildUIObject<ITaxTransaction, UITaxTransaction>(taxTransaction);
            }

            return _uiTaxTransaction;
        }

        /// <summary>
        /// This method handles the injection of a taxTransaction to it's facade whenever the taxTransaction's instance varies.
        /// This usually occurs when a financial line is reverted to its server version.
        /// </summary>
        /// <param name="taxTransaction"></param>
        public void InjectTaxTransactionWheneverChanges(ITaxTransaction taxTransaction)
        {
            // Only swaps the business object when a facade already exists and the instance really
            // differs, which keeps the existing facade and anything bound to it.
            if (_uiTaxTransaction != null && taxTransaction is not null && !ReferenceEquals(_uiTaxTransaction.BusinessObject, taxTransaction))
            {
                _uiTaxTransaction.InjectBusinessObject(taxTransaction);
            }

        }
    }
}
