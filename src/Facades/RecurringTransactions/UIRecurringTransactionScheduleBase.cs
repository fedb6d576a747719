/*
 * Presents one recurring-transaction schedule to the UI as a single flat object. Underneath, it
 * holds exactly one schedule wrapper (periodic or sub-periodic) and exactly one action wrapper
 * (record automatically, or prompt the user to record). Almost every property dispatches to
 * whichever wrapper is currently non-null. Setting RecurringScheduleAlertType or
 * RecurringScheduleAlertOptions can replace a wrapper with a new business object of the other
 * kind, copying the shared fields across. One of the typed InjectBusinessObject overloads must run
 * before any property is read, because until then both pairs of fields are null and the
 * dispatching properties would dereference null. Rules and validation of the wrapped objects are
 * re-targeted onto this facade's property names through the mapping attributes and
 * GetObjectByMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    /// <summary>
    /// The type parameters pair each action business interface with its service and its UI wrapper.
    /// The new() constraints on the two UI wrapper types let BuildUIObject create them.
    /// </summary>
    public class UIRecurringTransactionScheduleBase<TICreateAction, TICreateActionService,
        TIPromptUserToCreateAction, TIPromptUserToCreateActionService, TUICreateAction, TUIPromptUserToCreateAction> : UIObject<IUIRecurringTransactionScheduleBase>, 
            IUIRecurringTransactionScheduleBase
        where TICreateAction : class, ICreateFromTemplateAction
        where TICreateActionService : class, IActionServiceBase<TICreateAction>
        where TIPromptUserToCreateAction : class, ICreateFromTemplateAction
        where TIPromptUserToCreateActionService : class, IActionServiceBase<TIPromptUserToCreateAction>
        where TUICreateAction : UICreateEventFromTemplateAction<TICreateAction, TICreateActionService>,
        	IUICreateFromTemplateAction, new()
        where TUIPromptUserToCreateAction : UIPromptUserToCreateEventFromTemplateAction<TIPromptUserToCreateAction, TIPromptUserToCreateActionService>, new()

    {
        /// <summary>
        /// After injection, exactly one of this field and _uiSubPeriodicSchedule is non-null, and
        /// IsPeriodicSchedule tests only this one. Every schedule property relies on that
        /// exclusivity.
        /// </summary>
        private UIPeriodicSchedule _uiPeriodicSchedule;
        private UISubPeriodicSchedule _uiSubPeriodicSchedule;
        /// <summary>
        /// Exclusive with _uiPromptToCreateAction in the same way; IsAutomaticallyRecorded tests
        /// only this field, so assigning both or neither would break every action property.
        /// </summary>
        private TUICreateAction _uiAutoCreateAction;
        private TUIPromptUserToCreateAction _uiPromptToCreateAction;
        /// <summary>
        /// Cached so the setter can skip a user with the same Id; this user's Id is written only to
        /// the prompt action.
        /// </summary>
        private IUIUser _remindUser;
        private IUIUser _notifyUser;
        private bool _saveMyChanges;

        /// <summary>
        /// Rules supplied by the container overload of InjectBusinessObject. While null, GetRules
        /// asks the matching service instead; the ISchedule overload never sets them.
        /// </summary>
        private IEnumerable<IBusinessRuleDescriptor> _promptUserCreateRules;
        private IEnumerable<IBusinessRuleDescriptor> _subPeriodScheduleRules;

        /// <summary>
        /// Resolved through the context on each access rather than held in a field.
        /// </summary>
        private TICreateActionService CreateActionService
        {
            get { return this.Context.CreateService<TICreateActionService>(); }
        }

        private TIPromptUserToCreateActionService PromptUserToCreateActionService
        {
            get { return this.Context.CreateService<TIPromptUserToCreateActionService>(); }
        }

        private IPeriodicScheduleService PeriodicScheduleService
        {
            get { return this.Context.CreateService<IPeriodicScheduleService>(); }
        }

        private ISubPeriodicScheduleService SubPeriodicScheduleService
        {
            get { return this.Context.CreateService<ISubPeriodicScheduleService>(); }
        }

        public UIPeriodicSchedule UIPeriodicSchedule
        {
            get
            {
                return _uiPeriodicSchedule;
            }
        }

        public UISubPeriodicSchedule UISubPeriodicSchedule
        {
            get
            {
                return _uiSubPeriodicSchedule;
            }
        }

        public TUICreateAction UICreateFromTemplateAction
        {
            get
            {
                return _uiAutoCreateAction;
            }
        }

        public TUIPromptUserToCreateAction UIPromptUserToCreateFromTemplateAction
        {
            get
            {
                return _uiPromptToCreateAction;
            }
        }

        /// <summary>
        /// Each facade property carries one mapping per schedule type, so rules and validation
        /// results from either wrapper are reported against the same facade name.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "Name")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "Name")]
        public string Name
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.Name : _uiSubPeriodicSchedule.Name; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.Name = value;
                else
                    _uiSubPeriodicSchedule.Name = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "Frequency")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "Frequency")]
        public ScheduleFrequency Frequency
        {
            get { return IsPeriodicSchedule()? _uiPeriodicSchedule.Frequency : _uiSubPeriodicSchedule.Frequency; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.Frequency = value;
                else
                    _uiSubPeriodicSchedule.Frequency = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "NextDueDate")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "NextDueDate")]
        public DateTime NextDueDate
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.NextDueDate : _uiSubPeriodicSchedule.NextDueDate; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.NextDueDate = value;
                else
                    _uiSubPeriodicSchedule.NextDueDate = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "NextDueDate2")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "NextDueDate2")]
        public DateTime? NextDueDate2
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.NextDueDate2 : _uiSubPeriodicSchedule.NextDueDate2; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.NextDueDate2 = value;
                else
                    _uiSubPeriodicSchedule.NextDueDate2 = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "Recurrence")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "Recurrence")]
        public RepetitionType Recurrence
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.Recurrence : _uiSubPeriodicSchedule.Recurrence; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.Recurrence = value;
                else
                    _uiSubPeriodicSchedule.Recurrence = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "EndDate")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "EndDate")]
        public DateTime? EndDate
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.EndDate : _uiSubPeriodicSchedule.EndDate; }
            set
            {
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.EndDate = value;
                else
                    _uiSubPeriodicSchedule.EndDate = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "Times")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "Times")]
        public int? Times
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.Times : _uiSubPeriodicSchedule.Times; }
            set
            {
                // The value is compared first, so assigning an unchanged count leaves
                // RemainingTimes alone. A real change resets the remaining count: Times going from
                // 12 to 6 also sets RemainingTimes to 6.
                if (IsPeriodicSchedule() && _uiPeriodicSchedule.Times != value)
                {
                    _uiPeriodicSchedule.Times = value;
                    RemainingTimes = value;
                }
                else if (!IsPeriodicSchedule() && _uiSubPeriodicSchedule.Times != value)
                {
                    _uiSubPeriodicSchedule.Times = value;
                    RemainingTimes = value;
                }
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "RemainingTimes")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "RemainingTimes")]
        public int? RemainingTimes
        {
            get { return IsPeriodicSchedule() ? _uiPeriodicSchedule.RemainingTimes : _uiSubPeriodicSchedule.RemainingTimes; }
            set
            {
                //Prompt user to create lesson learn: Side effect of setting RemainingTimes
                //Setting the RemainingTimes property causes a OnUIPropertyChanged which causes the Prompt user change.
                //Hence why the UIObjectPropertyChanged was surpressed, so the Prompt User to create is not mistakenly triggered
                var suppressUiPropertyChanged = SuppressUIPropertyChanged;
                // The previous flag is saved and restored rather than forced back to false, so a
                // caller that had already suppressed notifications is still suppressed afterwards.
                SuppressUIPropertyChanged = true;
                if (IsPeriodicSchedule())
                    _uiPeriodicSchedule.RemainingTimes = value;
                else
                    _uiSubPeriodicSchedule.RemainingTimes = value;
                SuppressUIPropertyChanged = suppressUiPropertyChanged;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "NextDueDate")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "NextDueDate")]
        public RecurringScheduleAlertType RecurringScheduleAlertType
        {
            // The alert type is not stored; it is derived from which action wrapper exists.
            get { return IsAutomaticallyRecorded() ? RecurringScheduleAlertType.RecordAutomatically : RecurringScheduleAlertType.RemindMeToRecord; }
            set
            {
                var raiseNextDueDateUIPropertyChanged = new Action(() =>
                {
                    InvokeUIPropertyChanged(ObjectDescriber.GetName<IUIRecurringTransactionScheduleBase, DateTime>(r => r.NextDueDate));
                });

                // Switching to RemindMeToRecord copies the automatic action's settings into a
                // fresh prompt action from the service. The result is a new business object rather
                // than a conversion of the old one, and the automatic wrapper is dropped.
                if (value == RecurringScheduleAlertType.RemindMeToRecord && IsAutomaticallyRecorded())
                {
                    var newButSameAuto = (TIPromptUserToCreateAction)CopyAction(_uiAutoCreateAction.BusinessObject, PromptUserToCreateActionService.GetNewItem());
                    _uiPromptToCreateAction = GetNewUIPromptUserToCreateAction(newButSameAuto);
                    _uiAutoCreateAction = null;
                    // NextDueDate is re-announced because its past-date warning in
                    // ExtendUIValidationResults applies only while recording automatically, so
                    // switching mode changes that result.
                    raiseNextDueDateUIPropertyChanged();
                }
                else if (value == RecurringScheduleAlertType.RecordAutomatically && !IsAutomaticallyRecorded())
                {
                    // The reverse switch copies the prompt action into a fresh automatic action
                    // obtained from the create service.
                    var newButSameAuto = (TICreateAction)CopyAction(_uiPromptToCreateAction.BusinessObject, CreateActionService.GetNewItem());
                    _uiAutoCreateAction = GetNewUICreateAction(newButSameAuto);
                    _uiPromptToCreateAction = null;
                    // Order matters here: the automatic wrapper is assigned first, so the options
                    // setter sees IsAutomaticallyRecorded as true and sets NotifyUser on the new
                    // automatic action. NoAlert also turns a sub-periodic schedule back into a
                    // periodic one.
                    RecurringScheduleAlertOptions = RecurringScheduleAlertOptions.NoAlert;
                    raiseNextDueDateUIPropertyChanged();
                }
            }
        }

        [BusinessEntityPropertyMapping(typeof(IUICreateFromTemplateAction), "NotifyUserId")]
        public IUIUser RemindUser
        {
            get { return _remindUser; }
            set
            {
                // A user with the same Id as the cached one is ignored, leaving the action
                // untouched.
                if (_remindUser != null && _remindUser.Id == value.Id)
                    return;
                // While recording automatically, only the cached user changes; the NotifyUser
                // setter is the one that writes to the automatic action.
                if (!IsAutomaticallyRecorded()) 
                    _uiPromptToCreateAction.NotifyUserId = (int)value.Id;
                _remindUser = value;
            }
        }

        /// <summary>
        /// Not stored: it is derived from the schedule kind and the prompt action's NotifyUser
        /// flag. Any sub-periodic schedule reads as OverdueAlert.
        /// </summary>
        public RecurringScheduleAlertOptions RecurringScheduleAlertOptions
        {
            get
            {
                // For a periodic schedule, automatic recording always reads NoAlert, and a prompt
                // action reads AlertDueToday only when its NotifyUser flag is set.
                if (IsPeriodicSchedule())
                {
                    if (IsAutomaticallyRecorded()) return RecurringScheduleAlertOptions.NoAlert;
                    return (_uiPromptToCreateAction.NotifyUser) ? RecurringScheduleAlertOptions.AlertDueToday : RecurringScheduleAlertOptions.NoAlert;
                }
                return RecurringScheduleAlertOptions.OverdueAlert;
            }
            set
            {
                // The option decides the schedule kind: NoAlert and AlertDueToday need a periodic
                // schedule, and OverdueAlert needs a sub-periodic one. A mismatch is resolved by
                // copying the shared fields into a new item of the other kind from its service.
                if ((value == RecurringScheduleAlertOptions.NoAlert || value == RecurringScheduleAlertOptions.AlertDueToday) && !IsPeriodicSchedule()) 
                { 
                    var copy = CopyPeriodicSchedule(_uiSubPeriodicSchedule.BusinessObject, PeriodicScheduleService.GetNewItem());
                    _uiPeriodicSchedule = GetNewUIPeriodicSchedule(copy);
                    _uiSubPeriodicSchedule = null;
                }
                else if (value == RecurringScheduleAlertOptions.OverdueAlert && IsPeriodicSchedule())
                {
                    var copy = (ISubPeriodicSchedule)CopyPeriodicSchedule(_uiPeriodicSchedule.BusinessObject, SubPeriodicScheduleService.GetNewItem());
                    _uiSubPeriodicSchedule = GetNewUISubPeriodicSchedule(copy);
                    // CopyPeriodicSchedule copies no sub-period fields, so the frequency is set
                    // here to Monthly, matching the fixed SubPeriodFrequency getter.
                    _uiSubPeriodicSchedule.SubPeriodFrequency = ScheduleFrequency.Monthly;
                    _uiPeriodicSchedule = null;
                }

                // After any switch, an automatic action always gets NotifyUser true. A prompt
                // action gets it for every option except NoAlert; for example, OverdueAlert on a
                // prompt action ends with a sub-periodic schedule and NotifyUser true.
                if (IsAutomaticallyRecorded())
                    _uiAutoCreateAction.NotifyUser = true;
                else
                    _uiPromptToCreateAction.NotifyUser = value != RecurringScheduleAlertOptions.NoAlert;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "AdvancedDaysReminder")]
        public int AdvancedDaysReminder
        {
            // A periodic schedule has no advance reminder: the getter reads 0 and the setter does
            // nothing.
            get { return IsPeriodicSchedule() ? 0 : _uiSubPeriodicSchedule.AdvancedDaysReminder;}
            set{ if (!IsPeriodicSchedule()) _uiSubPeriodicSchedule.AdvancedDaysReminder = value;}
        }

        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "SubPeriodFrequency")]
        public ScheduleFrequency SubPeriodFrequency
        {
            // Always Monthly, whatever the wrapped schedule holds. The mapping attribute still
            // lets sub-period rules target this name.
            get{ return ScheduleFrequency.Monthly;}
        }

        [BusinessEntityPropertyMapping(typeof(IUICreateFromTemplateAction), "TemplateId")]
        public int TemplateId
        {
            get
            {
                // Template, numbering and custom number all live on whichever action is active, so
                // across a mode switch they carry over only through CopyAction.
                return IsAutomaticallyRecorded() ? 
                    _uiAutoCreateAction.TemplateId :
                    _uiPromptToCreateAction.TemplateId;
            }
            set
            {
                if (IsAutomaticallyRecorded())
                     _uiAutoCreateAction.TemplateId = value;
                else
                    _uiPromptToCreateAction.TemplateId = value;
            }
        }

        /// <summary>
        /// Counterpart of RemindUser for the automatic action: its Id is written only while
        /// recording automatically, while the cached user changes in either mode.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(IUICreateFromTemplateAction), "NotifyUserId")]
        public IUIUser NotifyUser
        {
            get { return _notifyUser; }
            set
            {
                if (_notifyUser != null && _notifyUser.Id == value.Id)
                    return;
                if (IsAutomaticallyRecorded()) 
                    _uiAutoCreateAction.NotifyUserId = (int)value.Id;
                _notifyUser = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(IUICreateFromTemplateAction), "UseCustomNumber")]
        public RecurringScheduleCheckIdGeneratorSource CheckIdGeneratorSource
        {
            get
            {
                bool useCustomNumber;
                if (IsAutomaticallyRecorded())
                    useCustomNumber = _uiAutoCreateAction.UseCustomNumber;
                else
                    useCustomNumber = _uiPromptToCreateAction.UseCustomNumber;

                // UseCustomNumber false maps to CentrallyGeneratedByApplication and true to
                // GeneratedByConfigurationSettings. The setter applies the inverse test, so any
                // other enum value stores false.
                if (!useCustomNumber)
                    return RecurringScheduleCheckIdGeneratorSource.CentrallyGeneratedByApplication;
                return RecurringScheduleCheckIdGeneratorSource.GeneratedByConfigurationSettings;
            }
            set
            {
                if (IsAutomaticallyRecorded())
                    _uiAutoCreateAction.UseCustomNumber = value == RecurringScheduleCheckIdGeneratorSource.GeneratedByConfigurationSettings;
                else
                    _uiPromptToCreateAction.UseCustomNumber = value == RecurringScheduleCheckIdGeneratorSource.GeneratedByConfigurationSettings;
            }
        }

        [BusinessEntityPropertyMapping(typeof(IUICreateFromTemplateAction), "CustomNumber")]
        public string CheckCustomNumber
        {
            get
            {
                if (!IsAutomaticallyRecorded())
                    return _uiPromptToCreateAction.CustomNumber;
                return _uiAutoCreateAction.CustomNumber;
            }
            set
            {
                // Surrounding whitespace is trimmed before storing, so " 1001 " is stored as
                // "1001". Null stays null instead of failing on Trim.
                if (IsAutomaticallyRecorded())
                    _uiAutoCreateAction.CustomNumber = value != null ? value.Trim() : null;
                else
                    _uiPromptToCreateAction.CustomNumber = value != null ? value.Trim() : null;
            }
        }

        public bool SaveMyChanges 
        {
            get { return _saveMyChanges; }
            set
            {
                if (_saveMyChanges == value)
                    return;
                _saveMyChanges = value; 
            }
        } 

        /// <summary>
        /// Loads the schedule and action from a container, replacing whatever was held. A periodic
        /// schedule wins if the container has both kinds. A container with no schedule throws; a
        /// non-matching action throws after the schedule fields were already replaced.
        /// </summary>
        public void InjectBusinessObject(IRecurringTransactionScheduleContainerBase container)
        {
            if (container.PeriodicSchedule != null)
            {
                _uiSubPeriodicSchedule = null;
                _uiPeriodicSchedule = GetNewUIPeriodicSchedule(container.PeriodicSchedule);
            }
            else if (container.SubPeriodicSchedule != null)
            {
                _uiSubPeriodicSchedule = GetNewUISubPeriodicSchedule(container.SubPeriodicSchedule);
                _uiPeriodicSchedule = null;
            }
            else 
                throw new Exception("Schedule must be either ISubPeriodicSchedule or IPeriodicSchedule");

            // The prompt type is tested first, so an action satisfying both type parameters
            // becomes a prompt action.
            if (container.Action is TIPromptUserToCreateAction)
            {
                _uiPromptToCreateAction = GetNewUIPromptUserToCreateAction(container.Action as TIPromptUserToCreateAction);
                _uiAutoCreateAction = null;
            }
            else if (container.Action is TICreateAction)
            {
                _uiPromptToCreateAction = null;
                _uiAutoCreateAction = GetNewUICreateAction(container.Action as TICreateAction);
            }
            else
                throw new Exception("Action must be of type TIPromptUserToCreateAction or TICreateAction");
            
            // Kept for GetRules, which uses these instead of asking the services.
            _subPeriodScheduleRules = container.SubPeriodScheduleRules;
            _promptUserCreateRules = container.PromptToCreateActionRules;
        }

        /// <summary>
        /// Loads from a bare schedule and fetches its action separately. The rule fields keep
        /// whatever they held before this call.
        /// </summary>
        public void InjectBusinessObject(ISchedule schedule)
        {
            // Sub-periodic is tested first because a sub-periodic schedule is also handled as an
            // IPeriodicSchedule (CopyPeriodicSchedule receives it that way), so the second test
            // would match it too.
            if (schedule is ISubPeriodicSchedule)
            {
                _uiPeriodicSchedule = null;
                _uiSubPeriodicSchedule = GetNewUISubPeriodicSchedule(schedule as ISubPeriodicSchedule);
            }
            else if (schedule is IPeriodicSchedule)
            {
                _uiPeriodicSchedule = GetNewUIPeriodicSchedule(schedule as IPeriodicSchedule);
                _uiSubPeriodicSchedule = null;
            }
            else 
                throw new Exception("Schedule must be either ISubPeriodicSchedule or IPeriodicSchedule");

            IAction newAction;
            // A schedule with no actions gets a fresh prompt action and so starts as
            // RemindMeToRecord. Otherwise only the first action id is loaded, through the general
            // create-from-template service, and its runtime type decides the mode.
            if (!schedule.Actions.Any())
                newAction = PromptUserToCreateActionService.GetNewItem();
            else
            {
                var id = schedule.Actions.FirstOrDefault();
                newAction = Context.CreateService<ICreateFromTemplateActionService>().GetItemById(id);
            }
            
            if (newAction is TIPromptUserToCreateAction)
            {
                _uiPromptToCreateAction = GetNewUIPromptUserToCreateAction(newAction as TIPromptUserToCreateAction);
                _uiAutoCreateAction = null;
            }
            else if (newAction is TICreateAction)
            {
                _uiPromptToCreateAction = null;
                _uiAutoCreateAction = GetNewUICreateAction(newAction as TICreateAction);
            }
            else
                throw new Exception("Action must be of type TIPromptUserToCreateAction or TICreateAction");
        }

        /// <summary>
        /// The schedule kind is defined only by which wrapper is non-null; no separate flag exists.
        /// </summary>
        public bool IsPeriodicSchedule()
        {
            return _uiPeriodicSchedule != null;
        }

        public bool IsAutomaticallyRecorded()
        {
            return _uiAutoCreateAction != null;
        }

        /// <summary>
        /// Each wrapper is bound for property changes so edits inside it surface as changes on this
        /// facade; the RemainingTimes setter suppresses exactly that path.
        /// </summary>
        private UIPeriodicSchedule GetNewUIPeriodicSchedule(IPeriodicSchedule schedule)
        {
            var uiObject = BuildUIObject<IPeriodicSchedule, UIPeriodicSchedule>(schedule);
            BindUIPropertyChanged(uiObject);
            return uiObject;
        }

        private UISubPeriodicSchedule GetNewUISubPeriodicSchedule(ISubPeriodicSchedule schedule)
        {
            var uiObject = BuildUIObject<ISubPeriodicSchedule, UISubPeriodicSchedule>(schedule);
            BindUIPropertyChanged(uiObject);
            return uiObject;
        }

        private TUIPromptUserToCreateAction GetNewUIPromptUserToCreateAction(TIPromptUserToCreateAction action)
        {
            var uiObject = BuildUIObject<TIPromptUserToCreateAction, TUIPromptUserToCreateAction>(action);
            BindUIPropertyChanged(uiObject);
            return uiObject;
        }

        private TUICreateAction GetNewUICreateAction(TICreateAction action)
        {
            var uiObject = BuildUIObject<TICreateAction, TUICreateAction>(action);
            BindUIPropertyChanged(uiObject);
            return uiObject;
        }

        /// <summary>
        /// Copies the six shared settings onto the target and returns it. Identity fields are not
        /// copied, so the target keeps its own; callers pass a fresh GetNewItem result.
        /// </summary>
        private ICreateFromTemplateAction CopyAction(ICreateFromTemplateAction from, ICreateFromTemplateAction to)
        {
            to.CustomNumber = from.CustomNumber;
            to.Description = from.Description;
            to.NotifyUser = from.NotifyUser;
            to.NotifyUserId = from.NotifyUserId;
            to.TemplateId = from.TemplateId;
            to.UseCustomNumber = from.UseCustomNumber;
            return to;
        }

        /// <summary>
        /// Action references are appended to the target's collection rather than replacing it.
        /// StartDate is carried over even though this facade does not expose it.
        /// </summary>
        private IPeriodicSchedule CopyPeriodicSchedule(IPeriodicSchedule from, IPeriodicSchedule to)
        {
            foreach (var action in from.Actions)
                to.Actions.Add(action);
            to.Name = from.Name;
            to.NextDueDate = from.NextDueDate;
            to.EndDate = from.EndDate;
            to.Frequency = from.Frequency;
            to.NextDueDate2 = from.NextDueDate2;
            to.Recurrence = from.Recurrence;
            to.RemainingTimes = from.RemainingTimes;
            to.StartDate = from.StartDate;
            to.Times = from.Times;
            return to;
        }

        /// <summary>
        /// Resolves which inner object a mapping attribute points at. A schedule mapping for the
        /// inactive kind returns null. IUICreateFromTemplateAction resolves to the active action in
        /// either mode, while the concrete wrapper types return their own field even when it is
        /// null.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping.MappedType == typeof(UIPeriodicSchedule))
            {
                return _uiPeriodicSchedule;
            }
            else if (mapping.MappedType == typeof(UISubPeriodicSchedule))
            {
                return _uiSubPeriodicSchedule;
            }
            else if (mapping.MappedType == typeof(IUICreateFromTemplateAction))
            {
                if (IsAutomaticallyRecorded())
                    return _uiAutoCreateAction;
                return _uiPromptToCreateAction;
            }
            else if (mapping.MappedType == typeof(TUICreateAction))
            {
                return _uiAutoCreateAction;
            }
            else if (mapping.MappedType == typeof(TUIPromptUserToCreateAction))
            {
                return _uiPromptToCreateAction;
            }
            return base.GetObjectByMapping(mapping);
        }

        /// <summary>
        /// The business object's type picks the validator for this call only, and it is cleared to
        /// null afterwards so a later call cannot reuse it. Sub-periodic is checked before periodic
        /// for the same reason as in InjectBusinessObject.
        /// </summary>
        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            if (businessObject is ISubPeriodicSchedule)
                SetValidator(Context.CreateService<ISubPeriodicScheduleService>());
            else if (businessObject is IPeriodicSchedule)
                SetValidator(Context.CreateService<IPeriodicScheduleService>());
            else if (businessObject is TIPromptUserToCreateAction)
                //we have to bypass the fact that Validator is not a IValidator<T>
                SetValidator((IValidator)Context.CreateService<TIPromptUserToCreateActionService>());
            else if (businessObject is TICreateAction)
                //we have to bypass the fact that Validator is not a IValidator<T>
                SetValidator((IValidator)Context.CreateService<TICreateActionService>());
            var toReturn = base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
            SetValidator(null);
            return toReturn;
        }

        #region IUIRecurringTransactionScheduleBase Members

        /// <summary>
        /// The facade has no single business object of its own. State enters through the two typed
        /// InjectBusinessObject overloads; this untyped overload does nothing.
        /// </summary>
        public IBusinessObject BusinessObject
        {
            get { return null; }
        }

        public void InjectBusinessObject(IBusinessObject businessObject)
        {
        }

        #endregion

        /// <summary>
        /// Combines the base rules with those of the prompt action and the sub-periodic schedule,
        /// each re-targeted onto this facade's property names. Prompt rules are matched through
        /// IUICreateFromTemplateAction mappings, schedule rules through UISubPeriodicSchedule
        /// mappings.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var toReturn = new List<IUIBusinessRuleDescriptor>();
            var inheritedRules = base.GetRules(uiObjectType);
            if (inheritedRules != null)
                toReturn.AddRange(inheritedRules);
            toReturn.AddRange(GetValidationRulesFromUnderlyingObject((IValidator)PromptUserToCreateActionService, _promptUserCreateRules, typeof(TIPromptUserToCreateAction), typeof(TUIPromptUserToCreateAction), typeof(IUICreateFromTemplateAction)));
            toReturn.AddRange(GetValidationRulesFromUnderlyingObject(SubPeriodicScheduleService, _subPeriodScheduleRules, typeof(ISubPeriodicSchedule), typeof(UISubPeriodicSchedule), typeof(UISubPeriodicSchedule)));
            return toReturn;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var validationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // Adds a warning, not an error, on NextDueDate when recording automatically and the
            // date is before the client's today. The base results are kept unchanged.
            if (RecurringScheduleAlertType == RecurringScheduleAlertType.RecordAutomatically
                && NextDueDate < DateUtility.TodayForClient.Invoke())
            {
                //this is very unique to this scenario so we cant use the logic in UIValidationResult, here we have to determine our 
                // own UIValidationCode
                var code = (IsPeriodicSchedule() ? UIPeriodicSchedule.IsNew : UISubPeriodicSchedule.IsNew) ? UIValidationCode.NextDueDateInvalid : UIValidationCode.NextDueDateCannotBeChangedToPrevious;
                // The code depends on whether the current schedule is new. A new schedule dated
                // yesterday gets NextDueDateInvalid, while an existing one moved to yesterday gets
                // NextDueDateCannotBeChangedToPrevious.
                validationResults.Add(new UIValidationResult(this,
                    ObjectDescriber.GetName<IUIRecurringTransactionScheduleBase, DateTime>(r => r.NextDueDate), Severity.Warning, code));
            }
            return validationResults;
        }

        /// <summary>
        /// Prefers explicitly supplied rules and asks the service only when none were given. The
        /// rules are converted to UI rules on the wrapper type, then re-targeted to this facade
        /// type.
        /// </summary>
        private IEnumerable<IUIBusinessRuleDescriptor> GetValidationRulesFromUnderlyingObject(IValidator service, IEnumerable<IBusinessRuleDescriptor> rules, Type underlyingBusinessObjectInterface, Type underlyingObject, Type propertyMappedToType)
        {
            IEnumerable<IBusinessRuleDescriptor> busRules;
            if (rules == null)
                busRules = service.GetValidationRules(underlyingBusinessObjectInterface);
            else
                busRules = rules;
            var uiRules = UIRuleConversion.ConvertBusRulesToUIRules(underlyingObject, busRules);
            return ConvertUIRulesToNewType(underlyingObject, GetType(), uiRules, propertyMappedToType);
        }

        private static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesToNewType(Type oldUIType, Type newUIType, IEnumerable<IUIBusinessRuleDescriptor> rules, Type propertyMappedToType)
        {
            IList<IUIBusinessRuleDescriptor> toAddTo = new List<IUIBusinessRuleDescriptor>();
            // Returns an empty list, not null, for null or empty input, so callers can pass the
            // result straight to AddRange.
            if (rules == null || rules.Count() == 0)
                return toAddTo;

            // Only rules declared on the old UI type are kept. Each is fanned out to every name
            // GetUIModelPropertyNames returns. For example, RemindUser and NotifyUser both carry a
            // NotifyUserId mapping on IUICreateFromTemplateAction, so one such rule can yield two
            // descriptors.
            var uiRules = rules.Where(x => x.ObjectType == oldUIType);
            if (uiRules != null && uiRules.Count() > 0)
            {
                foreach (var each in uiRules)
                {
                    var modelNames = UIModelProperty.GetUIModelPropertyNames(newUIType, propertyMappedToType, each.PropertyName);
                    foreach (var aModel in modelNames)
                    {
                        var newRuleDescriptor = new UIBusinessRuleDescriptor(newUIType, aModel, each);
                        toAddTo.Add(newRuleDescriptor);
                    }
                }
            }
            return toAddTo;
        }

    }
}
