/*
 * Base UI wrapper for a bill payment line. It exposes the applied amount from the business object,
 * foreign currency details from the injected parent payment event, and purchase display details
 * from a discount summary. The base SummaryItem returns the protected Summary field as it is, and
 * the purchase and purchase order line types override it to find and cache that summary. The
 * display properties use SummaryItem without a null check, so they need a summary to have been
 * found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Payments;
using VALNEVIK.Huxley.API.QueryEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.UIContracts;
using VALNEVIK.Huxley.UI.Linq.Caching;
using VALNEVIK.Huxley.UI.Model.Base;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Payments;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Resources.Strings;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using Huxley = VALNEVIK.Huxley;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
	public class UIPayBillEventLineBase :
		UIEntity<IPayBillEventLineBase>, IUIPayBillEventLine, INotifyPropertyChanged
	{
		/// <summary>
		/// Set by InjectParentEvent; while it is null, the currency properties report no foreign
		/// payment and return null values.
		/// </summary>
		IUIPayBillEvent _parent;
		protected IPurchaseDiscountSummary Summary;

		public UIPayBillEventLineBase()
		{
		}

		public UIPayBillEventLineBase(IPayBillEventLineBase businessEvent)
			: base(businessEvent)
		{
		}

		public void InjectParentEvent(IUIPayBillEvent parent)
		{
            _parent = parent;
		}

		#region Value Properties

		[BusinessEntityPropertyMapping("Amount")]
		public IUIMutableAmount AppliedAmountMutable
		{
			get
			{
				// Wraps BusinessObject.Amount through BuildUIObject on every read; AppliedAmount
				// reads its Value.
				return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
			}
		}
		[MultiCurrencyAmountMapping("Amount")]
		public decimal AppliedAmount
		{
			get { return AppliedAmountMutable.Value; }
			set { }
		}

		public decimal AppliedAmountForeign
		{
			get { return BusinessObject.AmountForeign.GetValueOrDefault(); }
			set { }
		}


		public decimal PurchaseAmount
		{
			get { return Huxley.Utilities.Constants.Zero; }
		}

		public decimal? PurchaseAmountForeign
		{
			get { return Huxley.Utilities.Constants.Zero; }
		}
		public decimal? TotalOwed
		{
			get { return Huxley.Utilities.Constants.Zero; }
		}
		public decimal? TotalOwedForeign
		{
			get { return Huxley.Utilities.Constants.Zero; }
		}

		public bool IsForeignPayment
		{
			// False when no parent has been injected.
			get { return _parent != null && _parent.IsForeignPayment; }
		}

		public int? ForeignCurrencyId
		{
			get { return _parent != null ? _parent.ForeignCurrencyId : null; }
		}

		public string ForeignCurrencyCode
		{
			get { return _parent != null ? _parent.ForeignCurrencyCode : null; }
		}

		public decimal? CurrencyExchangeRate
		{
			get { return _parent != null ? _parent.CurrencyExchangeRate : null; }
		}

		public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
        }




		#endregion

		#region Display Properties
		public string Status
		{
			// Localised text for the summary's status, using the context's product profile.
			get { return SummaryItem.Status.GetLocalisedText(Context.ProductProfile); }
		}

        public PurchaseRegisterStatus StatusCode
        {
            get { return SummaryItem.Status; }
        }
        public decimal DiscountAmount
		{
			get { return Huxley.Utilities.Constants.Zero; }
			set { }
		}

		public decimal DiscountAmountForeign
		{
			get { return Huxley.Utilities.Constants.Zero; }
			set { }
		}

		public DateTime? Date
		{
			get { return SummaryItem.DateOccurred; }
		}

		public string LinkedPurchaseNumber
		{
			get { return SummaryItem.EventId; }
		}

		public string SupplierInvoiceNumber
		{
			get { return SummaryItem.SupplierInvoiceNumber; }
		}

		public PurchaseRegisterType LineType
		{
			get { return SummaryItem.PurchaseType; }
		}

		public int PurchaseId
		{
			get { return SummaryItem.Id; }
		}
		#endregion

		/// <summary>
		/// Derived classes override this to fill Summary lazily; here it never loads anything.
		/// </summary>
		protected virtual IPurchaseDiscountSummary SummaryItem
		{
			get { return Summary;  }
		}

		protected IPresentationPurchasesService PresentationService
		{
			// A service is obtained from the context on every access; derived classes use it as
			// the fallback source of the summary.
			get { return Context.CreateService<IPresentationPurchasesService>(false); }
		}

        public int? AccountId
        {
            // Read directly from the business object, with no summary lookup.
            get { return BusinessObject.AccountId; }
        }

	}
}
