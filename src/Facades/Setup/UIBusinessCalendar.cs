/*
 * Holds an editable three-year business calendar for a UI: which dates are working days, and a
 * free-text note for each month. The month keys are built lazily from the current fiscal year in
 * Context. Each weekday default flag fills or empties DatesSelected for every matching date in
 * those three years, and single dates can be added or removed afterwards. GetCustomisedWorkingDays
 * compares DatesSelected with the weekday defaults to produce the calendar days that differ from
 * their default. InsertCalendarEvents loads the month notes and keeps the source events, and the
 * GetChanged…Events methods turn the edited notes back into events to save or to clear.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	using VALNEVIK.Huxley.API.Core;
	using VALNEVIK.Huxley.API.Entities;
	using VALNEVIK.Huxley.UI.Model.Facades.Base;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.API.Services.Entities;

	public class UIBusinessCalendar : UIEntity<ICalendarDay>
	{
		/// <summary>
		/// Number of month keys created in Months: thirty-six consecutive months starting in
		/// January of the year before the current fiscal year.
		/// </summary>
		private const int NUMBER_OF_MONTHS_IN_ADVANCE = 36;
		/// <summary>
		/// Dates treated as working days. Matching is exact DateTime equality, so entries must be
		/// midnight values like those GetDaysOfWeek produces.
		/// </summary>
		private List<DateTime> _datesSelected;
		private DateTime _selectedMonth;
		private Dictionary<DateTime, string> _months;
		private bool _defaultMonday;
		private bool _defaultTuesday;
		private bool _defaultWednesday;
		private bool _defaultThursday;
		private bool _defaultFriday;
		private bool _defaultSaturday;
		private bool _defaultSunday;
		/// <summary>
		/// Each entry pairs a weekday with its value before the change, which is the negation of
		/// the new value. One entry is appended per real change made while Initialising is false.
		/// </summary>
		private List<KeyValuePair<DayOfWeek, bool>> changedStandardDays = new List<KeyValuePair<DayOfWeek, bool>>();
		/// <summary>
		/// Events passed to InsertCalendarEvents, matched by CalendarDate when edited month notes
		/// are turned back into events.
		/// </summary>
		private List<ICalendarEvent> _originalCalendarEvents = new List<ICalendarEvent>();

		public UIBusinessCalendar(ICalendarDay businessCalendar)
			: base(businessCalendar)
		{
		}

		public UIBusinessCalendar()
			: base(null)
		{
		}

		public List<DateTime> DatesSelected
		{
			get
			{
				if (_datesSelected == null)
				{
					_datesSelected = new List<DateTime>();
				}

				return _datesSelected;
			}
			set
			{
				_datesSelected = value;
			}
	   }


		public DateTime SelectedMonth
		{
			get
			{
				return _selectedMonth;
			}

			set
			{
				_selectedMonth = value;
			}
		}

		public string MonthData
		{
			get
			{
				// SelectedMonth must be one of the Months keys, which are first-of-month midnight
				// values. Any other value makes the getter throw KeyNotFoundException, while the
				// setter adds it as a new key.
				return Months[SelectedMonth];
			}

			set
			{
				Months[SelectedMonth] = value;
			}
		}

		private Dictionary<DateTime, string> Months
		{
			get
			{
				if (_months == null)
				{
					_months = new Dictionary<DateTime, string>();
					// Example: fiscal year Y gives keys from January of Y-1 through December of
					// Y+1. Because Context is read here, the first use of Months, MonthData or the
					// event methods needs Context to be available.
					var firstDate = new DateTime(Context.AccountingProperties.CurrentFiscalYear - 1, 1, 1);
					for (int counter = 0; counter < NUMBER_OF_MONTHS_IN_ADVANCE; counter++)
					{
						var newMonth = firstDate.AddMonths(counter);
						_months.Add(newMonth, string.Empty);
					}
				}

				return _months;
			}
		}

		public bool DefaultMonday
		{
			get
			{
				return _defaultMonday;
			}

			set
			{
				_defaultMonday = UpdateDatesSelected(_defaultMonday, value, DayOfWeek.Monday);
			}
		}

		public bool DefaultTuesday
		{
			get
			{
				return _defaultTuesday;
			}

			set
			{
				_defaultTuesday = UpdateDatesSelected(_defaultTuesday, value, DayOfWeek.Tuesday);
			}
		}

		public bool DefaultWednesday
		{
			get
			{
				return _defaultWednesday;
			}

			set
			{
				_defaultWednesday = UpdateDatesSelected(_defaultWednesday, value, DayOfWeek.Wednesday);
			}
		}

		public bool DefaultThursday
		{
			get
			{
				return _defaultThursday;
			}

			set
			{
				_defaultThursday = UpdateDatesSelected(_defaultThursday, value, DayOfWeek.Thursday);
			}
		}

		public bool DefaultFriday
		{
			get
			{
				return _defaultFriday;
			}

			set
			{
				_defaultFriday = UpdateDatesSelected(_defaultFriday, value, DayOfWeek.Friday);
			}
		}

		public bool DefaultSaturday
		{
			get
			{
				return _defaultSaturday;
			}

			set
			{
				_defaultSaturday = UpdateDatesSelected(_defaultSaturday, value, DayOfWeek.Saturday);
			}
		}

		public bool DefaultSunday
		{
			get
			{
				return _defaultSunday;
			}

			set
			{
				_defaultSunday = UpdateDatesSelected(_defaultSunday, value, DayOfWeek.Sunday);
			}
		}

		private bool UpdateDatesSelected(bool oldValue, bool newValue, DayOfWeek dayOfWeek)
		{
			// An unchanged value leaves DatesSelected alone, so single dates toggled for that
			// weekday survive when the same default is set again. A real change discards those
			// toggles: every date of the weekday is removed, and when the new value is true all of
			// them in the three years are added back.
			if (oldValue != newValue)
			{
				DatesSelected.RemoveAll(s => s.DayOfWeek == dayOfWeek);
				
				if (newValue == true)
				{
					var dates = GetDayOfWeekForThreeYears(dayOfWeek);
					DatesSelected.AddRange(dates);
				}

				// Defaults applied while Initialising is true still change DatesSelected but are
				// not recorded for GetChangedStandardDays.
				if (!Initialising)
				{
					changedStandardDays.Add(new KeyValuePair<DayOfWeek, bool>(dayOfWeek, !newValue));
				}
			}

			return newValue;
		}

		private IEnumerable<DateTime> GetDayOfWeekForThreeYears(DayOfWeek dayOfWeek)
		{
			// Uses the year of the first Months key and the next two years. GetDaysOfWeek starts
			// each year from January 1, so whole calendar years are returned, for example 52 or 53
			// Mondays per year.
			var firstYear = Months.First().Key;
			var secondYear = firstYear.AddYears(1);
			var thirdYear = firstYear.AddYears(2);
			var days = firstYear.GetDaysOfWeek(true, dayOfWeek).Concat(secondYear.GetDaysOfWeek(true, dayOfWeek)).Concat(thirdYear.GetDaysOfWeek(true, dayOfWeek));
			return days;
		}

		public bool Initialising
		{
			get;
			set;
		}

		public IEnumerable<ICalendarDay> GetCustomisedWorkingDays()
		{
			// Exceptions are collected weekday by weekday and merged with Union, which drops
			// entries that are equal under ICalendarDay's default equality.
			var sundays = GetDaysVariations(DayOfWeek.Sunday, DefaultSunday);
			var mondays = GetDaysVariations(DayOfWeek.Monday, DefaultMonday);
			var tuesdays = GetDaysVariations(DayOfWeek.Tuesday, DefaultTuesday);
			var wednesdays = GetDaysVariations(DayOfWeek.Wednesday, DefaultWednesday);
			var thursdays = GetDaysVariations(DayOfWeek.Thursday, DefaultThursday);
			var fridays = GetDaysVariations(DayOfWeek.Friday, DefaultFriday);
			var saturdays = GetDaysVariations(DayOfWeek.Saturday, DefaultSaturday);
			return sundays.Union(mondays).Union(tuesdays).Union(wednesdays).Union(thursdays).Union(fridays).Union(saturdays).ToList();
		}

		private List<ICalendarDay> GetDaysVariations(DayOfWeek dayOfWeek, bool defaultValue)
		{
			IEnumerable<DateTime> datesVariations;

			//varation dates may be destributed across at various different dates throughout the 3 years
			if (defaultValue)
			{
				// Default working: the exceptions are dates of this weekday missing from
				// DatesSelected. For example, a Monday the user deselected comes back with
				// IsWorkingDay false.
				datesVariations = GetDayOfWeekForThreeYears(dayOfWeek).ToList().FindAll(s => !DatesSelected.Contains(s));
			}
			else
			{
				// Default non-working: the exceptions are dates of this weekday that were
				// selected. For example, one selected Saturday comes back with IsWorkingDay true.
				datesVariations = DatesSelected.FindAll(s => s.DayOfWeek == dayOfWeek);
			}

			var returnList = new List<ICalendarDay>();
			foreach (var date in datesVariations)
			{
				// Reuses the stored day for the date when the service returns one; otherwise a new
				// item is started for that date.
				var day = CalendarDayService.GetCalendarDayByDate(date);
				if (day == null)
				{
					day = CalendarDayService.GetNewItem();
					day.CalendarDate = date;
				}

				// Every returned day gets the opposite of the weekday's default flag, whether it
				// was loaded from the service or newly created for that date.
				day.IsWorkingDay = !defaultValue;
				returnList.Add(day);
			}

			return returnList;
		}

		public IEnumerable<KeyValuePair<DayOfWeek, bool>> GetChangedStandardDays()
		{
			// Returns the live list, not a copy. It grows with each recorded change and is never
			// cleared in this class.
			return changedStandardDays;
		}

		public void InsertCalendarEvents(IEnumerable<ICalendarEvent> calendarEvents)
		{
			foreach (var calendarEvent in calendarEvents)
			{
				_originalCalendarEvents.Add(calendarEvent);

				// The += reads and then writes the month entry, so CalendarDate must be an
				// existing Months key or the read throws KeyNotFoundException. Events in the same
				// month are concatenated, each followed by a newline.
				Months[calendarEvent.CalendarDate] += string.Format("{0}{1}", calendarEvent.Description, Environment.NewLine);
			}
		}

		public IEnumerable<ICalendarEvent> GetChangedCalendarEvents()
		{
			var returnList = new List<ICalendarEvent>();
			// Every month with non-empty text is returned, whether or not its text differs from
			// the loaded description. Months with empty text are left out.
			foreach (var calendarEvent in Months)
			{
				var date = calendarEvent.Key;
				// Only the first loaded event for a month is reused. With events "A" and "B" in
				// one month, the text is A, newline, B, newline, and after Trim the first event
				// receives both lines as its description.
				var matchingOriginalCalendarEvent = _originalCalendarEvents.FirstOrDefault(s => s.CalendarDate == date);
				if (matchingOriginalCalendarEvent == null && !string.IsNullOrEmpty(calendarEvent.Value))
				{
					matchingOriginalCalendarEvent = CalendarEventService.GetNewItem();
					matchingOriginalCalendarEvent.IsDayOfMonthSpecific = false;
					matchingOriginalCalendarEvent.CalendarDate = date;
				}

				if (matchingOriginalCalendarEvent != null && !string.IsNullOrEmpty(calendarEvent.Value))
				{
					matchingOriginalCalendarEvent.Description = calendarEvent.Value.Trim();
					returnList.Add(matchingOriginalCalendarEvent);
				}
			}

			return returnList;
		}

		/// <summary>
		/// Returns calendar Events that have been deleted by the user - The original Object has not been deleted however the description is now empty
		/// Returns only existing Original Calendar Events 
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ICalendarEvent> GetChangedToEmptyCalendarEvents()
		{
			var returnList = new List<ICalendarEvent>();
			foreach (var calendarEvent in Months)
			{
				var description = calendarEvent.Value;
				if (string.IsNullOrEmpty(description))
				{
					var date = calendarEvent.Key;
					// Pairs an emptied month with the first loaded event for that date, so a month
					// that never had an event yields nothing.
					var matchingOriginalCalendarEvent = _originalCalendarEvents.FirstOrDefault(s => s.CalendarDate == date);
					if (matchingOriginalCalendarEvent != null && !matchingOriginalCalendarEvent.IsNew)
					{
						returnList.Add(matchingOriginalCalendarEvent);
					}
				}
			}

			return returnList;
		}

		/// <summary>
		/// Both services are requested from Context again on every access, so GetDaysVariations
		/// makes one request per date.
		/// </summary>
		private ICalendarEventService CalendarEventService => Context.CreateService<ICalendarEventService>(false);
		private ICalendarDayService CalendarDayService => Context.CreateService<ICalendarDayService>(false);
	}

	internal static class DateTimeExtensions
	{
		/// <summary>
		/// Walks day by day from January 1, or from date itself when startFromBeginningOfYear is
		/// false, until the year changes, and keeps days whose DayOfWeek is in days. An empty days
		/// array gives an empty list. With false, a date late in December yields only the remaining
		/// days of that year.
		/// </summary>
		public static List<DateTime> GetDaysOfWeek(this DateTime date, bool startFromBeginningOfYear, params DayOfWeek[] days)
		{
			var returnList = new List<DateTime>();
			for (var day = startFromBeginningOfYear ? new DateTime(date.Year, 1, 1) : date;
				day.Year == date.Year;
				day = day.AddDays(1))
			{
				if (days.Contains(day.DayOfWeek))
				{
					returnList.Add(day);
				}
			}
			return returnList;
		}
	}
}
