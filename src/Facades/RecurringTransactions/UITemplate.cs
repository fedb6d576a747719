/*
 * Abstract facade for recurring-transaction templates. Validation uses the template's own service
 * from the context, and CardId goes through abstract get and set hooks, so each template type
 * decides where the id is stored and what else changes with it.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public abstract class UITemplate<TITemplate, TITemplateService> : UIEntity<TITemplate>, IUITemplate
        where TITemplate : class, IAggregateRoot
        where TITemplateService : class, IBusinessObjectService<TITemplate>
    {
        public UITemplate() : base(null)
        {}

        public UITemplate(TITemplate bo) : base(bo)
        {}

        /// <summary>
        /// Context must implement IServiceCreator, otherwise the cast throws.
        /// </summary>
        protected override object GetValidator()
        {
            return ((IServiceCreator)Context).CreateService<TITemplateService>();
        }

        public int? CardId
        {
            get { return GetCardId(); }
            set { SetCardId(value); }
        }

        protected abstract int? GetCardId();
        protected abstract void SetCardId(int? value);
    }
}
