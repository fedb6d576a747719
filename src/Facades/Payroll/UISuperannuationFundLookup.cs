/*
 * Wraps superannuation fund rows for the UI. The lookup builds the full fund facade through the
 * fund service from its Id on first request and caches it. The summary row exposes Id, description
 * and super product id and name. Both report their Id as identity.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UISuperannuationFundLookup : UIObject<ISuperannuationFundLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Filled on the first GetUIEntityFromLookup call, and later calls return the same object.
        /// </summary>
        private UISuperannuationFund _domainObject;
        public UISuperannuationFundLookup(ISuperannuationFundLookup superannuationLookup) : base(superannuationLookup) {}

        public IUIEntity GetUIEntityFromLookup()
        {
            if (_domainObject == null)
                _domainObject = BuildUIObject<IIntSuperannuationFundService, ISuperannuationFund, UISuperannuationFund>(BusinessObject.Id);
            return _domainObject;
        }

        public int Id { get { return BusinessObject.Id; } }
        public string Description { get { return BusinessObject.Description; } }

        public override int? GetIdentity()
        {
            return Id;
        }
    }



    public class UISuperannuationFundSummary : UIObject<ISuperannuationFundSummary>
    {
        public UISuperannuationFundSummary(ISuperannuationFundSummary fundSummary) : base(fundSummary) {}
        public int Id { get { return BusinessObject.Id; } }
        public string Description { get { return BusinessObject.Description; } }

        public override int? GetIdentity()
        {
            return Id;
        }

        public string SuperProductId
        {
            get { return BusinessObject.SuperProductId; }
        }

        public string SuperProductName
        {
            get { return BusinessObject.SuperProductName; }
        }
    }
}
