/*
 * Gives a read-only UI view of one timesheet summary entry for a single date. It exposes the entry
 * id, payroll category id, optional activity, job and customer ids, notes, hours and hours paid,
 * each read straight from the business object. Unlike UITimesheetRow, it holds plain ids rather
 * than facade objects.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Timesheet
{
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

    public class UITimesheetSummary : UIObject<ITimesheetSummary>
    {
        public UITimesheetSummary(ITimesheetSummary summary) : base(summary)
        {
        }
        public int Id
        {
            get { return BusinessObject.Id; } 
        }
        public System.DateTime Date 
        {
            get { return this.BusinessObject.Date; }
        }
        public int PayrollCategory 
        {
            get { return this.BusinessObject.PayrollCategory; }
        }
        public int? Activity 
        {
            get { return this.BusinessObject.Activity; }
        }
        public int? Job 
        {
            get { return this.BusinessObject.Job; }
        }
        public int? Customer 
        {
            get { return this.BusinessObject.Customer; }
        }
        public string Notes 
        {
            get { return this.BusinessObject.Notes; }
        }
        public string StartStopDescription 
        {
            get { return this.BusinessObject.StartStopDescription; }
        }
        /// <summary>
        /// One hours value for this entry's Date, where UITimesheetRow holds seven separate days.
        /// </summary>
        public decimal? Hour 
        {
            get { return this.BusinessObject.Hour; }
        }
        public decimal? HoursPaid 
        {
            get { return this.BusinessObject.HoursPaid; }
        }
    }
}
