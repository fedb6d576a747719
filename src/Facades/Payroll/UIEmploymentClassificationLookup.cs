/*
 * Holds three UI wrappers for employment classifications: a lookup row, a summary row and the
 * editable entity. The lookup builds the full entity through the classification service from its
 * Id on first request and caches it, so later calls return the same object. Both row types report
 * their Id as identity.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIEmploymentClassificationLookup : UIObject<IEmploymentClassificationLookup>, IDomainObjectLookup
    {
        private UIEmploymentClassification _domainObject;
        public bool CheckState { get; set; }

        public UIEmploymentClassificationLookup(IEmploymentClassificationLookup classificationSummary) : base(classificationSummary) {}

        public IUIEntity GetUIEntityFromLookup()
        {
            // The cache is filled on the first call only. If BuildUIObject returns null, the field
            // stays null and the next call tries again.
            if (_domainObject == null)
                _domainObject = BuildUIObject<IIntEmploymentClassificationService, IEmploymentClassification, UIEmploymentClassification>(BusinessObject.Id);
            return _domainObject;
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }


        public override int? GetIdentity()
        {
            return Id;
        }
    }


    public class UIEmploymentClassificationSummary : UIObject<IEmploymentClassificationSummary>
    {
        

        public UIEmploymentClassificationSummary(IEmploymentClassificationSummary classificationSummary) : base(classificationSummary) {}

        public int Id {get{return BusinessObject.Id;}}
        public string Description {get{return BusinessObject.Description;}}

        public override int? GetIdentity()
        {
            return Id;
        }
    }

    public class UIEmploymentClassification : UIEntity<IEmploymentClassification>
    {
        public bool CheckState { get; set; }

        public UIEmploymentClassification(IEmploymentClassification classification) : base(classification) {}

        public string Description
        {
            get { return BusinessObject.Description; }
            // Leading and trailing whitespace is removed before the value is stored. A null value
            // throws at Trim.
            set { BusinessObject.Description = value.Trim(); }
        }
    }
}
