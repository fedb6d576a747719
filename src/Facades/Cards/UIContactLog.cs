/*
 * Presents contact log entries to the UI in two forms: UIContactLog for editing and
 * UIContactLogSummary as a read-only view of a summary record. Both show elapsed time, stored as
 * whole minutes, as hours and minutes joined by the current culture's time separator, and
 * UIContactLog also parses that text back into minutes. Several getters fall back to MinValue,
 * null or an empty string when there is no business object, while the setters assume one is
 * present.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIContactLog : UIEntity<IContactLog>
    {
        /// <summary>
        /// Cached card lookup, built lazily by ContactCard and replaced by its setter.
        /// </summary>
        private UICardLookup _lookup;

        public UIContactLog(IContactLog contactLog) : base(contactLog) { }

        [BusinessEntityPropertyMapping("ContactName")]
        public String ContactName
        {
            get
            {
                return BusinessObject.ContactName;
            }
            set
            {
                BusinessObject.ContactName = value;
            }
        }

        [BusinessEntityPropertyMapping("ContactDate")]
        public DateTime ContactDate
        {
            // Returns DateTime.MinValue when no business object is wrapped, instead of throwing.
            get
            {
                if (BusinessObject != null)
                return BusinessObject.ContactDate;
                return DateTime.MinValue;
            }
            set
            {
                BusinessObject.ContactDate = value;
            }
        }

        [BusinessEntityPropertyMapping("NextContactDate")]
        public DateTime? NextContactDate
        {
            get
            {
                if (BusinessObject != null)
                    if (BusinessObject.NextContactDate.HasValue)
                    return BusinessObject.NextContactDate.Value;
                return null;
            }
            set
            {
                BusinessObject.NextContactDate = value;
            }
        }

        /// <summary>
        /// Boxes the next contact date as object, or returns null when unset; unlike
        /// NextContactDate it reads BusinessObject without a null check.
        /// </summary>
        public object NextContactDateNullable
        {
            get
            {
                if (BusinessObject.NextContactDate == null)
                    return null;
                else
                    return BusinessObject.NextContactDate.GetValueOrDefault();
            }
        }

        [BusinessEntityPropertyMapping("Notes")]
        public String Notes
        {
            get
            {
                if (BusinessObject != null)
                   return BusinessObject.Notes;
                 return string.Empty;
            }
            set
            {
                BusinessObject.Notes = value;
            }
        }

        /// <summary>
        /// The first read builds the lookup from the current CardId and keeps it, so a CardId
        /// changed other than through this setter is not reflected. The setter needs a non-null
        /// value because it copies value.Id into CardId.
        /// </summary>
        public UICardLookup ContactCard
        {
            get
            {
                if(_lookup == null)
                    _lookup = this.BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId);

                return _lookup;
            }
            set
            {
                _lookup = value;
                BusinessObject.CardId = value.Id;
            }
        }

        [BusinessEntityPropertyMapping("ElapseTime")]
        public String ElapseTime
        {
            // Formats minutes as hours and minutes: 135 gives hr 2 and min 15, shown as 02:15 with
            // a colon separator, and 6000 gives 100:00 with three hour digits. Zero, a negative
            // value or no business object yields an empty string.
            get
            {
               var elapseTimeStr = string.Empty;
                var timeSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

                if (BusinessObject != null && BusinessObject.ElapseTime > 0)
                {
                    var hr = BusinessObject.ElapseTime / 60;
                    var min = BusinessObject.ElapseTime % 60;

                    elapseTimeStr = Convert.ToString(hr).PadLeft(hr < 100 ? 2 : 3, '0');
                    elapseTimeStr += timeSeparator;
                    elapseTimeStr += Convert.ToString(min).PadLeft(2, '0');
                }

                return elapseTimeStr;
            }
            // Parses text back to minutes. With the separator, the first part counts hours and the
            // second minutes: 1:30 gives 90, 2: gives 120, 1:75 gives 135, and the third part of
            // 1:30:00 is ignored. Without it, the whole text is minutes, so 45 gives 45 and an
            // empty string stores 0. The value must not be null, since Contains is called on it
            // first.
            set
            {

                var minuites = 0;
                try
                {
                    var timeSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

                    if (value.Contains(timeSeparator))
                    {
                        // Splits on the first character of the separator only.
                        var sMyTime = value.Split(timeSeparator[0]);
                        minuites = int.Parse(sMyTime[0]) * 60;

                        if (sMyTime.Length > 1 && sMyTime[1].ToString() != string.Empty)
                        {
                            minuites += int.Parse(sMyTime[1]);
                        }
                    }
                    else if (value.Length > 0)
                    {
                        minuites = Convert.ToInt32(value);
                    }

                    // Assigned only after parsing succeeds, so text that fails with a format,
                    // overflow or argument error is swallowed and leaves the stored minutes
                    // unchanged.
                    BusinessObject.ElapseTime = minuites;
                }
                catch (ArgumentException)
                {
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Read-only counterpart for a contact log summary, with the same fallbacks and elapsed time
    /// format as UIContactLog but no setters.
    /// </summary>
    public class UIContactLogSummary : UIObject<IContactLogSummary>
    {
        public UIContactLogSummary(IContactLogSummary contactLog) : base(contactLog) { }

        public String ContactName
        {
            get
            {
                return BusinessObject.ContactName;
            }
        }

        public DateTime ContactDate
        {
            get
            {
                if (BusinessObject != null)
                    return BusinessObject.ContactDate;
                return DateTime.MinValue;
            }
        }
        public DateTime? NextContactDate
        {
            get
            {
                if (BusinessObject != null)
                    if (BusinessObject.NextContactDate.HasValue)
                        return BusinessObject.NextContactDate.Value;
                return null;
            }
        }

        public object NextContactDateNullable
        {
            get
            {
                if (BusinessObject.NextContactDate == null)
                    return null;
                else
                    return BusinessObject.NextContactDate.GetValueOrDefault();
            }
        }

        public String Notes
        {
            get
            {
                if (BusinessObject != null)
                    return BusinessObject.Notes;
                return string.Empty;
            }
        }

        public String ElapseTime
        {
            get
            {
                var elapseTimeStr = string.Empty;
                var timeSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

                if (BusinessObject != null && BusinessObject.ElapseTime > 0)
                {
                    var hr = BusinessObject.ElapseTime / 60;
                    var min = BusinessObject.ElapseTime % 60;

                    elapseTimeStr = Convert.ToString(hr).PadLeft(hr < 100 ? 2 : 3, '0');
                    elapseTimeStr += timeSeparator;
                    elapseTimeStr += Convert.ToString(min).PadLeft(2, '0');
                }

                return elapseTimeStr;
            }
        }

        /// <summary>
        /// Unlike the date and notes getters, this assumes a business object is present.
        /// </summary>
        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }
    }

    /// <summary>
    /// List facade over IContactLog items, started empty or from a given sequence.
    /// </summary>
    public class UIContactLogList : UIEntityList<UIContactLog, IContactLog>
    {
        public UIContactLogList() { }
        public UIContactLogList(IEnumerable<IContactLog> contactLogList) : base(contactLogList) { }
    }
}
