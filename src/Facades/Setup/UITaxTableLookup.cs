/*
 * Lookup row exposing the id and description of a tax-table presentation entity, building the full
 * UITaxTable only when it is asked for.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{
    public class UITaxTableLookup : UIObject<Presentation.API.PresentationEntities.ITaxTableLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Cache for GetUIEntityFromLookup, so the full object is built at most once per lookup.
        /// </summary>
        private UITaxTable domainObject;

        public UITaxTableLookup(Presentation.API.PresentationEntities.ITaxTableLookup obj) : base(obj)
        {
        }

        public string Description => BusinessObject.Description;

        public int Id => BusinessObject.Id;

        /// <summary>
        /// Always returns a non-null identity taken from the entity's Id.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

        /// <summary>
        /// The first call builds the UITaxTable for Id through the tax table service; later calls
        /// return that same instance.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
                domainObject = BuildUIObject<IIntTaxTableService, ITaxTable, UITaxTable>(Id);

            return domainObject;
        }
    }
}
