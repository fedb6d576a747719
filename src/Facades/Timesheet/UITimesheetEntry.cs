/*
 * Wraps a payroll timesheet entry for the UI and forwards every property read and write straight
 * to the BusinessObject held by the UIEntity base. Nothing is stored in this wrapper, so a write
 * shows up at once on the business object. HoursPaid is the only property here that has no setter.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Diagnostics.CodeAnalysis;

namespace VALNEVIK.Huxley.UI.Model.Facades.Timesheet
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UITimesheetEntry : UIEntity<ITimesheetEntry>
  {
    public UITimesheetEntry(ITimesheetEntry timesheetEntry) : base(timesheetEntry)
    {
    }

    public decimal Hours
    {
      get { return BusinessObject.Hours; }
      set
      {
        BusinessObject.Hours = value;
      }
    }

    public DateTime Date
    {
      get { return BusinessObject.Date; }
      set
      {
        BusinessObject.Date = value;
      }
    }

    /// <summary>
    /// With no setter, the UI can show hours paid but cannot write them through this wrapper.
    /// </summary>
    public decimal HoursPaid
    {
      get { return BusinessObject.HoursPaid; }
    }

    public string Notes
    {
      get { return BusinessObject.Notes; }
      set
      {
        BusinessObject.Notes = value;
      }
    }

    public string StartStopDescription
    {
      get { return BusinessObject.StartStopDescription; }
      set
      {
        BusinessObject.StartStopDescription = value;
      }
    }

    public int HourlyWagesPayrollCategoryId
    {
      get { return BusinessObject.HourlyWagesPayrollCategoryId; }
      set { BusinessObject.HourlyWagesPayrollCategoryId = value; }
    }

    public int EmployeeId
    {
      get { return BusinessObject.EmployeeId; }
      set { BusinessObject.EmployeeId = value; }
    }

    /// <summary>
    /// Customer and job ids are nullable, and a null is passed through unchanged in both
    /// directions.
    /// </summary>
    public int? CustomerId
    {
      get { return BusinessObject.CustomerId; }
      set { BusinessObject.CustomerId = value; }
    }

    public int? JobId
    {
      get { return BusinessObject.JobId; }
      set { BusinessObject.JobId = value; }
    }
  }
}
