/*
 * Base wrapper for business insights summaries that feed graphs. It exposes the Description and
 * Value of any wrapped summary type.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	/// <summary>
	/// The class constraint and the IBusinessInsightsGraphableSummary constraint let BusinessObject
	/// be read for Description and Value without casting.
	/// </summary>
	public class UIBusinessInsightsGraphableSummary<T> : UIObject<T>, IBusinessInsightsGraphableSummary
		where T : class, IBusinessInsightsGraphableSummary
	{
		public UIBusinessInsightsGraphableSummary(T summary)
			: base(summary)
		{ }

		public string Description
		{
			get { return BusinessObject.Description; }
		}

		public decimal Value
		{
			get { return BusinessObject.Value; }
		}
	}
}
