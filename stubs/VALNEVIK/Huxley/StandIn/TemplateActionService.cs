// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the services of one action kind: a stored action by id and a new empty one. An
    /// action that uses its own number needs one.
    /// </summary>
    public abstract class TemplateActionService<T> : StandInValidatingService where T : class, ICreateFromTemplateAction
    {
        protected TemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public T GetItemById(int id)
        {
            return Data.Get<T>(SetType.RecurringAction, id);
        }

        public T GetNewItem()
        {
            return Record.Create<T>();
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var action = entity as ICreateFromTemplateAction;
            if (action != null && action.UseCustomNumber && string.IsNullOrWhiteSpace(action.CustomNumber))
            {
                yield return ValidationFinding.Error(action, nameof(ICreateFromTemplateAction.CustomNumber), RuleCode.StringRequired);
            }
        }
    }
}
