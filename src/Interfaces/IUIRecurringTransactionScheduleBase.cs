using System;
using M = VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using C = VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// The model interface for cheque and journal transaction schedules.
  /// </summary>
  public interface IUIRecurringTransactionScheduleBase : IUIObject<IBusinessObject>
  {
    /// <summary>
    /// Gets or sets the name of the schedule.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the next due date.
    /// </summary>
    DateTime NextDueDate { get; set; }

    /// <summary>
    /// Gets or sets the next due date for scenarios when multiple recurring transactions are due for the schedule.
    /// </summary>
    DateTime? NextDueDate2 { get; set; }

    /// <summary>
    /// Gets or sets the schedule frequency.
    /// </summary>
    ScheduleFrequency Frequency { get; set; }

    /// <summary>
    /// Gets or sets the end date of the schedule.
    /// </summary>
    DateTime? EndDate { get; set; }

    /// <summary>
    /// Gets or sets the recurrence of the schedule i.e. whether to use end date or number of times.
    /// </summary>
    RepetitionType Recurrence { get; set; }

    /// <summary>
    /// Gets or sets the remaining times of the schedule must be repeated.
    /// </summary>
    int? Times { get; set; }

    /// <summary>
    /// Gets or sets the remaining times of the schedule must be repeated.
    /// </summary>
    int? RemainingTimes { get; set; }

    /// <summary>
    /// Gets or sets the number of days the user will be reminded to enter the payment of schedule.
    /// </summary>
    int AdvancedDaysReminder { get; set; }

    /// <summary>
    /// Gets the sub-period frequency of the schedule.
    /// </summary>
    ScheduleFrequency SubPeriodFrequency { get; }

    /// <summary>
    /// Gets or sets the template ID for transaction.
    /// </summary>
    int TemplateId { get; set; }

    /// <summary>
    /// Gets or sets the alert type of the schedule when being processed.
    /// </summary>
    RecurringScheduleAlertType RecurringScheduleAlertType { get; set; }

    /// <summary>
    /// Gets or sets the user who will be recieving the notifications of the schedule transactions
    /// </summary>
    IUIUser RemindUser { get; set; }

    /// <summary>
    /// Gets or savees the option for the schedule when being processed.
    /// </summary>
    RecurringScheduleAlertOptions RecurringScheduleAlertOptions { get; set; }

    /// <summary>
    /// Gets or sets the user who will be recieving the notifications of the schedule transactions
    /// </summary>
    IUIUser NotifyUser { get; set; }

    /// <summary>
    /// Gets or sets whether the schedule check number to be custom is using print or custom.
    /// </summary>
    RecurringScheduleCheckIdGeneratorSource CheckIdGeneratorSource { get; set; }

    /// <summary>
    /// Gets or sets the custom check number of the schedule
    /// </summary>
    string CheckCustomNumber { get; set; }

    /// <summary>
    /// Gets or sets whether the schedule is selected for editing (check box cell present in the UI)
    /// </summary>
    bool SaveMyChanges { get; set; }

    #region Methods

    /// <summary>
    /// Injects the business object to the presentation model.
    /// </summary>
    /// <param name="schedule">The business object.</param>
    void InjectBusinessObject(ISchedule schedule);

    /// <summary>
    /// Checks whether the schedule is periodic or not.
    /// </summary>
    /// <returns>A boolean value indicating whether the schedule is periodic or not.</returns>
    bool IsPeriodicSchedule();

    /// <summary>
    /// Checks whether the schedule process record automatically enabled.
    /// </summary>
    /// <returns>A boolean value indicating whether the schedule process record automatically enabled.</returns>    
    bool IsAutomaticallyRecorded();

    #endregion
  }
}
