/*
 * Presents a read-only currency summary for the UI, passing name, code, rate, visibility and Id
 * through from the wrapped ICurrencySummary.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UICurrencySummary : UIObject<ICurrencySummary>
    {
        public UICurrencySummary(ICurrencySummary currencySummary) : base(currencySummary) { }

		public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
        }

		public string Code
		{
			get
			{
				return BusinessObject.Code;
			}
		}

		public decimal ExchangeRate
		{
			get
			{
				return BusinessObject.ExchangeRate;
			}
		}

        /// <summary>
        /// Held on this wrapper only and never read from or written to the business object, so it
        /// stays false until a caller sets it.
        /// </summary>
        public bool IsLocalCurrency { get; set; }

        public bool IsVisible
        {
            get
            {
                return BusinessObject.IsVisible;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public override int? GetIdentity()
        {
            return Id;
        }
    }
}
