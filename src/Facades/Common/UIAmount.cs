/*
 * Wraps an amount business object for display, reading its values directly and adding two caches:
 * a foreign currency facade and the culture used for formatting. ForeignCurrency and ToString each
 * rebuild their cache only when the business object's ForeignCurrencyId no longer matches the id
 * they last saw. CompareTo defers to the wrapped amounts, and GetProjectedAmount wraps this amount
 * together with a new value.
 */
using System;
using System.Globalization;

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
	public class UIAmount : UIObject<IAmount>, IUIAmount
	{
		/// <summary>
		/// Cached currency facade, rebuilt by ForeignCurrency whenever its Id differs from the
		/// current ForeignCurrencyId.
		/// </summary>
		private IUICurrency _foreignCurrency;
		private int?        _previousForeignId;
		private CultureInfo _previousCultureInfo;
		/// <summary>
		/// Needed because a null culture and a null foreign id are both valid cached values. On the
		/// first call both fields are null and would look current, so the culture would never be
		/// looked up.
		/// </summary>
		private bool        _previouslyProcessed;

		public UIAmount(IAmount amount)
			: base(amount)
		{ }

		public ICurrencyFormat LocalCurrencyFormat => Context?.CompanySettings?.LocalCurrencyFormat;

		public IUICurrency ForeignCurrency
		{
			get
			{
				// A changed ForeignCurrencyId on the business object invalidates the cache, so a
				// reassigned currency is picked up on the next read.
				if (_foreignCurrency == null || _foreignCurrency.Id != BusinessObject.ForeignCurrencyId)
				{
					_foreignCurrency = BuildUIObject<IIntCurrencyService, ICurrency, UICurrency>(BusinessObject.ForeignCurrencyId);
				}

				return _foreignCurrency;
			}
		}

		public decimal?      CurrencyExchangeRate => BusinessObject.CurrencyExchangeRate;
		public decimal       Value                => BusinessObject.Value;
		public decimal       ValueInLocalCurrency => BusinessObject.ValueInLocalCurrency;
		/// <summary>
		/// Only amounts with a foreign currency report a foreign value; local amounts give null.
		/// </summary>
		public decimal?      ValueInForeignCurrency => IsValueForeign ? Value : (decimal?)null;
		public bool          IsValueForeign => BusinessObject.ForeignCurrencyId.HasValue;

		public override string ToString()
		{
			return ToString("C", null);
		}

		/// <summary>
		/// Any argument that is null or not a UIAmount throws, rather than sorting first or last.
		/// </summary>
		public int CompareTo(object obj)
		{
			var uiAmount = obj as UIAmount;
			if (uiAmount == null)
			{
				throw new ArgumentException("Object is not an UIAmount object");
			}

			return BusinessObject.CompareTo(uiAmount.BusinessObject);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			var ci = _previousCultureInfo;
			// The culture comes from CultureHelper for this amount; formatProvider is not used.
			if (!_previouslyProcessed || _previousForeignId != BusinessObject.ForeignCurrencyId)
			{
				ci = CultureHelper.GetCultureInfo(this);
				_previousForeignId = BusinessObject.ForeignCurrencyId;
				_previousCultureInfo = ci;
				_previouslyProcessed = true;
			}
			// A null culture yields an empty string instead of a formatted number.
			return (ci != null ? Value.ToString(format, ci) : string.Empty);
		}

		public IUIAmount GetProjectedAmount(decimal newValue)
		{
			return new UIProjectedAmount(this, newValue);
		}
	}
}
