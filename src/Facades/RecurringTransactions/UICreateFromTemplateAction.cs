/*
 * Wraps a create-from-template action business object for the UI. Each of the six properties reads
 * and writes straight through BusinessObject with no backing field, so changes land on the wrapped
 * object at once. Validation uses a service of the second type argument, created through Context;
 * derived facades only fix the two type arguments and forward their constructors.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateFromTemplateAction<TICreateFromTemplateAction, TICreateFromTemplateActionService> :
        UIEntity<TICreateFromTemplateAction>, IUICreateFromTemplateAction
        where TICreateFromTemplateAction : class, ICreateFromTemplateAction
        where TICreateFromTemplateActionService : class, IActionServiceBase<TICreateFromTemplateAction>
    {
        public UICreateFromTemplateAction() : base(null)
        {
        }

        public UICreateFromTemplateAction(TICreateFromTemplateAction bo) : base(bo)
        {
        }

        /// <summary>
        /// The explicit cast fails at run time if Context is not an IServiceCreator, and
        /// CreateService is called again on every call rather than being cached here.
        /// </summary>
        protected override object GetValidator()
        {
            return ((IServiceCreator)Context).CreateService<TICreateFromTemplateActionService>(false);
        }

        public string Description
        {
            get { return BusinessObject.Description; }
            set { BusinessObject.Description = value; }
        }

        public string CustomNumber
        {
            get { return BusinessObject.CustomNumber; }
            set { BusinessObject.CustomNumber = value; }
        }

        /// <summary>
        /// NotifyUser and NotifyUserId are set separately; nothing in this class keeps them
        /// consistent with each other.
        /// </summary>
        public bool NotifyUser
        {
            get { return BusinessObject.NotifyUser; }
            set { BusinessObject.NotifyUser = value; }
        }

        public int NotifyUserId
        {
            get { return BusinessObject.NotifyUserId; }
            set { BusinessObject.NotifyUserId = value; }
        }

        public int TemplateId
        {
            get { return BusinessObject.TemplateId; }
            set { BusinessObject.TemplateId = value; }
        }

        /// <summary>
        /// UseCustomNumber and CustomNumber are independent pass-throughs; setting one leaves the
        /// other untouched.
        /// </summary>
        public bool UseCustomNumber
        {
            get { return BusinessObject.UseCustomNumber; }
            set { BusinessObject.UseCustomNumber = value; }
        }
    }
}
