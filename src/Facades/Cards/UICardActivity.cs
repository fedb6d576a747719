/*
 * Adapts card activity records, which hold twelve period amounts for one year index, to the UI,
 * and pivots a card's activities so one row shows a single period across several years.
 * UICardActivity exposes each period in two ways: as a UIMutableAmount built from the business
 * object, and as a plain decimal that reads and writes that amount's Value. UICardActivityPivot
 * reaches the amounts through its UICard's CardActivities. GetValue and SetValue find the activity
 * for a year through GetActivityObj, which creates and appends one when the year is missing, then
 * pick the period field with a switch. Reading a pivot cell can therefore grow the card's activity
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// Facade over one ICardActivity; every property reads or writes through to BusinessObject
    /// rather than holding its own copy of the data.
    /// </summary>
    public class UICardActivity : UIEntity<ICardActivity>
    {
        public UICardActivity(ICardActivity cardActivity) : base(cardActivity)
        {
        }

        /// <summary>
        /// The pivot matches activities on this value, using the zero year as its base and
        /// neighbouring years as offsets from it.
        /// </summary>
        public Int16 YearIndex
        {
            get { return BusinessObject.YearIndex; }
            set { BusinessObject.YearIndex = value; }
        }

        #region Amounts
        /// <summary>
        /// Builds a UIMutableAmount over the business object's Period1 amount on each access;
        /// Period1 goes through this property for both its getter and its setter.
        /// </summary>
        public IUIMutableAmount Period1Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period1);
            }
        }

        /// <summary>
        /// The attribute names Period1Mutable as the amount object behind this decimal, and the
        /// accessors route through it; Period2 to Period12 repeat the same pairing.
        /// </summary>
        [MultiCurrencyAmountMapping("Period1Mutable")]
        public decimal Period1
        {
            get
            {
                return Period1Mutable.Value;
            }
            set
            {
                Period1Mutable.Value = value;
            }
        }

        /// <summary>
        /// Same pattern as Period1Mutable over Period2; periods 3 to 12 below follow it unchanged.
        /// </summary>
        public IUIMutableAmount Period2Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period2);
            }
        }

        [MultiCurrencyAmountMapping("Period2Mutable")]
        public decimal Period2
        {
            get
            {
                return Period2Mutable.Value;
            }
            set
            {
                Period2Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period3Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period3);
            }
        }

        [MultiCurrencyAmountMapping("Period3Mutable")]
        public decimal Period3
        {
            get
            {
                return Period3Mutable.Value;
            }
            set
            {
                Period3Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period4Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period4);
            }
        }

        [MultiCurrencyAmountMapping("Period4Mutable")]
        public decimal Period4
        {
            get
            {
                return Period4Mutable.Value;
            }
            set
            {
                Period4Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period5Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period5);
            }
        }

        [MultiCurrencyAmountMapping("Period5Mutable")]
        public decimal Period5
        {
            get
            {
                return Period5Mutable.Value;
            }
            set
            {
                Period5Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period6Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period6);
            }
        }

        [MultiCurrencyAmountMapping("Period6Mutable")]
        public decimal Period6
        {
            get
            {
                return Period6Mutable.Value;
            }
            set
            {
                Period6Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period7Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period7);
            }
        }

        [MultiCurrencyAmountMapping("Period7Mutable")]
        public decimal Period7
        {
            get
            {
                return Period7Mutable.Value;
            }
            set
            {
                Period7Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period8Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period8);
            }
        }

        [MultiCurrencyAmountMapping("Period8Mutable")]
        public decimal Period8
        {
            get
            {
                return Period8Mutable.Value;
            }
            set
            {
                Period8Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period9Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period9);
            }
        }

        [MultiCurrencyAmountMapping("Period9Mutable")]
        public decimal Period9
        {
            get
            {
                return Period9Mutable.Value;
            }
            set
            {
                Period9Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period10Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period10);
            }
        }

        [MultiCurrencyAmountMapping("Period10Mutable")]
        public decimal Period10
        {
            get
            {
                return Period10Mutable.Value;
            }
            set
            {
                Period10Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period11Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period11);
            }
        }

        [MultiCurrencyAmountMapping("Period11Mutable")]
        public decimal Period11
        {
            get
            {
                return Period11Mutable.Value;
            }
            set
            {
                Period11Mutable.Value = value;
            }
        }

        public IUIMutableAmount Period12Mutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Period12);
            }
        }

        [MultiCurrencyAmountMapping("Period12Mutable")]
        public decimal Period12
        {
            get
            {
                return Period12Mutable.Value;
            }
            set
            {
                Period12Mutable.Value = value;
            }
        } 
        #endregion
    }

    /// <summary>
    /// List facade that wraps ICardActivity items as UICardActivity; the parameterless form starts
    /// empty and the other passes the given business sequence to the base list.
    /// </summary>
    public class UICardActivityList : UIEntityList<UICardActivity, ICardActivity>
    {
        public UICardActivityList()
        {
        }

        public UICardActivityList(IEnumerable<ICardActivity> cardActivityList)
            : base(cardActivityList)
        {
        }
    }

    /// <summary>
    /// One pivot row: a single period of one card shown across seven year columns. It keeps no
    /// amounts itself; every get and set goes to the card's activities, so several rows over the
    /// same card share and edit the same records.
    /// </summary>
    public class UICardActivityPivot
    {
        #region Member Variables
        private readonly UICard _card;
        private readonly int _period;
        private readonly int _displayPeriod;
        private readonly int _year;

        #endregion

        #region Constructors
        /// <summary>
        /// zeroYear is the year index column 0 maps to. period selects which of Period1 to Period12
        /// the row reads, while displayPeriod only drives the row label, so the two may differ.
        /// </summary>
        public UICardActivityPivot(UICard card, int zeroYear, int period, int displayPeriod)
        {
            _card = card;
            _period = period;
            _displayPeriod = displayPeriod;
            _year = zeroYear;
        } 
        #endregion

        #region Properties
        /// <summary>
        /// For displayPeriod 1 to 12 the modulo leaves the value unchanged and the index is
        /// displayPeriod - 1; for example, 3 gives MonthNames[2], the third month name of the
        /// current UI culture. Values of 13 and above use the localized Period_Thirteen text.
        /// </summary>
        public string PeriodDescription
        {
            get
            {
                if (_displayPeriod < 13)
                    return System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames[(_displayPeriod % 13 - 1)];

                return VALNEVIK.Huxley.UI.Resources.Languages.Period_Thirteen;
            }
        }

        /// <summary>
        /// Column 0 is the zero year itself, and the columns are not in year order: column 1 is the
        /// following year and columns 2 to 6 step back one to five years. With zeroYear 10,
        /// YearAmount1 maps year 11 and YearAmount6 maps year 5.
        /// </summary>
        public decimal YearAmount0
        {
            get { return GetValue(_year, _period); }
            set { SetValue(_year, _period, value); }
        }

        public decimal YearAmount1
        {
            get { return GetValue(_year + 1, _period); }
            set { SetValue(_year + 1, _period, value); }
        }

        public decimal YearAmount2
        {
            get { return GetValue(_year - 1, _period); }
            set { SetValue(_year - 1, _period, value); }
        }

        public decimal YearAmount3
        {
            get { return GetValue(_year - 2, _period); }
            set { SetValue(_year - 2, _period, value); }
        }

        public decimal YearAmount4
        {
            get { return GetValue(_year - 3, _period); }
            set { SetValue(_year - 3, _period, value); }
        }

        public decimal YearAmount5
        {
            get { return GetValue(_year - 4, _period); }
            set { SetValue(_year - 4, _period, value); }
        }

        public decimal YearAmount6
        {
            get { return GetValue(_year - 5, _period); }
            set { SetValue(_year - 5, _period, value); }
        } 
        #endregion

        #region Private/helper methods

        /// <summary>
        /// Returns the period's amount for the given year index, or 0 when no activity comes back.
        /// Because GetActivityObj creates missing years, even a read adds an activity for that year
        /// to the card.
        /// </summary>
        private decimal GetValue(int year, int period)
        {
            var cardActivity = GetActivityObj(year);

            if (cardActivity == null)
                return 0;

            // Starts at 0, the result for a period such as 13 that matches no case below.
            var result = new decimal();

            switch (period)
            {
                case 1:
                    result = cardActivity.Period1;
                    break;
                case 2:
                    result = cardActivity.Period2;
                    break;
                case 3:
                    result = cardActivity.Period3;
                    break;
                case 4:
                    result = cardActivity.Period4;
                    break;
                case 5:
                    result = cardActivity.Period5;
                    break;
                case 6:
                    result = cardActivity.Period6;
                    break;
                case 7:
                    result = cardActivity.Period7;
                    break;
                case 8:
                    result = cardActivity.Period8;
                    break;
                case 9:
                    result = cardActivity.Period9;
                    break;
                case 10:
                    result = cardActivity.Period10;
                    break;
                case 11:
                    result = cardActivity.Period11;
                    break;
                case 12:
                    result = cardActivity.Period12;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Writes the amount into the chosen period of the year's activity, creating that activity
        /// first if needed. A period outside 1 to 12 matches no case, so the amount is dropped, but
        /// a newly created activity stays on the card.
        /// </summary>
        private void SetValue(int year, int period, decimal amount)
        {
            var cardActivity = GetActivityObj(year);

            if (cardActivity == null)
                return;

            switch (period)
            {
                case 1:
                    cardActivity.Period1 = amount;
                    break;
                case 2:
                    cardActivity.Period2 = amount;
                    break;
                case 3:
                    cardActivity.Period3 = amount;
                    break;
                case 4:
                    cardActivity.Period4 = amount;
                    break;
                case 5:
                    cardActivity.Period5 = amount;
                    break;
                case 6:
                    cardActivity.Period6 = amount;
                    break;
                case 7:
                    cardActivity.Period7 = amount;
                    break;
                case 8:
                    cardActivity.Period8 = amount;
                    break;
                case 9:
                    cardActivity.Period9 = amount;
                    break;
                case 10:
                    cardActivity.Period10 = amount;
                    break;
                case 11:
                    cardActivity.Period11 = amount;
                    break;
                case 12:
                    cardActivity.Period12 = amount;
                    break;
            }
        }

        /// <summary>
        /// Finds the card activity whose YearIndex equals year, taking the first if several match.
        /// When none exists it asks the card for a new activity, stamps the year narrowed to Int16
        /// and appends it, so the next call for that year finds the same object instead of creating
        /// another.
        /// </summary>
        private UICardActivity GetActivityObj(int year)
        {
            var cardActivity = _card.CardActivities.FirstOrDefault(x => x.YearIndex == year);

            if (cardActivity == null)
            {
                cardActivity = _card.GetNewActivity();
                cardActivity.YearIndex = (short)year;

                _card.CardActivities.Add(cardActivity);
            }

            return cardActivity;
        }

        #endregion
    }
}
