/*
 * Adapts a lightweight currency lookup record for the UI and can produce a full UICurrency on
 * demand, either one handed in through InjectUICurrency or one built from the lookup Id and then
 * cached.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency 
{
    using VALNEVIK.Huxley.UI.API.Base;

    public class UICurrencyLookup 
        : UIObject<VALNEVIK.Huxley.Presentation.API.PresentationEntities.ICurrencyLookup>
        , IDomainObjectLookup
        
    {
        private UICurrency _domainObject;

        public UICurrencyLookup(
            VALNEVIK.Huxley.Presentation.API.PresentationEntities.ICurrencyLookup curr)
            : base(curr){ }

        public void InjectUICurrency(UICurrency currency)
        {
            _domainObject = currency;
        }

        /// <summary>
        /// Returns the injected or cached currency if present; otherwise it builds one through the
        /// currency service only when a business object exists and its Id is nonzero, so with Id 0
        /// and nothing injected the result is null.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (_domainObject == null && BusinessObject != null && BusinessObject.Id != 0)
            {
                this._domainObject = this.BuildUIObject<ICurrencyService, ICurrency, UICurrency>(BusinessObject.Id);
            }
            return _domainObject;
        }

        public int Id { get { return BusinessObject.Id; } }
        public override int? GetIdentity()
        {
            return Id;
        }

        public string Name {
			get { return BusinessObject.Name; }
		}

        public string Description
        {
            get { return Name; }
        }

        public string Code {
			get { return BusinessObject.Code; }
		}

        public string ExchangeRate {
			get { return ManualExchangeRate; }
		}

		/// <summary>
		/// A negative stored rate gives an empty string; otherwise N8 formatting gives eight
		/// decimals with group separators, so 1.5 becomes 1.50000000 under a culture that uses a
		/// point.
		/// </summary>
		public string ManualExchangeRate 
		{ 
			get { return BusinessObject.ManualExchangeRate < 0 ? "" : BusinessObject.ManualExchangeRate.ToString("N8");}
		}

        public string RetrievedExchangeRate 
		{ 
			get { return BusinessObject.RetrievedExchangeRate < 0 ? "" : BusinessObject.RetrievedExchangeRate.ToString("N8"); } 
		}
		
		public DateTime RetrievedExchangeRateLastUpdated 
		{ 
			get { return BusinessObject.RetrievedExchangeRateLastUpdated; } 
		}
    }
}
