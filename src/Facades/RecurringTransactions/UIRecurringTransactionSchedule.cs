/*
 * Holds the UI model for recurring transaction schedules. It has one closed generic class for each
 * kind of transaction a schedule can create, wrappers that read and write a periodic schedule
 * business object, and a read-only row for schedule lists. The periodic wrappers pass each
 * property straight to the business object and get their validator from a schedule service created
 * through Context. The list row adds display text for frequency and next due date, and it gives
 * its Id as its identity.
 */
using System;

using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;

using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
	/// <summary>
	/// Each of these empty classes fixes the generic schedule base to one transaction kind. The six
	/// type arguments come in this order: the create-from-template action, its service, the
	/// prompt-user action, that action's service, and the two UI wrappers. Adding a kind means
	/// adding one more class like these with all six types.
	/// </summary>
	public class UIRecurringTransactionScheduleCashPaymentEvent : UIRecurringTransactionScheduleBase<ICreateCashPaymentEventFromTemplateAction, ICreateCashPaymentEventFromTemplateActionService, 
									IPromptUserToCreateCashPaymentEventFromTemplateAction, IPromptUserToCreateCashPaymentEventFromTemplateActionService, UICreateCashPaymentEventFromTemplateAction, UIPromptUserToCreateCashPaymentEventFromTemplateAction>
	{
	}

	public class UIRecurringTransactionScheduleCashReceiptEvent : UIRecurringTransactionScheduleBase<ICreateCashReceiptEventFromTemplateAction, ICreateCashReceiptEventFromTemplateActionService, 
									IPromptUserToCreateCashReceiptEventFromTemplateAction, IPromptUserToCreateCashReceiptEventFromTemplateActionService, UICreateCashReceiptEventFromTemplateAction, UIPromptUserToCreateCashReceiptEventFromTemplateAction> 
	{
	}

	public class UIRecurringTransactionScheduleGeneralAccountingEvent : UIRecurringTransactionScheduleBase<ICreateGeneralAccountingEventFromTemplateAction, ICreateGeneralAccountingEventFromTemplateActionService,
									IPromptUserToCreateGeneralAccountingEventFromTemplateAction, IPromptUserToCreateGeneralAccountingEventFromTemplateActionService, UICreateGeneralAccountingEventFromTemplateAction, UIPromptUserToCreateGeneralAccountingEventFromTemplateAction>
	{
	}

	public class UIRecurringTransactionSchedulePurchaseEvent : UIRecurringTransactionScheduleBase<ICreatePurchaseEventFromTemplateAction, ICreatePurchaseEventFromTemplateActionService, 
										IPromptUserToCreatePurchaseEventFromTemplateAction, IPromptUserToCreatePurchaseEventFromTemplateActionService, UICreatePurchaseEventFromTemplateAction, UIPromptUserToCreatePurchaseEventFromTemplateAction>
	{

	}

	public class UIRecurringTransactionSchedulePurchaseOrder : UIRecurringTransactionScheduleBase<ICreatePurchaseOrderFromTemplateAction, ICreatePurchaseOrderFromTemplateActionService, 
										IPromptUserToCreatePurchaseOrderFromTemplateAction, IPromptUserToCreatePurchaseOrderFromTemplateActionService, UICreatePurchaseOrderFromTemplateAction, UIPromptUserToCreatePurchaseOrderFromTemplateAction>
	{

	}

	public class UIRecurringTransactionSchedulePurchaseQuote : UIRecurringTransactionScheduleBase<ICreatePurchaseQuoteFromTemplateAction, ICreatePurchaseQuoteFromTemplateActionService, 
										IPromptUserToCreatePurchaseQuoteFromTemplateAction, IPromptUserToCreatePurchaseQuoteFromTemplateActionService, UICreatePurchaseQuoteFromTemplateAction, UIPromptUserToCreatePurchaseQuoteFromTemplateAction>
	{

	}

	public class UIRecurringTransactionScheduleSaleOrder : UIRecurringTransactionScheduleBase<ICreateSaleOrderFromTemplateAction, ICreateSaleOrderFromTemplateActionService,
										IPromptUserToCreateSaleOrderFromTemplateAction, IPromptUserToCreateSaleOrderFromTemplateActionService, UICreateSaleOrderFromTemplateAction, UIPromptUserToCreateSaleOrderFromTemplateAction>
	{

	}

	public class UIRecurringTransactionScheduleSaleQuote : UIRecurringTransactionScheduleBase<ICreateSaleQuoteFromTemplateAction, ICreateSaleQuoteFromTemplateActionService,
										IPromptUserToCreateSaleQuoteFromTemplateAction, IPromptUserToCreateSaleQuoteFromTemplateActionService, UICreateSaleQuoteFromTemplateAction, UIPromptUserToCreateSaleQuoteFromTemplateAction>
	{

	}
	/// <summary>
	/// Adds the sub-period fields to a periodic schedule. Like the base properties, each one reads
	/// and writes the business object directly, and no change notice is raised here.
	/// </summary>
	public class UISubPeriodicSchedule : UIPeriodicScheduleBase<ISubPeriodicSchedule, ISubPeriodicScheduleService>
	{
		public UISubPeriodicSchedule(ISubPeriodicSchedule bo) : base(bo) { }


		public int AdvancedDaysReminder
		{
			get { return BusinessObject.AdvancedDaysReminder; }
			set { BusinessObject.AdvancedDaysReminder = value; }
		}

		public ScheduleFrequency SubPeriodFrequency
		{
			get { return BusinessObject.SubPeriodFrequency; }
			set { BusinessObject.SubPeriodFrequency = value; }
		}

		public DateTime? SubPeriodNextDue
		{
			get { return BusinessObject.SubPeriodNextDue; }
			set { BusinessObject.SubPeriodNextDue = value; }
		}
	}

	public class UIPeriodicSchedule : UIPeriodicScheduleBase<IPeriodicSchedule, IPeriodicScheduleService>
	{
		public UIPeriodicSchedule(IPeriodicSchedule bo) : base(bo) { }
	}

	/// <summary>
	/// The constraints require the service type to be both a business object service and a schedule
	/// service for the same schedule type. Because of this, the one instance GetValidator creates
	/// can serve as the validator.
	/// </summary>
	public abstract class UIPeriodicScheduleBase<TIPeriodicSchedule, TIPeriodicScheduleService> : UIEntity<TIPeriodicSchedule>
		where TIPeriodicSchedule : class, IPeriodicSchedule
		where TIPeriodicScheduleService : class, IBusinessObjectService<TIPeriodicSchedule>, IScheduleServiceBase<TIPeriodicSchedule>
	{
		public UIPeriodicScheduleBase(TIPeriodicSchedule bo) : base(bo) { }

		protected override object GetValidator()
		{
            // Context must be an IServiceCreator, or the cast throws InvalidCastException.
            // CreateService is called on every call, with false passed as its flag.
            return ((IServiceCreator)Context).CreateService<TIPeriodicScheduleService>(false);

		}

		

		public string Name
		{
			get { return BusinessObject.Name; }
			set { BusinessObject.Name = value; }
		}

		public ScheduleFrequency Frequency
		{
			get { return BusinessObject.Frequency; }
			set { BusinessObject.Frequency = value; }
		}

		public DateTime NextDueDate
		{
			get { return BusinessObject.NextDueDate; }
			set { BusinessObject.NextDueDate = value; }
		}

		public DateTime? NextDueDate2
		{
			get { return BusinessObject.NextDueDate2; }
			set { BusinessObject.NextDueDate2 = value; }
		}

		public RepetitionType Recurrence
		{
			get { return BusinessObject.Recurrence; }
			set { BusinessObject.Recurrence = value; }
		}

		public DateTime? EndDate
		{
			get { return BusinessObject.EndDate; }
			set { BusinessObject.EndDate = value; }
		}

		/// <summary>
		/// Times and RemainingTimes are both nullable and are set separately. Nothing here keeps
		/// RemainingTimes in step with Times.
		/// </summary>
		public int? Times
		{
			get { return BusinessObject.Times; }
			set { BusinessObject.Times = value; }
		}

		public int? RemainingTimes
		{
			get { return BusinessObject.RemainingTimes; }
			set { BusinessObject.RemainingTimes = value; }
		}
	}

	public class UIRecurringTransactionScheduleSaleEvent : UIRecurringTransactionScheduleBase<ICreateSaleEventFromTemplateAction, ICreateSaleEventFromTemplateActionService, 
										IPromptUserToCreateSaleEventFromTemplateAction, IPromptUserToCreateSaleEventFromTemplateActionService,UICreateSaleEventFromTemplateAction,UIPromptUserToCreateSaleEventFromTemplateAction>
	{

	}

	/// <summary>
	/// A read-only row for a schedule list. Only FrequencyText and NextDueText compute anything,
	/// and the other properties read the list entry.
	/// </summary>
	public class UIRecurringTransactionScheduleList : UIObject<IScheduleList>
	{
		public UIRecurringTransactionScheduleList(IScheduleList sl) : base(sl) { }

		public int Id
		{
			get { return BusinessObject.Id; }
		}
		public string Name
		{
			get { return BusinessObject.Name; }
		}

		public ScheduleFrequency Frequency
		{
			get { return BusinessObject.Frequency; }			
		}

		public string FrequencyText
		{
			get
			{
				// Context must be set, since its ProductProfile picks the localised text, and a
				// null Context throws NullReferenceException.
				return Frequency.GetLocalisedText(Context.ProductProfile);
			}
		}

		public DateTime? LastPosted
		{
			get { return BusinessObject.LastPosted; }
			
		}

		public DateTime? NextDue
		{
			get { return BusinessObject.NextDue; }
			
		}

		public virtual string NextDueText
		{
			// Adds three spaces when the next due date is after today for the client, and " *"
			// otherwise. With today as 10 March, a due date of 11 March shows the date plus
			// spaces, while 10 March or earlier is starred. A missing next due date gives an empty
			// string.
			get { return BusinessObject.NextDue.HasValue ? BusinessObject.NextDue.Value.ToShortDateString() + ((BusinessObject.NextDue.Value > DateUtility.TodayForClient()) ? "   " : " *") : string.Empty; }
		}

        public VALNEVIK.Huxley.Presentation.API.PresentationEntities.ScheduleType Type
        {
            get { return BusinessObject.Type; }
            
        }

		public int ActionId
		{
			get { return BusinessObject.ActionId; }
						
		}


	    public TemplateType TemplateType
	    {
            get { return BusinessObject.TemplateType; }
            
	    }

	    public decimal Amount
	    {
	        // The amount comes from the template, not from a posted transaction.
	        get { return BusinessObject.TemplateAmount; }

	    }

        /// <summary>
        /// The identity is the entry's Id, which is never null.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }
    }
}
