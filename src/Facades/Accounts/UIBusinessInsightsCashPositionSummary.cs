/*
 * Wraps a cash position summary for one account, passing the description, sub-type and balance
 * straight through. It adds a display string for the sub-type.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Audit;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Controls.Factories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCashPositionSummary : UIObject<IBusinessInsightsCashPositionSummary>,
	                                                     IBusinessInsightsCashPositionSummary
	{
		public UIBusinessInsightsCashPositionSummary(IBusinessInsightsCashPositionSummary summary)
			: base(summary) { }

		public string AccountDescription
		{
			get { return BusinessObject.AccountDescription; }
		}

		public SubAccountType SubType
		{
			get { return BusinessObject.SubType; }
		}

		public decimal Balance
		{
			get { return BusinessObject.Balance; }
		}

		/// <summary>
		/// Recomputed on every read by localising SubType against the current Context's
		/// ProductProfile, so the text can differ between product profiles.
		/// </summary>
		public string SubTypeString
        {
            get { return SubType.GetLocalisedText(Context.ProductProfile); }
		}
	}
}
