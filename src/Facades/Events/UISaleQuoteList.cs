/*
 * Typed list of sale quote facades, built either empty or from API sale quote entities through the
 * base list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleQuoteList : UIEntityList<UISaleQuote, ISaleQuote>
	{
		public UISaleQuoteList ()
		{
		}

		public UISaleQuoteList (IEnumerable<ISaleQuote> SaleQuoteList) : base(SaleQuoteList)
		{
		}
	}
}
